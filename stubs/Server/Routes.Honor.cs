// Stand-in for the game's server: the honor battle routes (defence deck, ranking, match, attack, result), opponents taken from its accounts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		// The account keeps user_honor (honor_pc_gsn_1..5, honor_point) as the pvp routes keep theirs.
		static readonly int honorRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/honor/battle/open"] = (route, account, body) => HonorDeckReply(PvpSetDeck("honor", route, account, body)),
			["/honor/battle/deck"] = (route, account, body) => HonorDeckReply(PvpSetDeck("honor", route, account, body)),
			["/honor/battle/info"] = (route, account, body) =>
			{
				JsonObject r = HonorRanking(route, account, body);
				r["historys"] = Copy(account["honor_historys"]) ?? new JsonArray();
				// An account with no deck yet gets an empty one.
				r["user_honor_battle"] = Copy(account["user_honor"]) ?? new JsonObject();
				return r;
			},
			["/honor/battle/match"] = (route, account, body) =>
			{
				if (account["user_honor"] == null) return Fail(route, PvpNoDeck, "no defence deck set");
				List<JsonObject> ranked = PvpRanked("honor");
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["my_rank"] = ranked.IndexOf(account) + 1;
				// The other accounts with units, each with its defence deck's units in the deck's slot order.
				r["target_honor_infos"] = new JsonArray(Opponents(account, "honor", a => a["user_pcs"] is JsonArray pcs && pcs.Count > 0).Select(a =>
				{
					JsonObject deck = PvpDeck("honor", a);
					List<long> gsns = Enumerable.Range(1, 5).Select(i => Num(deck["honor_pc_gsn_" + i])).Where(g => g != 0).ToList();
					return (JsonNode)new JsonObject
					{
						["userkey"] = Accounts.UserKey(a), ["nickname"] = Copy(a["account_info"]["nickname"]), ["rank"] = ranked.IndexOf(a) + 1,
						["target_pcs"] = new JsonArray(gsns.Select(g => a["user_pcs"].AsArray().FirstOrDefault(pc => Num(pc["pc_gsn"]) == g)).Where(pc => pc != null).Select(pc => Copy(pc)).ToArray()),
					};
				}).ToArray());
				return r;
			},
			["/honor/battle/attack"] = (route, account, body) =>
			{
				JsonObject target = body["userkey"] == null ? null : Accounts.FindByUserKey((string)body["userkey"]);
				if (target == null) return Fail(route, PvpNoTarget, "no opponent");
				account["honor_target"] = Accounts.UserKey(target);
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["target_items"] = Copy(target["user_items"]);
				r["target_builds"] = Copy(target["user_builds"]);
				r["user_rank"] = Copy(body["user_rank"]);
				r["target_rank"] = Copy(body["target_rank"]);
				return r;
			},
			["/honor/battle/result"] = (route, account, body) =>
			{
				JsonObject target = account["honor_target"] == null ? null : Accounts.FindByUserKey((string)account["honor_target"]);
				if (target == null) return Fail(route, PvpNoTarget, "no opponent matched");
				account.Remove("honor_target");
				bool win = body["win"] != null && (bool)body["win"];
				// A win takes the opponent's rank when it is better (the ranks the request names): the two decks swap honor points.
				long myRank = Num(body["user_rank"]), targetRank = Num(body["target_rank"]);
				if (win && targetRank != 0 && (myRank == 0 || targetRank < myRank))
				{
					(myRank, targetRank) = (targetRank, myRank);
					target["user_honor"] ??= PvpDeck("honor", target);
					(account["user_honor"]["honor_point"], target["user_honor"]["honor_point"]) = (Num(target["user_honor"]["honor_point"]), Num(account["user_honor"]["honor_point"]));
				}
				PvpHistory("honor", account, target, win);
				PvpHistory("honor", target, account, !win);
				JsonObject r = Ok(route);
				r["my_rank"] = myRank;
				r["target_rank"] = targetRank;
				return r;
			},
			// The account's honor store slots; a bought one has product_buy_type 1.
			["/honor/battle/store"] = (route, account, body) =>
			{
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["user_honor_stores"] = Copy(account["user_honor_stores"]) ?? new JsonArray();
				return r;
			},
			// The slot's product_cost in pearls; the product is the Gacha_HonorStore row of gacha_honor_id (a unit).
			["/honor/battle/store/buy"] = (route, account, body) =>
			{
				JsonNode slot = (account["user_honor_stores"] as JsonArray ?? new JsonArray()).FirstOrDefault(s =>
					Num(s["slot_number"]) == Num(body["slot_number"]) && Num(s["gacha_honor_id"]) == Num(body["gacha_honor_id"]));
				JsonNode product = slot == null ? null : Row("Gacha_HonorStore", r => Num(r["id_ui"]) == Num(slot["gacha_honor_id"]));
				if (product == null || Num(slot["product_buy_type"]) == 1 || Num(product["rewardType_b"]) != 1)
					return Fail(route, NoProduct, "no such product for sale");
				if (!Pay(account, "pearl", Num(slot["product_cost"])))
					return Fail(route, NotEnough, "too few pearls for the product");
				slot["product_buy_type"] = 1;
				JsonObject r = Ok(route);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["user_pc"] = AddUnit(account, (uint)Num(product["itemLink_ui"]));
				return r;
			},
			["/honor/battle/info/latest"] = HonorRanking,
			["/rank/honor"] = HonorRanking,
		});

		// The latest ranking and the honor ranking: the accounts with an honor deck, highest honor point first.
		static JsonObject HonorRanking(string route, JsonObject account, JsonObject body)
		{
			List<JsonObject> ranked = PvpRanked("honor");
			JsonObject r = Ok(route);
			r["my_rank"] = ranked.IndexOf(account) + 1;
			r["ranks"] = HonorRanks(ranked);
			return r;
		}

		// The deck reply names the deck user_honor_battle.
		static JsonObject HonorDeckReply(JsonObject r)
		{
			r["user_honor_battle"] = r["user_honor"]?.DeepClone();
			r.Remove("user_honor");
			return r;
		}

		static JsonArray HonorRanks(List<JsonObject> ranked)
		{
			return new JsonArray(ranked.Select((a, i) => (JsonNode)new JsonObject
			{
				["rank"] = i + 1, ["nickname"] = Copy(a["account_info"]["nickname"]), ["score"] = Num(a["user_honor"]["honor_point"]), ["rep_pc_id"] = RepUnit(a),
			}).ToArray());
		}
	}
}
