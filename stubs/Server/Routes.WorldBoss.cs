// Stand-in for the game's server: the world boss routes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		// Error codes the client's world boss start knows.
		public const string NeedWorldBossTicket = "E_20247"; // the day's free entries are used and expend_cash is not set
		public const string NoWorldBoss = "E_20248";         // a world boss stage the table does not hold

		const uint WorldBossTicketId = 3; // DailyTicketType.WorldBoss

		// The rankings hold the accounts of the server that fought, by their best and total damage (kept in world_boss).
		static readonly int worldBossRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/worldboss/info"] = (route, account, body) =>
			{
				JsonObject r = Ok(route);
				r["user_world_boss"] = WorldBossRanks(account);
				r["best_list"] = RankList("best");
				r["total_list"] = RankList("sum");
				r["best_rank"] = WorldBossRank(account, "best"); r["sum_rank"] = WorldBossRank(account, "sum");
				r["best_total"] = WorldBossRanked("best").Count; r["sum_total"] = WorldBossRanked("sum").Count;
				return r;
			},
			["/worldboss/best"] = (route, account, body) =>
			{
				JsonObject r = Ok(route);
				r["best_list"] = RankList("best");
				r["total_list"] = RankList("sum");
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
				uint beforeRank = WorldBossRank(account, "best");
				record["sum"] = Num(record["sum"]) + damage;
				record["best"] = Math.Max(before, damage);
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["user_world_boss"] = WorldBossRanks(account);
				r["before_rank"] = beforeRank; r["before_best_damage"] = before; r["total"] = WorldBossRanked("best").Count; r["rank"] = WorldBossRank(account, "best");
				return r;
			},
		});

		// The accounts that have done damage, the most of the record's field (best or sum) first.
		static List<JsonObject> WorldBossRanked(string field)
		{
			return Accounts.All().Where(a => a["world_boss"] != null && Num(a["world_boss"]["sum"]) > 0).OrderByDescending(a => Num(a["world_boss"][field])).ToList();
		}

		// The account's place among them (1 for the first), 0 when it has done no damage.
		static uint WorldBossRank(JsonObject account, string field)
		{
			return (uint)(WorldBossRanked(field).IndexOf(account) + 1);
		}

		// WorldBossUserInfo: the account's ranks by best and by total damage, of the ranked players.
		static JsonObject WorldBossRanks(JsonObject account)
		{
			int total = WorldBossRanked("sum").Count;
			return new JsonObject { ["BestMyRank"] = WorldBossRank(account, "best"), ["BestTotal"] = total, ["SumMyRank"] = WorldBossRank(account, "sum"), ["SumTotal"] = total };
		}

		static JsonArray RankList(string field)
		{
			return new JsonArray(WorldBossRanked(field).Select((a, i) => (JsonNode)new JsonObject
			{
				["rank"] = i + 1, ["nickname"] = Copy(a["account_info"]["nickname"]), ["damage"] = Num(a["world_boss"][field]),
			}).ToArray());
		}
	}
}
