// Stand-in for the game's server: the account routes beside login (leave).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		static readonly int accountRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			// The account no longer answers to its platform id: a login with it finds no account (and joins anew).
			["/user/leave"] = (route, account, body) => { account["account_info"]["platform_id"] = null; return Ok(route); },
		});
	}
}
