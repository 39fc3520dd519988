// Stand-in for the game's server: the town building routes (buy, level-up, summon, unit mix, training, magic store, prayer).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		public const string TooFew = "E_30001"; // the account holds less than the table row's cost
		public const string NoBuilding = "E_30002"; // the account has no such building, or no table row for it

		static readonly int buildRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			// The cost is the Build_Upgrade row of the building's level, paid in the Build_Data row's currency.
			["/build/levelup"] = (route, account, body) =>
			{
				uint id = (uint)body["id_ui"];
				JsonObject build = Building(account, id);
				JsonNode row = Row("Build_Upgrade", r => (uint)r["buildId_ui"] == id && build != null && (int)r["level_b"] == (int)build["building_level"]);
				JsonNode data = Row("Build_Data", r => (uint)r["id_ui"] == id);
				if (build == null || row == null || data == null)
					return Fail(route, NoBuilding, "no building " + id + " at this level");
				if (!Pay(account, (int)data["buyCostType_b"] == 2 ? "cash" : "gold", (long)row["upGradeCost_ui"]))
					return Fail(route, TooFew, "too few resources for the upgrade");
				build["building_level"] = (int)build["building_level"] + 1;
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["user_build"] = Copy(build);
				return r;
			},
			// A building the account doesn't hold, for the Build_Data row's buyCost in its currency, at level 1.
			["/build/buy"] = (route, account, body) =>
			{
				uint id = (uint)body["id_ui"];
				JsonNode data = Row("Build_Data", r => (uint)r["id_ui"] == id);
				if (data == null || Building(account, id) != null)
					return Fail(route, NoBuilding, "building " + id + " can't be bought");
				if (!Pay(account, (int)data["buyCostType_b"] == 2 ? "cash" : "gold", (long)data["buyCost_ui"]))
					return Fail(route, TooFew, "too few resources for the building");
				JsonObject build = new JsonObject { ["building_id"] = id, ["building_level"] = 1 };
				account["user_builds"].AsArray().Add(build);
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["user_build"] = Copy(build);
				return r;
			},
			// summonType 1 calls one hero for Summon_Ruby_Cost, 2 calls ten for Summon_Ruby_Ten_Cost (Config_Data); each
			// hero is a Unit_Data row of type 1 (not the companions) drawn at random (the table gives no rates, so each row is as likely).
			["/build/summon"] = (route, account, body) =>
			{
				int type = (int)body["summonType"];
				JsonNode cost = Row("Config_Data", r => (string)r["name_c"] == (type == 2 ? "Summon_Ruby_Ten_Cost" : "Summon_Ruby_Cost"));
				if (Row("Build_Summon", r => (int)r["summonType_ui"] == type) == null || cost == null)
					return Fail(route, NoBuilding, "no summon type " + type);
				if (!Pay(account, "cash", (long)(double)cost["value_f"]))
					return Fail(route, TooFew, "too few resources for the summon");
				List<JsonNode> units = Table("Unit_Data").Where(u => Num(u["type_b"]) == 1).ToList();
				JsonArray list = new JsonArray();
				for (int i = 0; i < (type == 2 ? 10 : 1); i++)
				{
					list.Add(new JsonObject { ["reward_type"] = 1, ["userPc"] = AddUnit(account, (uint)units[Random.Shared.Next(units.Count)]["id_ui"]) });
				}
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["gacha_list"] = new JsonArray(new JsonObject { ["listGacha"] = list });
				return r;
			},
			// The Build_MixRecipe row of id_ui: its costGold is paid, the units of pc_gsn_arr are used up, the recipe's unit
			// is made.
			["/build/recipe"] = (route, account, body) =>
			{
				uint id = (uint)body["id_ui"];
				JsonNode recipe = Row("Build_MixRecipe", r => (uint)r["id_ui"] == id);
				if (recipe == null)
					return Fail(route, NoBuilding, "no recipe " + id);
				if (!Pay(account, "gold", (long)recipe["costGold_ui"]))
					return Fail(route, TooFew, "too few resources for the mix");
				JsonArray units = account["user_pcs"].AsArray();
				foreach (JsonNode gsn in body["pc_gsn_arr"].AsArray())
				{
					for (int i = units.Count - 1; i >= 0; i--)
					{
						if ((long)units[i]["pc_gsn"] == (long)gsn) units.RemoveAt(i);
					}
				}
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["gacha"] = new JsonObject { ["listGacha"] = new JsonArray(new JsonObject { ["reward_type"] = 1, ["userPc"] = AddUnit(account, id) }) };
				return r;
			},
			// A training is kept in the account's list; slot_number is its place among the training ground's trainings.
			["/build/training"] = (route, account, body) =>
			{
				if (Building(account, 1041) == null)
					return Fail(route, NoBuilding, "no training ground");
				JsonObject train = new JsonObject { ["building_id"] = 1041, ["pc_gsn"] = Copy(body["pc_gsn"]) };
				account["user_build_trains"].AsArray().Add(train);
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["user_build_train"] = Copy(train);
				return r;
			},
			["/build/training/result"] = (route, account, body) =>
			{
				JsonArray trains = account["user_build_trains"].AsArray();
				List<JsonNode> ground = new List<JsonNode>();
				foreach (JsonNode t in trains)
				{
					if ((int)t["building_id"] == 1041) ground.Add(t);
				}
				int slot = (int)body["slot_number"];
				if (slot < 0 || slot >= ground.Count)
					return Fail(route, NoBuilding, "no training in slot " + slot);
				trains.Remove(ground[slot]);
				JsonObject r = Ok(route);
				foreach (JsonNode unit in account["user_pcs"].AsArray())
				{
					if ((long)unit["pc_gsn"] != (long)ground[slot]["pc_gsn"]) continue;
					// The hero gains its Unit_Exp row's levelUpExp: the row of its grade and level (the first not yet reached).
					JsonNode exp = Row("Unit_Exp", e => (int)e["grade_b"] == (int)unit["star_grade"] && (long)e["levelUpTotalExp_ui"] > (long)unit["pc_exp"]);
					if (exp != null) unit["pc_exp"] = (long)unit["pc_exp"] + (long)exp["levelUpExp_ui"];
					r["user_pc"] = Copy(unit);
				}
				return r;
			},
			// The account's store slots; a bought one has product_buy_type 1.
			["/build/magicstore"] = (route, account, body) =>
			{
				JsonObject build = Building(account, 1051);
				if (build == null || account["user_magic_stores"] == null)
					return Fail(route, NoBuilding, "no magic store");
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["user_build"] = Copy(build);
				r["user_magic_stores"] = Copy(account["user_magic_stores"]);
				return r;
			},
			// The slot's product_cost in gold; the product is the Gacha_HonorStore row of gacha_magic_id (a unit).
			["/build/magicstore/buy"] = (route, account, body) =>
			{
				JsonNode slot = null;
				foreach (JsonNode s in account["user_magic_stores"]?.AsArray() ?? new JsonArray())
				{
					if ((int)s["slot_number"] == (int)body["slot_number"] && (uint)s["gacha_honor_id"] == (uint)body["gacha_magic_id"]) slot = s;
				}
				JsonNode product = slot == null ? null : Row("Gacha_HonorStore", r => (uint)r["id_ui"] == (uint)slot["gacha_honor_id"]);
				if (product == null || (int)slot["product_buy_type"] == 1 || (int)product["rewardType_b"] != 1)
					return Fail(route, NoBuilding, "no such product for sale");
				if (!Pay(account, "gold", (long)slot["product_cost"]))
					return Fail(route, TooFew, "too few resources for the product");
				slot["product_buy_type"] = 1;
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["user_pc"] = AddUnit(account, (uint)product["itemLink_ui"]);
				return r;
			},
			// The free daily prayer wins a Gacha_Pray row drawn at random (won is its place, from 1); a gold or ruby prize
			// is added to the account.
			["/build/pray"] = (route, account, body) =>
			{
				JsonObject build = Building(account, 1071);
				JsonArray prizes = Table("Gacha_Pray");
				int won = Random.Shared.Next(prizes.Count);
				JsonNode prize = prizes.Count == 0 ? null : prizes[won];
				if (build == null || prize == null)
					return Fail(route, NoBuilding, "no prayer altar");
				build["building_value_dt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				string field = (int)prize["rewardType_b"] == 3 ? "gold" : (int)prize["rewardType_b"] == 5 ? "cash" : null;
				if (field != null)
					account["user_main_info"][field] = (long)account["user_main_info"][field] + (long)prize["count_ui"];
				JsonObject r = Ok(route);
				r["won"] = won + 1;
				r["user_main_info"] = Copy(account["user_main_info"]);
				return r;
			},
		});

		static JsonObject Building(JsonObject account, uint id)
		{
			foreach (JsonNode build in account["user_builds"].AsArray())
			{
				if ((uint)build["building_id"] == id) return build.AsObject();
			}
			return null;
		}

		static bool Pay(JsonObject account, string field, long cost)
		{
			long held = (long)account["user_main_info"][field];
			if (held < cost) return false;
			account["user_main_info"][field] = held - cost;
			return true;
		}

		// A new unit of the account with the next gsn, in the inventory (pc_position's bit 1), also entered in its collection.
		static JsonObject AddUnit(JsonObject account, uint pcId)
		{
			JsonArray units = account["user_pcs"].AsArray();
			JsonObject pc = new JsonObject
			{
				["pc_gsn"] = NextPcGsn(account), ["pc_id"] = pcId, ["pc_exp"] = 0, ["star_grade"] = 1, ["pc_awaken_type"] = 0,
				["pc_transcend_grade"] = 0, ["pc_position"] = 1, ["pc_lock_state"] = 0, ["pc_state"] = 0, ["pc_reg_dt"] = Now(),
			};
			units.Add(pc);
			account["user_collections"].AsArray().Add(new JsonObject { ["pc_id"] = pcId });
			return Copy(pc).AsObject();
		}

		// The account's next pc_gsn: one above the last it was handed (pc_gsn_last, its starting units' in data/account.json), so a
		// used-up or sold unit's gsn is not handed out again.
		static long NextPcGsn(JsonObject account)
		{
			long gsn = Math.Max(NextGsn(account["user_pcs"].AsArray(), "pc_gsn"), Num(account["pc_gsn_last"]) + 1);
			account["pc_gsn_last"] = gsn;
			return gsn;
		}
	}
}
