// Stand-in for the game's server: the PvP challenge routes (defence deck, ranking, match, attack, result), opponents taken from its accounts.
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

		static readonly int pvpRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/pvp/open"] = (route, account, body) => PvpSetDeck(route, account, body),
			["/pvp/deck"] = (route, account, body) => PvpSetDeck(route, account, body),
			["/pvp/info"] = (route, account, body) =>
			{
				List<JsonObject> ranked = PvpRanked();
				JsonObject r = Ok(route);
				r["total"] = ranked.Count;
				r["my_rank"] = ranked.IndexOf(account) + 1;
				r["my_score"] = account["user_pvp"] == null ? 0 : N(account["user_pvp"]["pvp_point"]);
				r["ranks"] = new JsonArray(ranked.Select((a, i) => (JsonNode)new JsonObject
				{
					["rank"] = i + 1, ["nickname"] = Copy(a["account_info"]["nickname"]), ["score"] = N(a["user_pvp"]["pvp_point"]), ["rep_pc_id"] = RepUnit(a),
				}).ToArray());
				r["historys"] = Copy(account["pvp_historys"]) ?? new JsonArray();
				return r;
			},
			["/pvp/match"] = (route, account, body) =>
			{
				if (account["user_pvp"] == null) return Fail(route, PvpNoDeck, "no defence deck set");
				// The named user (a revenge), else the first other account with units.
				JsonObject target = body["userkey"] != null ? Accounts.FindByUserKey((string)body["userkey"])
					: Accounts.All().FirstOrDefault(a => a != account && a["user_pcs"] is JsonArray pcs && pcs.Count > 0);
				if (target == null) return Fail(route, PvpNoTarget, "no opponent");
				account["pvp_target"] = Accounts.UserKey(target);

				JsonObject deck = PvpDeck(target);
				List<long> gsns = Enumerable.Range(1, 5).Select(i => N(deck["pvp_pc_gsn_" + i])).Where(g => g != 0).ToList();
				List<JsonObject> ranked = PvpRanked();
				JsonObject r = Ok(route);
				r["user_pvp"] = Copy(account["user_pvp"]);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["target_pcs"] = new JsonArray(target["user_pcs"].AsArray().Where(pc => gsns.Contains(N(pc["pc_gsn"]))).Select(pc => Copy(pc)).ToArray());
				r["target_items"] = Copy(target["user_items"]);
				r["target_builds"] = Copy(target["user_builds"]);
				r["target_pvp"] = deck;
				r["target_nickname"] = Copy(target["account_info"]["nickname"]);
				r["target_rank"] = ranked.IndexOf(target) + 1;
				r["target_rep_pc"] = RepUnit(target);
				r["target_account_exp"] = Copy(target["user_main_info"]["account_exp"]);
				return r;
			},
			["/pvp/attack"] = (route, account, body) =>
			{
				if (account["pvp_target"] == null) return Fail(route, PvpNoTarget, "no opponent matched");
				// An attack takes one of the player's swords.
				if (!Pay(account, "pvp_sword", 1)) return Fail(route, NotEnough, "no pvp sword left");
				account["pvp_attack_deck"] = Copy(body["pc_gsn_arr"]);
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				return r;
			},
			["/pvp/result"] = (route, account, body) =>
			{
				JsonObject target = account["pvp_target"] == null ? null : Accounts.FindByUserKey((string)account["pvp_target"]);
				if (target == null) return Fail(route, PvpNoTarget, "no opponent matched");
				account.Remove("pvp_target");
				bool win = body["win"] != null && (bool)body["win"];

				// The score moves by the config's point, the streak counts wins in a row.
				JsonObject deck = account["user_pvp"].AsObject();
				long point = (long)ConfigValue("Pvp_LowRank_Point");
				deck["pvp_point"] = Math.Max(0, N(deck["pvp_point"]) + (win ? point : -point));
				deck["winning_streak_cnt"] = win ? N(deck["winning_streak_cnt"]) + 1 : 0;
				PvpHistory(account, target, win);
				PvpHistory(target, account, !win);

				JsonObject r = Ok(route);
				r["user_pvp"] = Copy(deck);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["target_user_key"] = Accounts.UserKey(target);
				return r;
			},
			["/pvp/info/latest"] = (route, account, body) => Ok(route),
		});

		static JsonObject PvpSetDeck(string route, JsonObject account, JsonObject body)
		{
			JsonObject deck = account["user_pvp"] as JsonObject ?? new JsonObject { ["pvp_point"] = 1000, ["winning_streak_cnt"] = 0 };
			JsonArray gsns = body["pc_gsn_arr"] as JsonArray ?? new JsonArray();
			for (int i = 1; i <= 5; i++)
				deck["pvp_pc_gsn_" + i] = i <= gsns.Count ? N(gsns[i - 1]) : 0;
			account["user_pvp"] = deck;
			JsonObject r = Ok(route);
			r["user_pvp"] = Copy(deck);
			return r;
		}

		// An account's defence deck: the one it set, else its first five units.
		static JsonObject PvpDeck(JsonObject account)
		{
			if (account["user_pvp"] != null) return Copy(account["user_pvp"]).AsObject();
			JsonObject deck = new JsonObject { ["pvp_point"] = 1000, ["winning_streak_cnt"] = 0 };
			JsonArray pcs = account["user_pcs"].AsArray();
			for (int i = 1; i <= 5; i++)
				deck["pvp_pc_gsn_" + i] = i <= pcs.Count ? N(pcs[i - 1]["pc_gsn"]) : 0;
			return deck;
		}

		// The accounts with a defence deck, highest score first.
		static List<JsonObject> PvpRanked()
		{
			return Accounts.All().Where(a => a["user_pvp"] != null).OrderByDescending(a => N(a["user_pvp"]["pvp_point"])).ToList();
		}

		static void PvpHistory(JsonObject account, JsonObject other, bool win)
		{
			if (account["pvp_historys"] == null) account["pvp_historys"] = new JsonArray();
			account["pvp_historys"].AsArray().Add(new JsonObject
			{
				["userkey"] = Accounts.UserKey(other), ["nickname"] = Copy(other["account_info"]["nickname"]), ["is_win"] = win, ["reg_dt"] = Now(),
			});
		}
	}
}
