// Stand-in for the game's server: the friend routes (list, requests, search, helpers, visit, showdown, hearts).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		public const string FriendNoSuchUser = "E_20205";      // the userkey or nickname names no account
		public const string FriendAlreadyRelated = "E_20206";  // a request to oneself or to someone already listed
		public const string FriendNoRelation = "E_20207";      // the account holds no such request or friend

		// A friend's relation_state as FriendData carries it: 0 a request sent, 1 friends, 2 a request received.
		const int RelationSent = 0, RelationFriends = 1, RelationReceived = 2;

		static readonly int friendRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/friend/recommand"] = (route, account, body) =>
			{
				JsonArray users = new JsonArray();
				foreach (JsonObject other in Accounts.All())
					if (other != account && FriendRelation(account, Accounts.UserKey(other)) == null) users.Add(FriendPerson(other));
				JsonObject r = Ok(route); r["recommand_friend"] = users; return r;
			},
			["/friend/list"] = (route, account, body) =>
			{
				JsonArray infos = new JsonArray();
				foreach (JsonNode relation in FriendRelations(account))
				{
					JsonObject info = FriendPerson(Accounts.FindByUserKey((string)relation["userkey"]));
					foreach (KeyValuePair<string, JsonNode> field in relation.AsObject()) info[field.Key] = Copy(field.Value);
					infos.Add(info);
				}
				JsonObject r = Ok(route); r["user_friend_infos"] = infos; return r;
			},
			["/friend/request"] = (route, account, body) =>
			{
				JsonObject other = Accounts.FindByUserKey((string)body["userkey"]);
				if (other == null) return Fail(route, FriendNoSuchUser, "no account with this userkey");
				if (other == account || FriendRelation(account, Accounts.UserKey(other)) != null)
					return Fail(route, FriendAlreadyRelated, "already requested or friends");
				FriendRelate(account, other, RelationSent);
				FriendRelate(other, account, RelationReceived);
				return Ok(route);
			},
			["/friend/request/cancel"] = (route, account, body) => FriendUnrelate(route, account, body, RelationSent),
			["/friend/reject"] = (route, account, body) => FriendUnrelate(route, account, body, RelationReceived),
			["/friend/cancel"] = (route, account, body) => FriendUnrelate(route, account, body, RelationFriends),
			["/friend/accept"] = (route, account, body) =>
			{
				string userkey = (string)body["userkey"];
				JsonNode mine = FriendRelation(account, userkey);
				if (mine == null || (int)mine["relation_state"] != RelationReceived) return Fail(route, FriendNoRelation, "no request from this user");
				mine["relation_state"] = RelationFriends;
				FriendRelation(Accounts.FindByUserKey(userkey), Accounts.UserKey(account))["relation_state"] = RelationFriends;
				return Ok(route);
			},
			["/friend/find"] = (route, account, body) =>
			{
				JsonArray users = new JsonArray();
				foreach (JsonObject other in Accounts.All())
					if (other != account && (string)other["account_info"]["nickname"] == (string)body["nickname"]) users.Add(FriendPerson(other));
				if (users.Count == 0) return Fail(route, FriendNoSuchUser, "no account with this nickname");
				JsonObject r = Ok(route); r["find_users"] = users; return r;
			},
			["/friend/takes"] = (route, account, body) =>
			{
				JsonArray friends = new JsonArray();
				foreach (JsonNode relation in FriendRelations(account))
					if ((int)relation["relation_state"] == RelationFriends) friends.Add(FriendPerson(Accounts.FindByUserKey((string)relation["userkey"])));
				JsonObject r = Ok(route); r["take_friends"] = friends; return r;
			},
			["/main/visit"] = (route, account, body) =>
			{
				JsonObject other = Accounts.FindByUserKey((string)body["userkey"]);
				if (other == null) return Fail(route, FriendNoSuchUser, "no account with this userkey");
				JsonObject r = Ok(route);
				r["visit_account_info"] = new JsonObject { ["userkey"] = Accounts.UserKey(other), ["nickname"] = Copy(other["account_info"]["nickname"]), ["account_exp"] = Copy(other["user_main_info"]["account_exp"]) };
				r["user_items"] = Copy(other["user_items"]);
				r["user_builds"] = Copy(other["user_builds"]);
				r["user_pcs"] = Copy(other["user_pcs"]);
				return r;
			},
			["/main/showdown"] = (route, account, body) =>
			{
				JsonObject other = Accounts.FindByUserKey((string)body["userkey"]);
				if (other == null) return Fail(route, FriendNoSuchUser, "no account with this userkey");
				JsonNode relation = FriendRelation(account, Accounts.UserKey(other));
				if (relation == null || Num(relation["relation_state"]) != RelationFriends) return Fail(route, FriendNoRelation, "not a friend");
				account["showdown_target"] = Accounts.UserKey(other);
				JsonObject r = Ok(route);
				r["target_items"] = Copy(other["user_items"]);
				r["target_builds"] = Copy(other["user_builds"]);
				r["target_pcs"] = Copy(other["user_pcs"]);
				return r;
			},
			["/main/showdown/start"] = (route, account, body) =>
			{
				if (account["showdown_target"] == null) return Fail(route, FriendNoRelation, "no showdown opponent chosen");
				JsonObject r = Ok(route); r["user_main_info"] = Copy(account["user_main_info"]); return r;
			},
			["/main/showdown/result"] = (route, account, body) =>
			{
				JsonObject other = Accounts.FindByUserKey((string)account["showdown_target"]);
				if (other == null) return Fail(route, FriendNoRelation, "no showdown opponent chosen");
				if (account["showdowns"] == null) account["showdowns"] = new JsonArray();
				account["showdowns"].AsArray().Add(new JsonObject
				{
					["userkey"] = Accounts.UserKey(other),
					["nickname"] = Copy(other["account_info"]["nickname"]),
					["is_win"] = Copy(body["win"]),
					["reg_dt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
				});
				account.Remove("showdown_target");
				return Ok(route);
			},
			["/main/showdown/history"] = (route, account, body) =>
			{
				JsonObject r = Ok(route); r["showdown_arr"] = Copy(account["showdowns"]) ?? new JsonArray(); return r;
			},
			// Each friend gets a heart mail (the Mail_Data row of the heart, reward type 6), which adds to its hearts when taken.
			["/mail/heart/send/all"] = (route, account, body) =>
			{
				foreach (JsonNode relation in FriendRelations(account))
				{
					if ((int)relation["relation_state"] != RelationFriends) continue;
					relation["last_heart_send_dt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
					SendMail(Accounts.FindByUserKey((string)relation["userkey"]), TableRow("Mail_Data", "rewardType_b", 6)["index_us"]);
				}
				return Ok(route);
			},
		});

		// The account's friend relations, kept under "friends": { userkey, relation_state, relation_reg_dt, ... }.
		static JsonArray FriendRelations(JsonObject account)
		{
			if (account["friends"] == null) account["friends"] = new JsonArray();
			return account["friends"].AsArray();
		}

		static JsonNode FriendRelation(JsonObject account, string userkey)
		{
			foreach (JsonNode relation in FriendRelations(account))
				if ((string)relation["userkey"] == userkey) return relation;
			return null;
		}

		static void FriendRelate(JsonObject account, JsonObject other, int state)
		{
			FriendRelations(account).Add(new JsonObject
			{
				["userkey"] = Accounts.UserKey(other),
				["relation_state"] = state,
				["relation_reg_dt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
			});
		}

		// Drops the relation the account holds in the given state, on both sides.
		static JsonObject FriendUnrelate(string route, JsonObject account, JsonObject body, int state)
		{
			string userkey = (string)body["userkey"];
			JsonNode mine = FriendRelation(account, userkey);
			if (mine == null || (int)mine["relation_state"] != state) return Fail(route, FriendNoRelation, "no such request or friend");
			FriendRelations(account).Remove(mine);
			JsonObject other = Accounts.FindByUserKey(userkey);
			if (other != null) FriendRelations(other).Remove(FriendRelation(other, Accounts.UserKey(account)));
			return Ok(route);
		}

		// The fields a friend, recommended or found user carries (RecommandFriendData, FriendTakeData).
		static JsonObject FriendPerson(JsonObject account)
		{
			return new JsonObject
			{
				["userkey"] = Accounts.UserKey(account),
				["nickname"] = Copy(account["account_info"]["nickname"]),
				["account_exp"] = Copy(account["user_main_info"]["account_exp"]),
				["rep_pc_id"] = RepUnit(account),
				["guild_gsn"] = Copy(account["user_main_info"]["join_guild_gsn"]),
			};
		}
	}
}
