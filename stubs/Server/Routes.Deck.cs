// Stand-in for the game's server: the attack deck route every mode's start saves its deck with.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		static readonly int deckRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			// Kept in attack_decks (the /main reply's decks), one a contents_type.
			["/user/attack/deck"] = (route, account, body) =>
			{
				JsonArray decks = account["attack_decks"] as JsonArray;
				if (decks == null) account["attack_decks"] = decks = new JsonArray();
				for (int i = decks.Count - 1; i >= 0; i--)
					if ((int)decks[i]["contents_type"] == (int)body["contents_type"]) decks.RemoveAt(i);
				decks.Add(new JsonObject { ["contents_type"] = (int)body["contents_type"], ["pc_gsn_arr"] = Copy(body["pc_gsn_arr"]) });
				return Ok(route);
			},
		});
	}
}
