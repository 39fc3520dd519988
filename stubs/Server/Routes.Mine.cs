// Stand-in for the game's server: the mine routes (held floors, expedition, harvest, raid of another account's mine, history).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		public const string MineBusy = "E_20120";       // a start while a mine battle of the account still runs
		public const string MineNoFloor = "E_20121";    // a floor that is held already, not held, or not in Build_Mine
		public const string MineNoTarget = "E_20122";   // a raid with no opponent matched

		static readonly int mineRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/mine/make"] = (route, account, body) => Ok(route),
			["/mine/info"] = (route, account, body) =>
			{
				JsonObject r = Ok(route);
				r["user_mines"] = Copy(account["user_mines"]) ?? new JsonArray();
				r["mine_historys"] = Copy(account["mine_historys"]) ?? new JsonArray();
				// The free floors are guarded by the last unit of another account.
				JsonObject guard = Accounts.All().FirstOrDefault(a => a != account && a["user_pcs"] is JsonArray pcs && pcs.Count > 0);
				r["target_pcs"] = guard == null ? new JsonArray() : new JsonArray(guard["user_pcs"].AsArray().TakeLast(1).Select(pc => Copy(pc)).ToArray());
				return r;
			},
			// The expedition takes a floor of the own mine: paid with the config's energy.
			["/mine/take/start"] = (route, account, body) =>
			{
				if (account["mine_battle"] != null) return Fail(route, MineBusy, "a mine battle already runs");
				long floor = Num(body["floor_number"]);
				if (MineFloor(account, floor) != null || Row("Build_Mine", m => Num(m["id_ui"]) == floor) == null) return Fail(route, MineNoFloor, "no free floor " + floor);
				if (!Pay(account, "energy", (long)ConfigValue("Build_Mine_Energy_Cost"))) return Fail(route, NotEnough, "not enough energy");
				account["mine_battle"] = floor;
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				return r;
			},
			["/mine/take/end"] = (route, account, body) =>
			{
				if (account["mine_battle"] == null) return Fail(route, MineBusy, "no expedition runs");
				long floor = Num(account["mine_battle"]);
				account.Remove("mine_battle");
				JsonObject r = Ok(route);
				if (body["win"] != null && (bool)body["win"])
				{
					// The floor's production comes from its Build_Mine row (floor n: row n).
					JsonNode row = Row("Build_Mine", m => Num(m["id_ui"]) == floor);
					JsonObject mine = new JsonObject
					{
						["mine_id"] = floor, ["floor_number"] = floor, ["essence_id"] = Copy(row["essence_id_ui"]),
						["gold_prod_value"] = Copy(row["gold_prod_value_f"]), ["ruby_prod_value"] = Copy(row["ruby_prod_value_f"]),
						["diamond_prod_value"] = Copy(row["diamond_prod_value_f"]), ["essence_prod_value"] = Copy(row["essence_prod_value_f"]),
						["last_harvest_dt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
					};
					if (account["user_mines"] == null) account["user_mines"] = new JsonArray();
					account["user_mines"].AsArray().Add(mine);
					r["user_mine"] = Copy(mine);
				}
				r["user_main_info"] = Copy(account["user_main_info"]);
				return r;
			},
			["/mine/harvest"] = (route, account, body) =>
			{
				JsonObject mine = MineFloor(account, Num(body["floor_number"]));
				if (mine == null) return Fail(route, MineNoFloor, "floor not held");
				JsonObject r = Ok(route);
				r["user_materials"] = MineHarvest(account, mine, MineMade(mine));
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["user_mine"] = Copy(mine);
				return r;
			},
			// A raid: the named user (a revenge), else one of the other accounts that hold a floor.
			["/mine/pvp/match"] = (route, account, body) =>
			{
				JsonObject target = body["userkey"] != null ? Accounts.FindByUserKey((string)body["userkey"])
					: Opponents(account, "mine", a => a["user_mines"] is JsonArray mines && mines.Count > 0).FirstOrDefault();
				if (target == null || !(target["user_mines"] is JsonArray)) return Fail(route, MineNoTarget, "no opponent");
				// A search (not a revenge) is paid with the gold of the Build_MineMatch row of the account's searches so far.
				if (!(body["revenge"] != null && (bool)body["revenge"]))
				{
					long price = Num(Table("Build_MineMatch").Where(m => Num(m["matchCount_ui"]) <= Num(account["mine_count_match"])).OrderBy(m => Num(m["matchCount_ui"])).Last()["price_ui"]);
					if (!Pay(account, "gold", price)) return Fail(route, NotEnough, "not enough gold");
					account["mine_count_match"] = Num(account["mine_count_match"]) + 1;
				}
				// A revenge is taken once: its history line can't be revenged again.
				JsonNode line = (account["mine_historys"] as JsonArray)?.FirstOrDefault(h => body["list_mine_loot_gsn"] != null && Num(h["list_mine_loot_gsn"]) == Num(body["list_mine_loot_gsn"]));
				if (line != null) line["can_revenge"] = false;
				account["mine_target"] = Accounts.UserKey(target);
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["target_pcs"] = new JsonArray(target["user_pcs"].AsArray().Take(3).Select(pc => Copy(pc)).ToArray());
				r["target_mines"] = Copy(target["user_mines"]);
				r["target_nickname"] = Copy(target["account_info"]["nickname"]);
				r["target_builds"] = Copy(target["user_builds"]);
				r["target_items"] = Copy(target["user_items"]);
				return r;
			},
			// Paid with the config's count of mine tickets (daily ticket 1).
			["/mine/pvp/start"] = (route, account, body) =>
			{
				if (account["mine_target"] == null) return Fail(route, MineNoTarget, "no opponent matched");
				if (account["mine_battle"] != null) return Fail(route, MineBusy, "a mine battle already runs");
				JsonNode ticket = (account["daily_ticket"] as JsonArray)?.FirstOrDefault(t => Num(t["daily_ticket_id"]) == 1);
				long cost = (long)ConfigValue("Build_Mine_Cost_Count");
				if (ticket == null || Num(ticket["daily_ticket_cnt"]) < cost) return Fail(route, NotEnough, "no mine ticket left");
				ticket["daily_ticket_cnt"] = Num(ticket["daily_ticket_cnt"]) - cost;
				account["mine_battle"] = Num(body["floor_number"]);
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				return r;
			},
			// A won raid loots what the floor made since its last harvest; both sides keep a history line.
			["/mine/pvp/end"] = (route, account, body) =>
			{
				JsonObject target = account["mine_target"] == null ? null : Accounts.FindByUserKey((string)account["mine_target"]);
				if (target == null || account["mine_battle"] == null) return Fail(route, MineNoTarget, "no raid runs");
				JsonObject mine = MineFloor(target, Num(account["mine_battle"]));
				account.Remove("mine_target");
				account.Remove("mine_battle");
				bool win = body["win"] != null && (bool)body["win"];
				bool looted = win && mine != null;
				long[] made = looted ? MineMade(mine) : new long[4];
				long essence = looted ? Num(mine["essence_id"]) : 0;
				JsonObject r = Ok(route);
				r["user_materials"] = looted ? MineHarvest(account, mine, made) : new JsonArray();
				r["user_main_info"] = Copy(account["user_main_info"]);
				MineHistory(account, target, 0, win, made, essence);
				MineHistory(target, account, 1, !win, made, essence);
				r["loot_asset"] = new JsonObject { ["loot_gold_value"] = made[0], ["loot_ruby_value"] = made[1], ["loot_diamond_value"] = made[2], ["loot_essence_id"] = essence, ["loot_essence_value"] = made[3] };
				return r;
			},
		});

		// A line of the account's raid history: attackType 0 its own raid, 1 a raid on its mine (which it may revenge).
		static void MineHistory(JsonObject account, JsonObject other, int attackType, bool win, long[] made, long essence)
		{
			if (account["mine_historys"] == null) account["mine_historys"] = new JsonArray();
			JsonArray lines = account["mine_historys"].AsArray();
			lines.Add(new JsonObject
			{
				["list_mine_loot_gsn"] = lines.Count + 1, ["userkey"] = Accounts.UserKey(other), ["target_nickname"] = Copy(other["account_info"]["nickname"]),
				["rep_pc_id"] = RepUnit(other), ["attack_type"] = attackType, ["is_win"] = win, ["can_revenge"] = attackType == 1,
				["loot_gold_value"] = made[0], ["loot_ruby_value"] = made[1], ["loot_dia_value"] = made[2], ["loot_essence_id"] = essence, ["loot_essence_value"] = made[3],
			});
		}

		static JsonObject MineFloor(JsonObject account, long floor)
		{
			return (account["user_mines"] as JsonArray)?.FirstOrDefault(m => Num(m["floor_number"]) == floor) as JsonObject;
		}

		// What a floor made since its last harvest, each up to its Build_Mine row's max: a hundred gold each gold_prod_value
		// seconds (goldMakeMax), a ruby, a diamond and an essence each ruby_, diamond_ and essence_prod_value seconds
		// (rubyMakeMax, diaMakeMax, itemMakeMax).
		static long[] MineMade(JsonObject mine)
		{
			JsonNode row = Row("Build_Mine", m => Num(m["id_ui"]) == Num(mine["mine_id"]));
			double seconds = (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - Num(mine["last_harvest_dt"])) / 1000.0;
			Func<string, long, string, long> made = (value, step, max) => Math.Min((long)(seconds / double.Parse(mine[value + "_prod_value"].ToString(), System.Globalization.CultureInfo.InvariantCulture)) * step, Num(row[max + "MakeMax_ui"]));
			return new[] { made("gold", 100, "gold"), made("ruby", 1, "ruby"), made("diamond", 1, "dia"), made("essence", 1, "item") };
		}

		// The account gets what the floor made (the ruby as cash, the diamond as sapphire, the essence as the floor's
		// essence_id material) and the floor makes anew; the reply's user_materials.
		static JsonArray MineHarvest(JsonObject account, JsonObject mine, long[] made)
		{
			JsonNode info = account["user_main_info"];
			info["gold"] = Num(info["gold"]) + made[0];
			info["cash"] = Num(info["cash"]) + made[1];
			info["sapphire"] = Num(info["sapphire"]) + made[2];
			mine["last_harvest_dt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			return made[3] > 0 ? AddMaterial(account, (uint)Num(mine["essence_id"]), made[3]) : new JsonArray();
		}
	}
}
