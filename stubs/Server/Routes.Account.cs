// Stand-in for the game's server: the account routes beside login (nickname, leave, the day's attendance).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		static readonly int accountRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/user/nickname/update"] = (route, account, body) => { account["account_info"]["nickname"] = Copy(body["nickname"]); return Ok(route); },

			// The account no longer answers to its platform id: a login with it finds no account (and joins anew).
			["/user/leave"] = (route, account, body) => { account["account_info"]["platform_id"] = null; return Ok(route); },

			// The day's check: each running program of the account counts one more day, once a day (attend_day keeps the last one).
			["/main/attend"] = (route, account, body) =>
			{
				string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
				if ((string)account["attend_day"] != today && account["attends"] != null)
				{
					foreach (JsonNode attend in account["attends"].AsArray()) attend["attend_cnt"] = (int)attend["attend_cnt"] + 1;
					account["attend_day"] = today;
				}
				return Ok(route);
			},
		});
	}
}
