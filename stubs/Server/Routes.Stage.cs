// Stand-in for the game's server: the stage campaign routes (deck, friend helpers, stage start / revive / end).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		public const string NoStage = "E_30001";     // /stage/start with a stage id the table does not hold
		public const string NoEnergy = "E_30002";    // /stage/start with less energy than the stage's useValue
		public const string NotPlaying = "E_30003";  // /stage/end or /stage/revive with no stage started

		// The stage each account started last (until its end), by user key.
		static readonly Dictionary<string, JsonObject> playingStage = new Dictionary<string, JsonObject>();

		static readonly int stageRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/user/attack/deck"] = (route, account, body) =>
			{
				// Kept as /main sends them (MainInfoModel's attack_decks): one deck a contents_type.
				JsonArray decks = account["attack_decks"] as JsonArray;
				if (decks == null) account["attack_decks"] = decks = new JsonArray();
				JsonNode deck = null;
				foreach (JsonNode d in decks)
					if (Num(d["contents_type"]) == Num(body["contents_type"])) deck = d;
				if (deck == null) decks.Add(deck = new JsonObject { ["contents_type"] = Copy(body["contents_type"]) });
				deck["pc_gsn_arr"] = Copy(body["pc_gsn_arr"]);
				return Ok(route);
			},
			// The energy the stage row names (useValue) is spent. The friend the request names (userkey) lends its
			// first unit, with the items that unit wears and the friend's buildings.
			["/stage/start"] = (route, account, body) =>
			{
				JsonObject stage = TableRow("Stage_Data", "stageId_ui", (uint)Num(body["stageid"]));
				if (stage == null) return Fail(route, NoStage, "no stage " + body["stageid"]);
				JsonObject info = account["user_main_info"].AsObject();
				int cost = (int)Num(stage["useValue_b"]);
				if ((int)Num(info["energy"]) < cost) return Fail(route, NoEnergy, "not enough energy");
				info["energy"] = (int)Num(info["energy"]) - cost;
				playingStage[Accounts.UserKey(account)] = stage;

				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(info);
				JsonObject friend = Accounts.FindByUserKey((string)body["userkey"]);
				if (friend != null && RepUnit(friend) != 0)
				{
					JsonNode pc = friend["user_pcs"][0];
					r["helper_pc"] = Copy(pc);
					r["helper_builds"] = Copy(friend["user_builds"]);
					r["helper_items"] = new JsonArray(friend["user_items"].AsArray().Where(i => Num(i["equip_target_gsn"]) == Num(pc["pc_gsn"])).Select(Copy).ToArray());
				}
				return r;
			},
			["/stage/revive"] = (route, account, body) =>
			{
				if (!playingStage.ContainsKey(Accounts.UserKey(account))) return Fail(route, NotPlaying, "no stage started");
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				return r;
			},
			// A clear (clear_rank above 0) keeps the best rank, adds its stars to the stage's total, pays the stage row's clear gold, account exp and drops and gives its clear exp to the units the request names.
			["/stage/end"] = (route, account, body) =>
			{
				JsonObject stage;
				if (!playingStage.Remove(Accounts.UserKey(account), out stage)) return Fail(route, NotPlaying, "no stage started");
				uint stageId = (uint)Num(stage["stageId_ui"]);
				uint rank = (uint)Num(body["clear_rank"]);
				JsonObject info = account["user_main_info"].AsObject();

				JsonArray stages = account["user_stages"].AsArray();
				JsonObject row = null;
				foreach (JsonNode s in stages)
					if ((uint)Num(s["stage_id"]) == stageId) row = s.AsObject();
				if (row == null && rank > 0)
				{
					row = new JsonObject { ["stage_id"] = stageId, ["clear_rank"] = 0, ["total_star_cnt"] = 0, ["last_challenge_dt"] = 0 };
					stages.Add(row);
				}
				if (rank > 0)
				{
					row["clear_rank"] = Math.Max((uint)Num(row["clear_rank"]), rank);
					row["total_star_cnt"] = Num(row["total_star_cnt"]) + rank;
					row["last_challenge_dt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
					info["gold"] = (long)Num(info["gold"]) + (long)Num(stage["clearRewardGold_ui"]);
					info["account_exp"] = (long)Num(info["account_exp"]) + (long)Num(stage["accountExp_ui"]);
					account["week_exp"] = Num(account["week_exp"]) + Num(stage["accountExp_ui"]);
				}

				// The units the request names get the stage row's clear exp.
				JsonArray pcs = new JsonArray();
				if (rank > 0 && body["unit_num_arr"] is JsonArray gsns)
				{
					foreach (JsonNode pc in account["user_pcs"].AsArray())
					{
						foreach (JsonNode gsn in gsns)
						{
							if (Num(pc["pc_gsn"]) != Num(gsn)) continue;
							pc["pc_exp"] = Num(pc["pc_exp"]) + Num(stage["clearRewardExp_ui"]);
							pcs.Add(Copy(pc));
						}
					}
				}

				JsonObject r = Ok(route);
				r["user_stage"] = row != null ? Copy(row) : new JsonObject { ["stage_id"] = stageId, ["clear_rank"] = 0 };
				r["user_pcs"] = pcs;
				// A clear pays the stage row's drops (the ready screen's drop list), each a new item.
				JsonArray drops = new JsonArray();
				foreach (JsonNode id in stage["rewardEquipmentId_j"].AsArray())
					if (rank > 0 && Num(id) != 0) drops.Add(new JsonObject { ["userItem"] = NewItem(account, (uint)Num(id)) });
				r["card_gacha"] = new JsonArray(new JsonObject { ["listGacha"] = drops });
				// A clear opens the secret dungeon for an account the server keeps it open for (secret_dungeon_open).
				bool secretOpen = rank > 0 && account["secret_dungeon_open"] != null && (bool)account["secret_dungeon_open"];
				if (secretOpen)
					info["last_ancient_open_dt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				r["is_open_secret_dungeon"] = secretOpen;
				r["user_main_info"] = Copy(info);
				return r;
			},
		});
	}
}
