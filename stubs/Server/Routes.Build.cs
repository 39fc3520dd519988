// Stand-in for the game's server: the town building routes (level-up, summon, prayer).
using System;
using System.Collections.Generic;
using System.IO;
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
			// summonType 1 calls one hero for Summon_Ruby_Cost, 2 calls ten for Summon_Ruby_Ten_Cost (Config_Data); the
			// heroes are the Unit_Data rows in table order.
			["/build/summon"] = (route, account, body) =>
			{
				int type = (int)body["summonType"];
				JsonNode cost = Row("Config_Data", r => (string)r["name_c"] == (type == 2 ? "Summon_Ruby_Ten_Cost" : "Summon_Ruby_Cost"));
				if (Row("Build_Summon", r => (int)r["summonType_ui"] == type) == null || cost == null)
					return Fail(route, NoBuilding, "no summon type " + type);
				if (!Pay(account, "cash", (long)(double)cost["value_f"]))
					return Fail(route, TooFew, "too few resources for the summon");
				JsonArray units = Table("Unit_Data");
				JsonArray list = new JsonArray();
				for (int i = 0; i < (type == 2 ? 10 : 1); i++)
				{
					list.Add(new JsonObject { ["reward_type"] = 1, ["userPc"] = AddUnit(account, (uint)units[i % units.Count]["id_ui"]) });
				}
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["gacha_list"] = new JsonArray(new JsonObject { ["listGacha"] = list });
				return r;
			},
			// The free daily prayer wins the first Gacha_Pray row; a gold or ruby prize is added to the account.
			["/build/pray"] = (route, account, body) =>
			{
				JsonObject build = Building(account, 1071);
				JsonNode prize = Row("Gacha_Pray", r => true);
				if (build == null || prize == null)
					return Fail(route, NoBuilding, "no prayer altar");
				build["building_value_dt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				string field = (int)prize["rewardType_b"] == 3 ? "gold" : (int)prize["rewardType_b"] == 5 ? "cash" : null;
				if (field != null)
					account["user_main_info"][field] = (long)account["user_main_info"][field] + (long)prize["count_ui"];
				JsonObject r = Ok(route);
				r["won"] = 1;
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

		// A new unit of the account with the next gsn, also entered in its collection.
		static JsonObject AddUnit(JsonObject account, uint pcId)
		{
			JsonArray units = account["user_pcs"].AsArray();
			long gsn = 0;
			foreach (JsonNode unit in units) gsn = Math.Max(gsn, (long)unit["pc_gsn"]);
			JsonObject pc = new JsonObject
			{
				["pc_gsn"] = gsn + 1, ["pc_id"] = pcId, ["pc_exp"] = 0, ["star_grade"] = 1, ["pc_awaken_type"] = 0,
				["pc_transcend_grade"] = 0, ["pc_position"] = 0, ["pc_lock_state"] = 0, ["pc_state"] = 0,
			};
			units.Add(pc);
			account["user_collections"].AsArray().Add(new JsonObject { ["pc_id"] = pcId });
			return Copy(pc).AsObject();
		}
	}
}
