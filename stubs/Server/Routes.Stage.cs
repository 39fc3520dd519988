// Stand-in for the game's server: the stage campaign routes (deck, friend helpers, stage start / revive / end).
using System;
using System.Collections.Generic;
using System.IO;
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
				JsonObject decks = account["attack_decks"] as JsonObject;
				if (decks == null) account["attack_decks"] = decks = new JsonObject();
				decks[body["contents_type"].ToString()] = Copy(body["pc_gsn_arr"]);
				return Ok(route);
			},
			// No friend lends a hero on this server.
			["/friend/takes"] = (route, account, body) =>
			{
				JsonObject r = Ok(route);
				r["take_friends"] = new JsonArray();
				return r;
			},
			// The energy the stage row names (useValue) is spent.
			["/stage/start"] = (route, account, body) =>
			{
				JsonObject stage = StageRow((uint)Num(body["stageid"]));
				if (stage == null) return Fail(route, NoStage, "no stage " + body["stageid"]);
				JsonObject info = account["user_main_info"].AsObject();
				int cost = (int)Num(stage["useValue_b"]);
				if ((int)Num(info["energy"]) < cost) return Fail(route, NoEnergy, "not enough energy");
				info["energy"] = (int)Num(info["energy"]) - cost;
				playingStage[Accounts.UserKey(account)] = stage;

				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(info);
				return r;
			},
			["/stage/revive"] = (route, account, body) =>
			{
				if (!playingStage.ContainsKey(Accounts.UserKey(account))) return Fail(route, NotPlaying, "no stage started");
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				return r;
			},
			// A clear (clear_rank above 0) keeps the best rank, adds its stars to the stage's total and pays the stage row's clear gold and account exp.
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
				}

				JsonObject r = Ok(route);
				r["user_stage"] = row != null ? Copy(row) : new JsonObject { ["stage_id"] = stageId, ["clear_rank"] = 0 };
				r["user_main_info"] = Copy(info);
				r["user_pcs"] = new JsonArray();
				return r;
			},
		});

		static JsonObject StageRow(uint stageId)
		{
			JsonArray rows = JsonNode.Parse(File.ReadAllText(Path.Combine(Program.DataPath, "Stage_Data.json"))).AsArray();
			foreach (JsonNode row in rows)
				if ((uint)Num(row["stageId_ui"]) == stageId) return row.AsObject();
			return null;
		}
	}
}
