// Stand-in for the game's server: the weekly account exp ranking.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		// The accounts by the exp they gained this week (week_exp, counted where account exp is added), highest first (rows as PvpRankInfo reads them), and the caller's place.
		static readonly int rankRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/rank/exp/account/weekly"] = (route, account, body) =>
			{
				List<JsonObject> order = Accounts.All().OrderByDescending(a => Num(a["week_exp"])).ToList();
				JsonArray ranks = new JsonArray();
				for (int i = 0; i < order.Count; i++)
				{
					ranks.Add(new JsonObject
					{
						["rank"] = i + 1,
						["nickname"] = Copy(order[i]["account_info"]["nickname"]),
						["score"] = Num(order[i]["week_exp"]),
						["rep_pc_id"] = RepUnit(order[i]),
					});
				}
				JsonObject r = Ok(route);
				r["ranks"] = ranks;
				r["my_rank"] = order.IndexOf(account) + 1;
				return r;
			},
		});
	}
}
