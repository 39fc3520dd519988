// Stand-in for the game's server: the quest routes (progress, list, reward claim).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		public const string QuestNotClaimable = "E_20301";  // the quest is not held or not done, or its reward was taken

		// A held quest's quest_complete_dt until its reward is taken (the client reads 1000 as "not cleared").
		const double QuestOpen = 1000d;

		static readonly int questRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/quest/add"] = (route, account, body) =>
			{
				JsonArray ids = body["quest_id_arr"] as JsonArray, adds = body["add_state_arr"] as JsonArray;
				if (ids == null || adds == null || ids.Count != adds.Count) return Fail(route, NotServed, "quest_id_arr and add_state_arr differ");
				for (int i = 0; i < ids.Count; i++)
				{
					JsonNode quest = HeldQuest(account, (uint)ids[i]);
					if (quest == null)
					{
						JsonNode row = TableRow("Quest_Data", "questId_ui", (uint)ids[i]);
						account["user_quests"].AsArray().Add(new JsonObject
						{
							["quest_id"] = (uint)ids[i],
							["quest_type"] = row == null ? 0 : (int)row["questType_b"],
							["quest_progress"] = (uint)adds[i],
							["quest_complete_dt"] = QuestOpen,
						});
					}
					else quest["quest_progress"] = (uint)quest["quest_progress"] + (uint)adds[i];
				}
				return Ok(route);
			},
			["/quest/list"] = (route, account, body) =>
			{
				JsonObject r = Ok(route); r["quests"] = Copy(account["user_quests"]); return r;
			},
			["/quest/clear"] = (route, account, body) =>
			{
				JsonNode quest = HeldQuest(account, (uint)body["quest_id"]);
				if (quest == null || (double)quest["quest_complete_dt"] != QuestOpen) return Fail(route, QuestNotClaimable, "quest not held or already rewarded");
				if (Num(quest["quest_progress"]) < Num(TableRow("Quest_Data", "questId_ui", (uint)body["quest_id"])?["flagValue02_ui"])) return Fail(route, QuestNotClaimable, "quest not done");
				ClaimQuest(account, quest);
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["quest"] = Copy(quest);
				return r;
			},
		});

		static JsonNode HeldQuest(JsonObject account, uint questId)
		{
			if (account["user_quests"] == null) account["user_quests"] = new JsonArray();
			foreach (JsonNode quest in account["user_quests"].AsArray())
				if ((uint)quest["quest_id"] == questId) return quest;
			return null;
		}

		// Marks the quest cleared now and adds its reward (account.json's quest_rewards: quest id -> user_main_info amounts).
		static void ClaimQuest(JsonObject account, JsonNode quest)
		{
			quest["quest_complete_dt"] = (double)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			JsonObject root = JsonNode.Parse(File.ReadAllText(Path.Combine(Program.DataPath, Accounts.FileName))).AsObject();
			JsonObject reward = root["quest_rewards"]?[quest["quest_id"].ToString()] as JsonObject;
			if (reward == null) return;
			JsonObject info = account["user_main_info"].AsObject();
			foreach (KeyValuePair<string, JsonNode> amount in reward)
				info[amount.Key] = (long)(info[amount.Key] ?? 0) + (long)amount.Value;
		}
	}
}
