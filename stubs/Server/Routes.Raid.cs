// Stand-in for the game's server: the raid and secret dungeon routes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		// Error codes of the raid routes.
		public const string NotEnoughRaidTicket = "E_20130"; // /raid/start without tickets and without expend_cash
		public const string NotEnoughEnergy = "E_20131";     // a start costing more energy than the account holds
		public const string NoRaidStage = "E_20132";         // a raid id the table does not hold
		public const string NotEnoughCash = "E_20133";       // a paid entry costing more cash than the account holds

		static readonly int raidRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			// The ticket cost is the Raid_Data row's useValue; without tickets the entry is paid with the
			// configured cash price when the request says expend_cash.
			["/raid/start"] = (route, account, body) =>
			{
				JsonObject row = TableRow("Raid_Data", "id_ui", (uint)Num(body["raidid"]));
				if (row == null) return Fail(route, NoRaidStage, "no Raid_Data row " + body["raidid"]);
				JsonObject info = account["user_main_info"].AsObject();
				uint cost = (uint)Num(row["useValue_b"]);
				if (body["expend_cash"] != null && (bool)body["expend_cash"])
				{
					uint price = (uint)ConfigValue("EnterPoint_Raid_Enter_Ruby");
					if ((uint)Num(info["cash"]) < price) return Fail(route, NotEnoughCash, "cash below the raid entry price");
					info["cash"] = (uint)Num(info["cash"]) - price;
				}
				else
				{
					if ((uint)Num(info["raid_ticket"]) < cost) return Fail(route, NotEnoughRaidTicket, "raid tickets below the raid's cost");
					info["raid_ticket"] = (uint)Num(info["raid_ticket"]) - cost;
				}
				account["playing_raid"] = (uint)Num(body["raidid"]);
				JsonObject r = Ok(route); r["user_main_info"] = Copy(info); return r;
			},
			// The energy cost is the Raid_Secret row's useEnergyValue.
			["/raid/secret/start"] = (route, account, body) =>
			{
				JsonObject row = TableRow("Raid_Secret", "id_ui", (uint)Num(body["raidid"]));
				if (row == null) return Fail(route, NoRaidStage, "no Raid_Secret row " + body["raidid"]);
				JsonObject info = account["user_main_info"].AsObject();
				uint cost = (uint)Num(row["useEnergyValue_b"]);
				if ((uint)Num(info["energy"]) < cost) return Fail(route, NotEnoughEnergy, "energy below the secret dungeon's cost");
				info["energy"] = (uint)Num(info["energy"]) - cost;
				account["playing_raid"] = (uint)Num(body["raidid"]);
				JsonObject r = Ok(route); r["user_main_info"] = Copy(info); return r;
			},
			// The revive's price (Config Try_Resurrection_Ruby) is what the client checked against the cash.
			["/raid/revive"] = (route, account, body) =>
			{
				if (account["playing_raid"] == null) return Fail(route, NoRaidStage, "no raid started");
				JsonObject info = account["user_main_info"].AsObject();
				uint price = (uint)ConfigValue("Try_Resurrection_Ruby");
				if ((uint)Num(info["cash"]) < price) return Fail(route, NotEnoughCash, "cash below the revive price");
				info["cash"] = (uint)Num(info["cash"]) - price;
				JsonObject r = Ok(route); r["user_main_info"] = Copy(info); return r;
			},
			["/raid/end"] = RaidEnd,
			["/raid/secret/end"] = RaidEnd,
		});

		// A won raid is kept in user_raids (the /main reply's cleared raids); a Raid_Data row's win pays its clear item.
		static JsonObject RaidEnd(string route, JsonObject account, JsonObject body)
		{
			if (account["playing_raid"] == null) return Fail(route, NoRaidStage, "no raid started");
			uint raidId = (uint)Num(account["playing_raid"]);
			account.Remove("playing_raid");
			JsonObject r = Ok(route);
			if ((bool)body["success"])
			{
				JsonObject row = TableRow("Raid_Data", "id_ui", raidId);
				if (row != null) r["user_materials"] = AddMaterial(account, (uint)Num(row["clearItem_ui"]), Num(row["clearItemValue_ui"]));
				JsonArray raids = account["user_raids"] as JsonArray;
				if (raids == null) account["user_raids"] = raids = new JsonArray();
				bool known = false;
				foreach (JsonNode raid in raids) known |= (uint)Num(raid["stage_id"]) == raidId;
				if (!known) raids.Add(new JsonObject { ["stage_id"] = raidId });
			}
			r["user_main_info"] = Copy(account["user_main_info"]); return r;
		}

		// The account holds cnt more of the material; the reply's user_materials row with its new count.
		static JsonArray AddMaterial(JsonObject account, uint id, long cnt)
		{
			JsonArray materials = account["user_materials"] as JsonArray;
			if (materials == null) account["user_materials"] = materials = new JsonArray();
			JsonNode row = Held(account, "user_materials", "material_id", id);
			if (row == null) materials.Add(row = new JsonObject { ["material_id"] = id, ["cnt"] = 0 });
			row["cnt"] = Num(row["cnt"]) + cnt;
			return new JsonArray(row.DeepClone());
		}
	}
}
