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
				JsonArray tickets = account["daily_ticket"] as JsonArray;
				if (tickets == null) account["daily_ticket"] = tickets = new JsonArray();
				JsonObject ticket = null;
				foreach (JsonNode t in tickets)
					if ((uint)t["daily_ticket_id"] == (uint)body["daily_ticket_id"]) ticket = t.AsObject();
				if (ticket == null)
				{
					ticket = new JsonObject { ["daily_ticket_id"] = Copy(body["daily_ticket_id"]), ["last_ticket_use_dt"] = 0 };
					tickets.Add(ticket);
				}
				ticket["daily_ticket_cnt"] = Copy(body["daily_ticket_cnt"]);
				JsonObject reply = Ok(route);
				reply["daily_ticket"] = Copy(ticket);
				return reply;
			},
		});
	}
}
