// Stand-in for the game's server: the unit routes (lock, leader switch, sale, storage, the heroes' comment boards) and the item routes
// (equip, unequip, lock, enchant, transcend, gem, sale).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		public const string NoSuchUnit = "E_30001"; // a pc_gsn the account does not hold

		static readonly int unitRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			// Flips the unit between unlocked (0) and locked (1), as the reply model does.
			["/pc/lock"] = (route, account, body) =>
			{
				JsonNode unit = Held(account, "user_pcs", "pc_gsn", body["pc_gsn"]);
				if (unit == null) return Fail(route, NoSuchUnit, "no such unit");
				unit["pc_lock_state"] = Num(unit["pc_lock_state"]) == 0 ? 1 : 0;
				return Ok(route);
			},
			// The former leader keeps a plain lock (1), the new one leads (2).
			["/pc/rep/switch"] = (route, account, body) =>
			{
				JsonNode unit = Held(account, "user_pcs", "pc_gsn", body["new_rep_pc_gsn"]);
				if (unit == null) return Fail(route, NoSuchUnit, "no such unit");
				JsonNode org = Held(account, "user_pcs", "pc_gsn", body["org_rep_pc_gsn"]);
				if (org != null) org["pc_lock_state"] = 1;
				unit["pc_lock_state"] = 2;
				return Ok(route);
			},
			// Each sold unit pays the sellCost of its Unit_Exp row (its grade and level).
			["/pc/sell"] = (route, account, body) =>
			{
				JsonArray gsns = body["pc_gsn_arr"] as JsonArray;
				if (gsns == null) return Fail(route, NotServed, "pc_gsn_arr missing");
				long gold = 0;
				foreach (JsonNode gsn in gsns)
				{
					JsonNode unit = Held(account, "user_pcs", "pc_gsn", gsn);
					if (unit == null) return Fail(route, NoSuchUnit, "no such unit");
					gold += Num(Row("Unit_Exp", r => Num(r["grade_b"]) == Num(unit["star_grade"]) && Num(r["level_b"]) == GrowthLevel(unit))?["sellCost_ui"]);
				}
				foreach (JsonNode gsn in gsns)
					account["user_pcs"].AsArray().Remove(Held(account, "user_pcs", "pc_gsn", gsn));
				account["user_main_info"]["gold"] = Num(account["user_main_info"]["gold"]) + gold;
				JsonObject reply = Ok(route);
				reply["user_main_info"] = Copy(account["user_main_info"]);
				return reply;
			},
			// Storage: a kept unit's place is the keep (bit 2) in place of the inventory (bit 1); unkeep turns it back.
			["/pc/keep"] = (route, account, body) => Place(route, account, body, 2, 1),
			["/pc/unkeep"] = (route, account, body) => Place(route, account, body, 1, 2),
			["/board/pc"] = (route, account, body) =>
			{
				JsonArray list = new JsonArray();
				foreach (JsonObject comment in Board(body["pc_id"]))
					list.Add(Comment(comment, account));
				JsonObject reply = Ok(route);
				reply["board_arr"] = list;
				return reply;
			},
			["/board/pc/insert"] = (route, account, body) =>
			{
				JsonObject comment = new JsonObject
				{
					["board_pc_gsn"] = ++lastComment,
					["nickname"] = Copy(account["account_info"]["nickname"]),
					["title"] = "",
					["comment"] = Copy(body["comment"]),
					["write_dt"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
					["userkey"] = Accounts.UserKey(account),
				};
				Board(body["pc_id"]).Add(comment);
				JsonObject reply = Ok(route);
				reply["board"] = Comment(comment, account);
				return reply;
			},
			// Only the writer deletes a comment.
			["/board/pc/del"] = (route, account, body) =>
			{
				List<JsonObject> board = Board(body["pc_id"]);
				JsonObject comment = board.Find(c => c["board_pc_gsn"].ToString() == (body["board_pc_gsn"] ?? "").ToString());
				if (comment == null || (string)comment["userkey"] != Accounts.UserKey(account)) return Fail(route, NoSuchComment, "no comment of this account");
				board.Remove(comment);
				return Ok(route);
			},
		});

		// Sets the place bit and clears the other on each unit of the request's pc_gsn_arr.
		static JsonObject Place(string route, JsonObject account, JsonObject body, long set, long clear)
		{
			JsonArray gsns = body["pc_gsn_arr"] as JsonArray;
			if (gsns == null) return Fail(route, NotServed, "pc_gsn_arr missing");
			foreach (JsonNode gsn in gsns)
				if (Held(account, "user_pcs", "pc_gsn", gsn) == null) return Fail(route, NoSuchUnit, "no such unit");
			foreach (JsonNode gsn in gsns)
			{
				JsonNode unit = Held(account, "user_pcs", "pc_gsn", gsn);
				unit["pc_position"] = (Num(unit["pc_position"]) & ~clear) | set;
			}
			return Ok(route);
		}

		public const string NoSuchComment = "E_30003"; // a board_pc_gsn the account did not write

		// The heroes' comment boards by pc_id, shared by the accounts; each comment keeps its writer's userkey.
		static readonly Dictionary<string, List<JsonObject>> boards = new Dictionary<string, List<JsonObject>>();
		static long lastComment;

		static List<JsonObject> Board(JsonNode pcId)
		{
			string key = pcId == null ? "" : pcId.ToString();
			List<JsonObject> board;
			if (!boards.TryGetValue(key, out board)) boards[key] = board = new List<JsonObject>();
			return board;
		}

		// A comment as UnitBoardInfo reads it: is_me in place of the writer.
		static JsonObject Comment(JsonObject comment, JsonObject account)
		{
			JsonObject info = comment.DeepClone().AsObject();
			info.Remove("userkey");
			info["is_me"] = (string)comment["userkey"] == Accounts.UserKey(account);
			return info;
		}

		// The entry of the account's list whose key field equals the request's value.
		static JsonNode Held(JsonObject account, string list, string key, JsonNode value)
		{
			if (value == null || !(account[list] is JsonArray entries)) return null;
			foreach (JsonNode entry in entries)
				if (entry[key] != null && entry[key].ToString() == value.ToString()) return entry;
			return null;
		}

		public const string NoSuchItem = "E_30002"; // an item_gsn the account does not hold

		static readonly int itemRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/item/equip"] = (route, account, body) =>
			{
				JsonNode item = Held(account, "user_items", "item_gsn", body["item_gsn"]);
				if (item == null) return Fail(route, NoSuchItem, "no such item");
				if (Held(account, "user_pcs", "pc_gsn", body["pc_gsn"]) == null) return Fail(route, NoSuchUnit, "no such unit");
				item["equip_target_gsn"] = Copy(body["pc_gsn"]);
				if (body["slot_number"] != null) item["equip_part"] = Copy(body["slot_number"]);
				return Ok(route);
			},
			["/item/unequip"] = (route, account, body) =>
			{
				JsonNode item = Held(account, "user_items", "item_gsn", body["item_gsn"]);
				if (item == null) return Fail(route, NoSuchItem, "no such item");
				item["equip_target_gsn"] = 0;
				return Ok(route);
			},
			// Flips the item between unlocked (0) and locked (2), as the reply model does.
			["/item/lock"] = (route, account, body) =>
			{
				JsonNode item = Held(account, "user_items", "item_gsn", body["item_gsn"]);
				if (item == null) return Fail(route, NoSuchItem, "no such item");
				item["item_lock_state"] = Num(item["item_lock_state"]) == 2 ? 0 : 2;
				return Ok(route);
			},
			// The item goes up one enchant grade when Equipment_Enchantment has a row for it (its type, grade and next enchant).
			["/item/force"] = (route, account, body) =>
			{
				JsonNode item = Held(account, "user_items", "item_gsn", body["item_gsn"]);
				if (item == null) return Fail(route, NoSuchItem, "no such item");
				if (EnchantRow(item, Num(item["enchant_grade"]) + 1) == null) return Fail(route, NoEnchant, "no higher enchant for this item");
				item["enchant_grade"] = Num(item["enchant_grade"]) + 1;
				JsonObject reply = Ok(route);
				reply["user_item"] = Copy(item);
				reply["user_main_info"] = Copy(account["user_main_info"]);
				return reply;
			},
			// The item goes up one grade when Equipment_Grade has a row for its next grade; the request's material ids
			// (item_id_arr) are each taken once from the account's materials.
			["/item/transcend"] = (route, account, body) =>
			{
				JsonNode item = Held(account, "user_items", "item_gsn", body["item_gsn"]);
				if (item == null) return Fail(route, NoSuchItem, "no such item");
				if (Row("Equipment_Grade", row => Num(row["id_ui"]) == Num(item["item_id"]) && Num(row["grade_b"]) == Num(item["star_grade"]) + 1) == null)
					return Fail(route, NoEnchant, "no higher grade for this item");
				List<JsonNode> used = new List<JsonNode>();
				foreach (JsonNode id in body["item_id_arr"] as JsonArray ?? new JsonArray())
				{
					JsonNode material = Held(account, "user_materials", "material_id", id);
					if (material == null || Num(material["cnt"]) <= used.FindAll(m => m == material).Count) return Fail(route, NotEnough, "material not held");
					used.Add(material);
				}
				foreach (JsonNode material in used) material["cnt"] = Num(material["cnt"]) - 1;
				item["star_grade"] = Num(item["star_grade"]) + 1;
				JsonObject reply = Ok(route);
				reply["is_force_success"] = true;
				reply["user_item"] = Copy(item);
				reply["user_main_info"] = Copy(account["user_main_info"]);
				reply["user_materials"] = Copy(account["user_materials"]);
				return reply;
			},
			// One of the account's gems (material_id) goes into the item's gem slot.
			["/item/gem/equip"] = (route, account, body) =>
			{
				JsonNode item = Held(account, "user_items", "item_gsn", body["item_gsn"]);
				if (item == null) return Fail(route, NoSuchItem, "no such item");
				JsonNode gem = Held(account, "user_materials", "material_id", body["material_id"]);
				if (gem == null || Num(gem["cnt"]) < 1) return Fail(route, NotEnough, "gem not held");
				gem["cnt"] = Num(gem["cnt"]) - 1;
				item["gem_slot_1"] = Copy(body["material_id"]);
				JsonObject reply = Ok(route);
				reply["user_main_info"] = Copy(account["user_main_info"]);
				reply["user_materials"] = Copy(account["user_materials"]);
				return reply;
			},
			// Each sold item pays the sellCost of its row in Equipment_Enchantment (its type, grade and enchant).
			["/item/sell"] = (route, account, body) =>
			{
				JsonArray gsns = body["item_gsn_arr"] as JsonArray;
				if (gsns == null) return Fail(route, NotServed, "item_gsn_arr missing");
				long gold = 0;
				foreach (JsonNode gsn in gsns)
				{
					JsonNode item = Held(account, "user_items", "item_gsn", gsn);
					if (item == null) return Fail(route, NoSuchItem, "no such item");
					gold += SellCost(item);
				}
				foreach (JsonNode gsn in gsns)
					account["user_items"].AsArray().Remove(Held(account, "user_items", "item_gsn", gsn));
				account["user_main_info"]["gold"] = Num(account["user_main_info"]["gold"]) + gold;
				JsonObject reply = Ok(route);
				reply["user_main_info"] = Copy(account["user_main_info"]);
				return reply;
			},
		});

		public const string NoEnchant = "E_30004"; // /item/force on an item at its top enchant

		static long SellCost(JsonNode item)
		{
			JsonNode cost = EnchantRow(item, Num(item["enchant_grade"]));
			return cost == null ? 0 : Num(cost["sellCost_ui"]);
		}

		// The item's Equipment_Enchantment row at the given enchant grade.
		static JsonNode EnchantRow(JsonNode item, long enchant)
		{
			JsonNode data = Row("Equipment_Data", row => row["id_ui"].ToString() == item["item_id"].ToString());
			if (data == null) return null;
			return Row("Equipment_Enchantment", row => row["equipmentType_b"].ToString() == data["equipmentType_b"].ToString()
				&& row["grade_b"].ToString() == item["star_grade"].ToString() && Num(row["enchant_b"]) == enchant);
		}
	}
}
