// Stand-in for the game's server: the world boss routes.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		// Error codes the client's world boss start knows.
		public const string NeedWorldBossTicket = "E_20247"; // the day's free entries are used and expend_cash is not set
		public const string NoWorldBoss = "E_20248";         // a world boss stage the table does not hold

		const uint WorldBossTicketId = 3; // DailyTicketType.WorldBoss

		static readonly int worldBossRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/worldboss/info"] = (route, account, body) =>
			{
				JsonObject r = Ok(route);
				r["user_world_boss"] = WorldBossRecord(account);
				r["best_list"] = RankList(account, "BestTotal");
				r["total_list"] = RankList(account, "SumTotal");
				r["best_rank"] = 1; r["sum_rank"] = 1; r["best_total"] = 1; r["sum_total"] = 1;
				return r;
			},
			["/worldboss/best"] = (route, account, body) =>
			{
				JsonObject r = Ok(route);
				r["best_list"] = RankList(account, "BestTotal");
				r["total_list"] = RankList(account, "SumTotal");
				return r;
			},
			// Each start counts one on the day's world boss ticket. Past the free entries (Config
			// WorldBoss_Free_Count) the request must say expend_cash; the price is the row's
			// addEnterCost plus addEnterCostValue for each entry past its enterCount.
			["/worldboss/start"] = (route, account, body) =>
			{
				JsonObject row = TableRow("WorldBoss_Data", "worldbossStageId_ui", (uint)Num(body["worldbossStageId_ui"]));
				if (row == null) return Fail(route, NoWorldBoss, "no WorldBoss_Data row " + body["worldbossStageId_ui"]);
				JsonObject ticket = DailyTicket(account, WorldBossTicketId);
				int joins = (int)Num(ticket["daily_ticket_cnt"]);
				JsonObject info = account["user_main_info"].AsObject();
				if (joins >= (int)ConfigValue("WorldBoss_Free_Count"))
				{
					if (body["expend_cash"] == null || !(bool)body["expend_cash"]) return Fail(route, NeedWorldBossTicket, "the day's free world boss entries are used");
					uint price = (uint)((int)Num(row["addEnterCost_b"]) + (joins - (int)Num(row["enterCount_b"])) * (int)Num(row["addEnterCostValue_ui"]));
					if ((uint)Num(info["cash"]) < price) return Fail(route, NotEnoughCash, "cash below the entry price");
					info["cash"] = (uint)Num(info["cash"]) - price;
				}
				ticket["daily_ticket_cnt"] = joins + 1;
				ticket["last_ticket_use_dt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(info);
				r["user_daily_ticket"] = Copy(ticket);
				return r;
			},
			// The damage of the fight is added to the account's total and kept when it is its best.
			["/worldboss/end"] = (route, account, body) =>
			{
				JsonObject record = WorldBossRecord(account);
				ulong damage = (ulong)Num(body["damage"]);
				ulong before = (ulong)Num(record["BestTotal"]);
				record["SumTotal"] = (ulong)Num(record["SumTotal"]) + damage;
				if (damage > before) record["BestTotal"] = damage;
				record["BestMyRank"] = 1; record["SumMyRank"] = 1;
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["user_world_boss"] = Copy(record);
				r["before_rank"] = 1; r["before_best_damage"] = before; r["total"] = 1; r["rank"] = 1;
				return r;
			},
		});

		// The account's world boss record (WorldBossUserInfo's fields).
		static JsonObject WorldBossRecord(JsonObject account)
		{
			if (account["world_boss"] == null)
				account["world_boss"] = new JsonObject { ["BestMyRank"] = 0u, ["BestTotal"] = 0ul, ["SumMyRank"] = 0u, ["SumTotal"] = 0ul };
			return account["world_boss"].AsObject();
		}

		// The ranking of the accounts that fought, by the record's field.
		static JsonArray RankList(JsonObject account, string field)
		{
			JsonObject record = WorldBossRecord(account);
			JsonArray list = new JsonArray();
			if ((ulong)Num(record[field]) > 0)
				list.Add(new JsonObject { ["rank"] = 1, ["nickname"] = Copy(account["account_info"]["nickname"]), ["damage"] = (ulong)Num(record[field]) });
			return list;
		}

		// The account's daily ticket of the id (daily_ticket of the /main reply), added with no use.
		static JsonObject DailyTicket(JsonObject account, uint id)
		{
			JsonArray tickets = account["daily_ticket"] as JsonArray;
			if (tickets == null) account["daily_ticket"] = tickets = new JsonArray();
			foreach (JsonNode t in tickets)
				if ((uint)Num(t["daily_ticket_id"]) == id) return t.AsObject();
			JsonObject ticket = new JsonObject { ["daily_ticket_id"] = id, ["daily_ticket_cnt"] = 0, ["last_ticket_use_dt"] = 0 };
			tickets.Add(ticket);
			return ticket;
		}
	}
}
