// Stand-in for the game's server: the PvP challenge and arena routes (defence deck, ranking, match, attack, result), opponents taken from its accounts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		public const string PvpNoTarget = "E_40001";   // an attack or result with no opponent matched
		public const string PvpNoDeck = "E_40002";     // a match before the defence deck is set

		static readonly int pvpRoutes = Serve(PvpRoutes("pvp")), arenaRoutes = Serve(PvpRoutes("arena"));

		// The routes of one kind ("pvp": the challenge, "arena": the team arena); the account keeps user_<kind>, the deck
		// of <kind>_pc_gsn_1..5, <kind>_point and winning_streak_cnt, as the reply models read them.
		static Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>> PvpRoutes(string kind)
		{
			string user = "user_" + kind, point = kind + "_point";
			return new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
			{
				["/" + kind + "/open"] = (route, account, body) => PvpSetDeck(kind, route, account, body),
				["/" + kind + "/deck"] = (route, account, body) => PvpSetDeck(kind, route, account, body),
				["/" + kind + "/info"] = (route, account, body) =>
				{
					List<JsonObject> ranked = PvpRanked(kind);
					JsonObject r = Ok(route);
					r["total"] = ranked.Count;
					r["my_rank"] = ranked.IndexOf(account) + 1;
					r["my_score"] = account[user] == null ? 0 : Num(account[user][point]);
					r["ranks"] = new JsonArray(ranked.Select((a, i) => (JsonNode)new JsonObject
					{
						["rank"] = i + 1, ["nickname"] = Copy(a["account_info"]["nickname"]), ["score"] = Num(a[user][point]), ["rep_pc_id"] = RepUnit(a),
					}).ToArray());
					r["historys"] = Copy(account[kind + "_historys"]) ?? new JsonArray();
					return r;
				},
				["/" + kind + "/match"] = (route, account, body) =>
				{
					if (account[user] == null) return Fail(route, PvpNoDeck, "no defence deck set");
					// The named user (a revenge), else one of the other accounts with units.
					JsonObject target = body["userkey"] != null ? Accounts.FindByUserKey((string)body["userkey"])
						: Opponents(account, kind, a => a["user_pcs"] is JsonArray pcs && pcs.Count > 0).FirstOrDefault();
					if (target == null) return Fail(route, PvpNoTarget, "no opponent");
					account[kind + "_target"] = Accounts.UserKey(target);
					account[kind + "_revenge"] = body["revenge"] != null && (bool)body["revenge"];

					JsonObject deck = PvpDeck(kind, target);
					List<long> gsns = Enumerable.Range(1, 5).Select(i => Num(deck[kind + "_pc_gsn_" + i])).Where(g => g != 0).ToList();
					List<JsonObject> ranked = PvpRanked(kind);
					JsonObject r = Ok(route);
					r[user] = Copy(account[user]);
					r["user_main_info"] = Copy(account["user_main_info"]);
					r["target_pcs"] = new JsonArray(target["user_pcs"].AsArray().Where(pc => gsns.Contains(Num(pc["pc_gsn"]))).Select(pc => Copy(pc)).ToArray());
					r["target_items"] = Copy(target["user_items"]);
					r["target_builds"] = Copy(target["user_builds"]);
					r["target_" + kind] = deck;
					r["target_nickname"] = Copy(target["account_info"]["nickname"]);
					r["target_rank"] = ranked.IndexOf(target) + 1;
					r["target_rep_pc"] = RepUnit(target);
					r["target_account_exp"] = Copy(target["user_main_info"]["account_exp"]);
					return r;
				},
				["/" + kind + "/attack"] = (route, account, body) =>
				{
					if (account[kind + "_target"] == null) return Fail(route, PvpNoTarget, "no opponent matched");
					// A challenge takes one of the player's swords.
					if (kind == "pvp" && !Pay(account, "pvp_sword", 1)) return Fail(route, NotEnough, "no pvp sword left");
					account[kind + "_attack_deck"] = Copy(body["pc_gsn_arr"]);
					JsonObject r = Ok(route);
					r["user_main_info"] = Copy(account["user_main_info"]);
					return r;
				},
				["/" + kind + "/result"] = (route, account, body) =>
				{
					JsonObject target = account[kind + "_target"] == null ? null : Accounts.FindByUserKey((string)account[kind + "_target"]);
					if (target == null) return Fail(route, PvpNoTarget, "no opponent matched");
					account.Remove(kind + "_target");
					bool win = body["win"] != null && (bool)body["win"];

					// The score moves by the config's point as the result screen counts it (the LowRank point for the better
					// ranked side's win or the other's loss, else the HighRank one; a revenge moves none), the defender's the
					// other way; the streak counts wins in a row.
					List<JsonObject> ranked = PvpRanked(kind);
					string config = kind == "pvp" ? "Pvp_" : "PvpArena_";
					long change = (bool)account[kind + "_revenge"] ? 0 : (long)ConfigValue(config + ((ranked.IndexOf(account) < ranked.IndexOf(target)) == win ? "LowRank_Point" : "HighRank_Point"));
					JsonObject deck = account[user].AsObject(), targetDeck = (target[user] ??= PvpDeck(kind, target)).AsObject();
					deck[point] = Math.Max(0, Num(deck[point]) + (win ? change : -change));
					targetDeck[point] = Math.Max(0, Num(targetDeck[point]) + (win ? -change : change));
					deck["winning_streak_cnt"] = win ? Num(deck["winning_streak_cnt"]) + 1 : 0;
					// The honor the result screen shows: the PvPHonor_Point row of the streak for a win, the defeat point for a loss.
					account["user_main_info"]["honor_point"] = Num(account["user_main_info"]["honor_point"]) + (win
						? Num(Table("PvPHonor_Point").Where(h => Num(h["winningStreak_ui"]) <= Num(deck["winning_streak_cnt"])).OrderBy(h => Num(h["winningStreak_ui"])).Last()["point_ui"])
						: (long)ConfigValue(config + "Defeat_Point"));
					PvpHistory(kind, account, target, win);
					PvpHistory(kind, target, account, !win);

					JsonObject r = Ok(route);
					r[user] = Copy(deck);
					r["user_main_info"] = Copy(account["user_main_info"]);
					r["target_user_key"] = Accounts.UserKey(target);
					return r;
				},
				["/" + kind + "/info/latest"] = (route, account, body) => Ok(route),
			};
		}

		static JsonObject PvpSetDeck(string kind, string route, JsonObject account, JsonObject body)
		{
			JsonObject deck = account["user_" + kind] as JsonObject ?? new JsonObject { [kind + "_point"] = 1000, ["winning_streak_cnt"] = 0 };
			JsonArray gsns = body["pc_gsn_arr"] as JsonArray ?? new JsonArray();
			for (int i = 1; i <= 5; i++)
				deck[kind + "_pc_gsn_" + i] = i <= gsns.Count ? Num(gsns[i - 1]) : 0;
			account["user_" + kind] = deck;
			PlaceDeck(account, gsns, kind == "pvp" ? 8 : kind == "arena" ? 64 : 128);
			JsonObject r = Ok(route);
			r["user_" + kind] = Copy(deck);
			return r;
		}

		// A defence deck's units carry its place bit of pc_position (8 pvp, 32 guild, 64 arena, 128 honor), the others lose it.
		static void PlaceDeck(JsonObject account, JsonArray gsns, long bit)
		{
			foreach (JsonNode pc in account["user_pcs"].AsArray())
				pc["pc_position"] = gsns.Any(g => Num(g) == Num(pc["pc_gsn"])) ? Num(pc["pc_position"]) | bit : Num(pc["pc_position"]) & ~bit;
		}

		// An account's defence deck: the one it set, else its first five units.
		static JsonObject PvpDeck(string kind, JsonObject account)
		{
			if (account["user_" + kind] != null) return Copy(account["user_" + kind]).AsObject();
			JsonObject deck = new JsonObject { [kind + "_point"] = 1000, ["winning_streak_cnt"] = 0 };
			JsonArray pcs = account["user_pcs"].AsArray();
			for (int i = 1; i <= 5; i++)
				deck[kind + "_pc_gsn_" + i] = i <= pcs.Count ? Num(pcs[i - 1]["pc_gsn"]) : 0;
			return deck;
		}

		// The other accounts a match may meet (can): those that set the kind's defence deck first, each part drawn in a random order.
		static List<JsonObject> Opponents(JsonObject account, string kind, Func<JsonObject, bool> can)
		{
			return Accounts.All().Where(a => a != account && can(a)).OrderBy(a => a["user_" + kind] == null).ThenBy(a => Random.Shared.Next()).ToList();
		}

		// The accounts with a defence deck, highest score first.
		static List<JsonObject> PvpRanked(string kind)
		{
			return Accounts.All().Where(a => a["user_" + kind] != null).OrderByDescending(a => Num(a["user_" + kind][kind + "_point"])).ToList();
		}

		static void PvpHistory(string kind, JsonObject account, JsonObject other, bool win)
		{
			if (account[kind + "_historys"] == null) account[kind + "_historys"] = new JsonArray();
			account[kind + "_historys"].AsArray().Add(new JsonObject
			{
				["userkey"] = Accounts.UserKey(other), ["nickname"] = Copy(other["account_info"]["nickname"]), ["is_win"] = win, ["reg_dt"] = Now(),
			});
		}
	}
}
