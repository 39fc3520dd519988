// Stand-in for the game's server: the makers' test routes.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		static readonly int toolRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			// DailyTicketResetTest: the account's ticket of that id now holds the request's count.
			["/item/ticket/init"] = (route, account, body) =>
			{
				JsonObject ticket = DailyTicket(account, (uint)Num(body["daily_ticket_id"]));
				ticket["daily_ticket_cnt"] = Copy(body["daily_ticket_cnt"]);
				JsonObject reply = Ok(route);
				reply["daily_ticket"] = Copy(ticket);
				return reply;
			},
		});
	}
}
