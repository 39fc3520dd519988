// Stand-in for the game's server: the infinite tower routes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		public const string NoInfiniteStage = "E_20140"; // a floor id the table does not hold, or no floor started

		static readonly int infiniteRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			// The account's cleared floors per difficulty; the ranking holds the accounts that cleared a floor of the
			// difficulty, highest floor first, and the account's place in it (0: not ranked).
			["/infinitytower"] = (route, account, body) =>
			{
				JsonArray floors = InfiniteFloors(account);
				JsonObject r = Ok(route);
				r["user_infinitytower"] = Copy(floors);
				List<JsonObject> normal = InfiniteRanked(1), hard = InfiniteRanked(2);
				r["normal_ranks"] = InfiniteRanks(normal, 1);
				r["hard_ranks"] = InfiniteRanks(hard, 2);
				r["normal_rank"] = normal.IndexOf(account) + 1; r["hard_rank"] = hard.IndexOf(account) + 1;
				return r;
			},
			// The energy cost is the Infinite_Data row's useEnerge.
			["/infinitytower/start"] = (route, account, body) =>
			{
				JsonObject row = TableRow("Infinite_Data", "id_ui", (uint)Num(body["id_ui"]));
				if (row == null) return Fail(route, NoInfiniteStage, "no Infinite_Data row " + body["id_ui"]);
				JsonObject info = account["user_main_info"].AsObject();
				uint cost = (uint)Num(row["useEnerge_b"]);
				if ((uint)Num(info["energy"]) < cost) return Fail(route, NotEnoughEnergy, "energy below the floor's cost");
				info["energy"] = (uint)Num(info["energy"]) - cost;
				account["playing_floor"] = (uint)Num(body["id_ui"]);
				JsonObject r = Ok(route); r["user_main_info"] = Copy(info); return r;
			},
			// A cleared floor pays gold drawn between the row's mingold and maxgold and its account exp, and becomes the
			// difficulty's last cleared floor when it is higher; its first clear sends the row's first reward mail.
			["/infinitytower/end"] = (route, account, body) =>
			{
				if (account["playing_floor"] == null) return Fail(route, NoInfiniteStage, "no floor started");
				JsonObject row = TableRow("Infinite_Data", "id_ui", (uint)Num(account["playing_floor"]));
				account.Remove("playing_floor");
				JsonObject r = Ok(route);
				JsonObject info = account["user_main_info"].AsObject();
				if ((bool)body["clear"])
				{
					long gold = Random.Shared.NextInt64(Num(row["mingold_ui"]), Num(row["maxgold_ui"]) + 1);
					info["gold"] = Num(info["gold"]) + gold;
					info["account_exp"] = Num(info["account_exp"]) + Num(row["accountExp_ui"]);
					account["week_exp"] = Num(account["week_exp"]) + Num(row["accountExp_ui"]);
					JsonArray gacha = new JsonArray(new JsonObject { ["gold"] = gold });
					JsonObject floor = null;
					foreach (JsonNode f in InfiniteFloors(account))
						if ((int)Num(f["map_level"]) == (int)Num(row["mapLevel_b"])) floor = f.AsObject();
					if (floor == null)
						InfiniteFloors(account).Add(floor = new JsonObject { ["map_level"] = (int)Num(row["mapLevel_b"]), ["last_clear_floor"] = 0, ["last_clear_dt"] = 0 });
					if ((int)Num(row["level_ui"]) > (int)Num(floor["last_clear_floor"]))
					{
						floor["last_clear_floor"] = (int)Num(row["level_ui"]);
						SendMail(account, row["firstRewardMailIdx_us"]);
					}
					floor["last_clear_dt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
					r["user_infinitytower"] = Copy(floor);
					r["gacha"] = new JsonObject { ["listGacha"] = gacha };
				}
				r["user_main_info"] = Copy(info);
				return r;
			},
		});

		static JsonArray InfiniteFloors(JsonObject account)
		{
			if (account["user_infinitytower"] == null) account["user_infinitytower"] = new JsonArray();
			return account["user_infinitytower"].AsArray();
		}

		// The difficulty's last cleared floor of the account, 0 for none.
		static long InfiniteFloor(JsonObject account, int mapLevel)
		{
			return InfiniteFloors(account).Where(f => Num(f["map_level"]) == mapLevel).Select(f => Num(f["last_clear_floor"])).FirstOrDefault();
		}

		// The accounts that cleared a floor of the difficulty, the highest first.
		static List<JsonObject> InfiniteRanked(int mapLevel)
		{
			return Accounts.All().Where(a => InfiniteFloor(a, mapLevel) > 0).OrderByDescending(a => InfiniteFloor(a, mapLevel)).ToList();
		}

		static JsonArray InfiniteRanks(List<JsonObject> ranked, int mapLevel)
		{
			return new JsonArray(ranked.Select((a, i) => (JsonNode)new JsonObject
			{
				["rank"] = i + 1, ["nickname"] = Copy(a["account_info"]["nickname"]), ["floor"] = InfiniteFloor(a, mapLevel), ["rep_pc_id"] = RepUnit(a),
			}).ToArray());
		}
	}
}
