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

		// The rankings hold the accounts that fought; the account's best and total damage are kept in world_boss.
		static readonly int worldBossRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/worldboss/info"] = (route, account, body) =>
			{
				JsonObject r = Ok(route);
				uint ranked = WorldBossRanked(account);
				r["user_world_boss"] = WorldBossRanks(ranked);
				r["best_list"] = RankList(account, "best");
				r["total_list"] = RankList(account, "sum");
				r["best_rank"] = ranked; r["sum_rank"] = ranked; r["best_total"] = ranked; r["sum_total"] = ranked;
				return r;
			},
			["/worldboss/best"] = (route, account, body) =>
			{
				JsonObject r = Ok(route);
				r["best_list"] = RankList(account, "best");
				r["total_list"] = RankList(account, "sum");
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
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(info);
				r["user_daily_ticket"] = UseTicket(account, (int)WorldBossTicketId);
				return r;
			},
			// The fight's damage is added to the account's total and kept when it is its best.
			["/worldboss/end"] = (route, account, body) =>
			{
				if (account["world_boss"] == null) account["world_boss"] = new JsonObject { ["best"] = 0L, ["sum"] = 0L };
				JsonObject record = account["world_boss"].AsObject();
				long damage = Num(body["damage"]);
				long before = Num(record["best"]);
				uint beforeRank = WorldBossRanked(account);
				record["sum"] = Num(record["sum"]) + damage;
				record["best"] = Math.Max(before, damage);
				uint ranked = WorldBossRanked(account);
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["user_world_boss"] = WorldBossRanks(ranked);
				r["before_rank"] = beforeRank; r["before_best_damage"] = before; r["total"] = ranked; r["rank"] = ranked;
				return r;
			},
		});

		// 1 (first of one) once the account has done damage, else 0 (not ranked).
		static uint WorldBossRanked(JsonObject account)
		{
			return account["world_boss"] != null && Num(account["world_boss"]["sum"]) > 0 ? 1u : 0u;
		}

		// WorldBossUserInfo: the account's ranks by best and by total damage, of the ranked players.
		static JsonObject WorldBossRanks(uint ranked)
		{
			return new JsonObject { ["BestMyRank"] = ranked, ["BestTotal"] = ranked, ["SumMyRank"] = ranked, ["SumTotal"] = ranked };
		}

		static JsonArray RankList(JsonObject account, string field)
		{
			JsonArray list = new JsonArray();
			if (WorldBossRanked(account) > 0)
				list.Add(new JsonObject { ["rank"] = 1, ["nickname"] = Copy(account["account_info"]["nickname"]), ["damage"] = Num(account["world_boss"][field]) });
			return list;
		}
	}
}
