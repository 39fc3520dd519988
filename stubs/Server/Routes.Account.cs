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

			// The day's check: each running program of the account counts one more day, once a day (attend_day keeps the last one),
			// and the program's reward row of that day (DailyCheck_Reward) comes to the mailbox as its mail.
			["/main/attend"] = (route, account, body) =>
			{
				string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
				if ((string)account["attend_day"] != today && account["attends"] != null)
				{
					foreach (JsonNode attend in account["attends"].AsArray())
					{
						attend["attend_cnt"] = (int)attend["attend_cnt"] + 1;
						foreach (JsonNode reward in Table("DailyCheck_Reward"))
							if ((int)reward["index_i"] == (int)attend["attend_id"] && (int)reward["day_b"] == (int)attend["attend_cnt"]) SendMail(account, reward["mailIdx_us"]);
					}
					account["attend_day"] = today;
				}
				return Ok(route);
			},
		});
	}
}
