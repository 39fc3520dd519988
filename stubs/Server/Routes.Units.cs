// Stand-in for the game's server: the unit routes (lock, leader switch, sale) and the item routes (equip, unequip, lock, sale).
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
			["/pc/sell"] = (route, account, body) =>
			{
				JsonArray gsns = body["pc_gsn_arr"] as JsonArray;
				if (gsns == null) return Fail(route, NotServed, "pc_gsn_arr missing");
				foreach (JsonNode gsn in gsns)
					if (Held(account, "user_pcs", "pc_gsn", gsn) == null) return Fail(route, NoSuchUnit, "no such unit");
				foreach (JsonNode gsn in gsns)
					account["user_pcs"].AsArray().Remove(Held(account, "user_pcs", "pc_gsn", gsn));
				JsonObject reply = Ok(route);
				reply["user_main_info"] = Copy(account["user_main_info"]);
				return reply;
			},
		});

		// A number of the account or the request, however it was stored.
		static long Num(JsonNode value)
		{
			return value == null ? 0 : long.Parse(value.ToString());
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

		static long SellCost(JsonNode item)
		{
			JsonNode data = Row("Equipment_Data", row => row["id_ui"].ToString() == item["item_id"].ToString());
			if (data == null) return 0;
			JsonNode cost = Row("Equipment_Enchantment", row => row["equipmentType_b"].ToString() == data["equipmentType_b"].ToString()
				&& row["grade_b"].ToString() == item["star_grade"].ToString() && row["enchant_b"].ToString() == item["enchant_grade"].ToString());
			return cost == null ? 0 : Num(cost["sellCost_ui"]);
		}
	}
}
