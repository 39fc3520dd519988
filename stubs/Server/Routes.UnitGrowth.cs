// Stand-in for the game's server: the heroes' growth routes (enchant, evolve, compose, transcend, awaken, max level,
// star-up), each taking its gold cost and its result from the table row the request's units name.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		public const string NoGrowthRow = "E_30005"; // the tables hold no row for this growth of the unit

		static readonly int unitGrowthRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			// The target gains the upExp of each material's Unit_LevelUpgrade row (its grade, type and level), paying its costGold.
			["/pc/force"] = (route, account, body) => Grow(route, account, body, true, (unit, materials) =>
			{
				long exp = 0, gold = 0;
				foreach (JsonNode material in materials)
				{
					JsonNode row = Row("Unit_LevelUpgrade", r => Num(r["grade_b"]) == Num(material["star_grade"])
						&& Num(r["type_b"]) == Num(GrowthUnitRow(material)["type_b"]) && Num(r["level_b"]) == GrowthLevel(material));
					if (row == null) return null;
					exp += Num(row["upExp_ui"]);
					gold += Num(row["costGold_ui"]);
				}
				unit["pc_exp"] = Num(unit["pc_exp"]) + exp;
				return gold;
			}),
			// One grade up for the Unit_GradeUpgrade row's characterCount materials and its costGold.
			["/pc/upgrade"] = (route, account, body) => Grow(route, account, body, true, (unit, materials) => GradeUp(unit, materials.Count)),
			// The base and its materials make a new unit of the base's kind, one grade up (Unit_GradeUpgrade row).
			["/pc/comp"] = (route, account, body) => Grow(route, account, body, true, (unit, materials) =>
			{
				unit["pc_gsn"] = NextPcGsn(account);
				unit["pc_lock_state"] = 0;
				return GradeUp(unit, materials.Count);
			}),
			// One transcend level up for the Unit_Transcendcost row's unitCost materials (its property and the new level).
			["/pc/transcend"] = (route, account, body) => Grow(route, account, body, true, (unit, materials) =>
			{
				long level = Num(unit["pc_transcend_grade"]) + 1;
				JsonNode row = Row("Unit_Transcendcost", r => Num(r["property_b"]) == Num(GrowthUnitRow(unit)["property_b"]) && Num(r["level_b"]) == level);
				if (row == null || Num(row["unitCost_ui"]) != materials.Count) return null;
				unit["pc_transcend_grade"] = level;
				return 0;
			}),
			// The awakened form for the costGold of the Unit_Awakencost row of the unit's property and default grade.
			["/pc/awaken"] = (route, account, body) => Grow(route, account, body, false, (unit, materials) =>
			{
				JsonNode data = GrowthUnitRow(unit);
				JsonNode row = Row("Unit_Awakencost", r => Num(r["property_b"]) == Num(data["property_b"]) && Num(r["defaultGrade_b"]) == Num(data["defaultGrade_b"]));
				if (row == null || Num(unit["pc_awaken_type"]) != 0) return null;
				unit["pc_awaken_type"] = 1;
				return Num(row["costGold_ui"]);
			}),
			// The total exp of the Unit_Exp row one below the max level of the unit's Unit_Grade row (or Unit_Transcend row,
			// once transcended); the unit's kind joins the account's max-level list.
			["/pc/level/max"] = (route, account, body) => Grow(route, account, body, false, (unit, materials) =>
			{
				JsonNode grade = Num(unit["pc_transcend_grade"]) > 0
					? Row("Unit_Transcend", r => Num(r["groupId_ui"]) == Num(unit["pc_id"]) && Num(r["transcendLevel_b"]) == Num(unit["pc_transcend_grade"]))
					: Row("Unit_Grade", r => Num(r["groupId_ui"]) == Num(unit["pc_id"]) && Num(r["grade_b"]) == Num(unit["star_grade"]) && Num(r["awaken_ui"]) == Num(unit["pc_awaken_type"]));
				JsonNode row = grade == null ? null : Row("Unit_Exp", r => Num(r["grade_b"]) == Num(unit["star_grade"]) && Num(r["level_b"]) == Num(grade["maxLevel_b"]) - 1);
				if (row == null) return null;
				unit["pc_exp"] = Num(row["levelUpTotalExp_ui"]);
				if (!(account["user_max_level"] is JsonArray maxLevel)) account["user_max_level"] = maxLevel = new JsonArray();
				if (Held(account, "user_max_level", "pc_id", unit["pc_id"]) == null) maxLevel.Add(new JsonObject { ["pc_id"] = Copy(unit["pc_id"]) });
				return 0;
			}),
			// One grade up without materials, for the Unit_GradeUpgrade row's costGold.
			["/pc/upstar"] = (route, account, body) => Grow(route, account, body, false, (unit, materials) => GradeUp(unit, null)),
		});

		// Applies a growth to a copy of the request's unit (pc_gsn) with its materials (mpc_gsn_arr); grow returns the gold
		// it costs, or null when no table row answers. Only an affordable growth replaces the unit and removes the materials. The reply carries the unit, the account's main
		// info, materials and max-level list, and the request's material list.
		static JsonObject Grow(string route, JsonObject account, JsonObject body, bool withMaterials, Func<JsonNode, List<JsonNode>, long?> grow)
		{
			JsonNode unit = Held(account, "user_pcs", "pc_gsn", body["pc_gsn"]);
			if (unit == null) return Fail(route, NoSuchUnit, "no such unit");
			List<JsonNode> materials = new List<JsonNode>();
			if (withMaterials && body["mpc_gsn_arr"] is JsonArray gsns)
			{
				foreach (JsonNode gsn in gsns)
				{
					JsonNode material = Held(account, "user_pcs", "pc_gsn", gsn);
					if (material == null || material == unit) return Fail(route, NoSuchUnit, "no such material unit");
					materials.Add(material);
				}
			}
			JsonNode grown = unit.DeepClone();
			long? gold = grow(grown, materials);
			if (gold == null) return Fail(route, NoGrowthRow, "no table row for this growth");
			if (Num(account["user_main_info"]["gold"]) < gold) return Fail(route, NotEnough, "not enough gold");
			account["user_main_info"]["gold"] = Num(account["user_main_info"]["gold"]) - gold;
			JsonArray units = account["user_pcs"].AsArray();
			units[units.IndexOf(unit)] = grown;
			foreach (JsonNode material in materials) units.Remove(material);
			JsonObject reply = Ok(route);
			reply["user_pc"] = Copy(grown);
			reply["user_main_info"] = Copy(account["user_main_info"]);
			reply["user_materials"] = Copy(account["user_materials"]);
			reply["user_max_level"] = Copy(account["user_max_level"]) ?? new JsonArray();
			reply["mpc_gsn_arr"] = Copy(body["mpc_gsn_arr"]) ?? new JsonArray();
			return reply;
		}

		// One grade up (exp back to 0) when the Unit_GradeUpgrade row of the unit's grade asks for this many materials
		// (null for the star-up, which takes none).
		static long? GradeUp(JsonNode unit, int? materials)
		{
			JsonNode row = Row("Unit_GradeUpgrade", r => Num(r["grade_b"]) == Num(unit["star_grade"]));
			if (row == null || (materials != null && Num(row["characterCount_b"]) != materials)) return null;
			unit["star_grade"] = Num(unit["star_grade"]) + 1;
			unit["pc_exp"] = 0;
			return Num(row["costGold_ui"]);
		}

		static JsonNode GrowthUnitRow(JsonNode unit)
		{
			return Row("Unit_Data", r => Num(r["id_ui"]) == Num(unit["pc_id"])) ?? new JsonObject();
		}

		// The unit's level: one more than the Unit_Exp rows of its grade whose total exp it holds.
		static long GrowthLevel(JsonNode unit)
		{
			long level = 1;
			foreach (JsonNode row in Table("Unit_Exp"))
				if (Num(row["grade_b"]) == Num(unit["star_grade"]) && Num(unit["pc_exp"]) >= Num(row["levelUpTotalExp_ui"])) level++;
			return level;
		}
	}
}
