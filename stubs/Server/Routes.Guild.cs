// Stand-in for the game's server: the guild routes, with the guilds kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		public const string NoGuild = "E_30001";      // the account is in no guild, or the named guild / member / post is not there
		public const string GuildNameBad = "E_30002"; // /guild/make with an empty or taken name
		public const string InGuild = "E_30003";      // the account is in a guild or has asked to join one
		public const string JoinClosed = "E_30004";   // /guild/join to a guild that takes no requests (join_type 2)

		// Each guild: the GuildData fields plus "members" ({userkey, guild_position, contribution_point,
		// donation_amount, guild_join_dt}), "standby" (userkeys), "board" (posts) and "buffs".
		static readonly List<JsonObject> guilds = new List<JsonObject>();
		static readonly string[] guildKeeping = { "members", "standby", "board", "buffs" };
		static uint lastGuildGsn, lastPostGsn;

		static readonly int guildRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/guild/info"] = (route, account, body) => GuildInfo(Ok(route), account),
			["/guild/make"] = (route, account, body) =>
			{
				string name = ((string)body["guildname"] ?? string.Empty).Trim();
				if (name.Length == 0 || guilds.Any(g => (string)g["guild_name"] == name))
					return Fail(route, GuildNameBad, "the guild name is empty or taken");
				if (GuildGsn(account) != 0)
					return Fail(route, InGuild, "the account is in a guild");
				long cost = (long)ConfigValue("Guild_Make_Gold");
				if (Num(account["user_main_info"]["gold"]) < cost)
					return Fail(route, NotEnough, "not enough gold");
				account["user_main_info"]["gold"] = Num(account["user_main_info"]["gold"]) - cost;
				JsonObject guild = new JsonObject
				{
					["guild_gsn"] = ++lastGuildGsn, ["guild_name"] = name,
					["guild_notice"] = Copy(body["guild_notice"]), ["guild_introduce"] = Copy(body["guild_introduce"]),
					["guild_exp"] = 0, ["guild_gold"] = 0, ["guild_member_cnt"] = 0,
					["join_type"] = Copy(body["join_type"]), ["join_accept_level"] = Copy(body["join_accept_level"]),
					["members"] = new JsonArray(), ["standby"] = new JsonArray(), ["board"] = new JsonArray(), ["buffs"] = new JsonArray(),
				};
				guilds.Add(guild);
				AddMember(guild, account, 1);
				return GuildInfo(Ok(route), account);
			},
			["/guild/list/lately"] = (route, account, body) =>
			{
				// The page after the guild the request names (0: the first), newest first.
				long after = Num(body["guild_gsn"]);
				JsonObject r = Ok(route);
				r["guilds"] = new JsonArray(guilds.Where(g => after == 0 || Num(g["guild_gsn"]) < after)
					.OrderByDescending(g => Num(g["guild_gsn"])).Take(20).Select(g => (JsonNode)GuildData(g)).ToArray());
				return r;
			},
			["/guild/search"] = (route, account, body) =>
			{
				long gsn = Num(body["guild_gsn"]);
				string name = (string)body["guild_name"];
				JsonObject found = guilds.Find(g => gsn != 0 ? Num(g["guild_gsn"]) == gsn : (string)g["guild_name"] == name);
				JsonObject r = Ok(route);
				if (found != null) r["guild"] = GuildData(found);
				return r;
			},
			["/guild/join"] = (route, account, body) =>
			{
				JsonObject guild = guilds.Find(g => Num(g["guild_gsn"]) == Num(body["guild_gsn"]));
				if (guild == null) return Fail(route, NoGuild, "no such guild");
				if (GuildGsn(account) != 0) return Fail(route, InGuild, "the account is in a guild or has asked to join one");
				if (Num(guild["join_type"]) == 2) return Fail(route, JoinClosed, "the guild takes no requests");
				if (Num(guild["join_type"]) == 0)
					AddMember(guild, account, 3);
				else
				{
					guild["standby"].AsArray().Add(Accounts.UserKey(account));
					account["user_main_info"]["join_guild_gsn"] = Copy(guild["guild_gsn"]);
				}
				return GuildChat(GuildReply(Ok(route), guild), account);
			},
			["/guild/cancel"] = (route, account, body) =>
			{
				JsonObject guild = FindGuild(GuildGsn(account));
				JsonNode request = guild == null ? null : guild["standby"].AsArray().FirstOrDefault(k => (string)k == Accounts.UserKey(account));
				if (request == null) return Fail(route, NoGuild, "no join request");
				guild["standby"].AsArray().Remove(request);
				account["user_main_info"]["join_guild_gsn"] = 0;
				return Ok(route);
			},
			["/guild/join/list"] = (route, account, body) =>
			{
				JsonObject guild = MyGuild(account);
				if (guild == null) return Fail(route, NoGuild, "the account is in no guild");
				JsonObject r = Ok(route);
				r["members"] = new JsonArray(guild["standby"].AsArray().Select(k => Accounts.FindByUserKey((string)k)).Where(a => a != null)
					.Select(a => (JsonNode)new JsonObject
					{
						["userkey"] = Accounts.UserKey(a), ["nickname"] = Copy(a["account_info"]["nickname"]), ["rep_pc_id"] = RepUnit(a),
						["exp"] = Copy(a["user_main_info"]["account_exp"]), ["last_conn_dt"] = Now(),
					}).ToArray());
				return r;
			},
			["/guild/approve"] = (route, account, body) => Standby(route, account, body, true),
			["/guild/reject"] = (route, account, body) => Standby(route, account, body, false),
			["/guild/members"] = (route, account, body) =>
			{
				JsonObject guild = MyGuild(account);
				if (guild == null) return Fail(route, NoGuild, "the account is in no guild");
				return Members(Ok(route), guild, account);
			},
			["/guild/etc/members"] = (route, account, body) =>
			{
				JsonObject guild = FindGuild(Num(body["guild_gsn"]));
				if (guild == null) return Fail(route, NoGuild, "no such guild");
				JsonObject r = Members(Ok(route), guild, account);
				r["guild_name"] = Copy(guild["guild_name"]);
				return r;
			},
			["/guild/leave"] = (route, account, body) =>
			{
				JsonObject guild = MyGuild(account);
				if (guild == null) return Fail(route, NoGuild, "the account is in no guild");
				RemoveMember(guild, Accounts.UserKey(account));
				return Withdrawn(Ok(route), account);
			},
			["/guild/delete"] = (route, account, body) =>
			{
				JsonObject guild = MyGuild(account);
				if (guild == null) return Fail(route, NoGuild, "the account is in no guild");
				foreach (string key in guild["members"].AsArray().Select(m => (string)m["userkey"]).ToList())
					RemoveMember(guild, key);
				foreach (JsonNode key in guild["standby"].AsArray())
				{
					JsonObject waiting = Accounts.FindByUserKey((string)key);
					if (waiting != null) waiting["user_main_info"]["join_guild_gsn"] = 0;
				}
				guilds.Remove(guild);
				return Withdrawn(Ok(route), account);
			},
			["/guild/notice/change"] = (route, account, body) => SetGuildField(route, account, "guild_notice", body["guild_notice"]),
			["/guild/introduce/change"] = (route, account, body) => SetGuildField(route, account, "guild_introduce", body["guild_introduce"]),
			["/guild/jointype/change"] = (route, account, body) =>
			{
				JsonObject r = SetGuildField(route, account, "join_type", body["join_type"]);
				return (bool)r["success"] ? SetGuildField(route, account, "join_accept_level", body["join_accept_level"]) : r;
			},
			["/guild/donate"] = (route, account, body) =>
			{
				JsonObject guild = MyGuild(account);
				if (guild == null) return Fail(route, NoGuild, "the account is in no guild");
				long gold = Num(body["gold"]);
				if (Num(account["user_main_info"]["gold"]) < gold) return Fail(route, NotEnough, "not enough gold");
				account["user_main_info"]["gold"] = Num(account["user_main_info"]["gold"]) - gold;
				guild["guild_gold"] = Num(guild["guild_gold"]) + gold;
				JsonObject me = Member(guild, Accounts.UserKey(account));
				me["donation_amount"] = Num(me["donation_amount"]) + gold;
				me["contribution_point"] = Num(me["contribution_point"]) + (long)(gold * ConfigValue("Guild_DonationPoint_GuildGold") / 1000000);
				me["last_donation_dt"] = Now();
				JsonObject r = GuildReply(Ok(route), guild);
				r["user_main_info"] = Copy(account["user_main_info"]);
				return r;
			},
			["/guild/master/change"] = (route, account, body) => SetPositions(route, account, (string)body["userkey"], 1, 3),
			["/guild/master/assign"] = (route, account, body) =>
			{
				JsonObject guild = MyGuild(account);
				if (guild == null) return Fail(route, NoGuild, "the account is in no guild");
				JsonObject master = (JsonObject)guild["members"].AsArray().FirstOrDefault(m => Num(m["guild_position"]) == 1);
				if (master != null) master["guild_position"] = 3;
				Member(guild, Accounts.UserKey(account))["guild_position"] = 1;
				return Ok(route);
			},
			["/guild/position/change"] = (route, account, body) =>
			{
				// The one request names a member: a plain member becomes a sub-master, a sub-master a plain member.
				JsonObject guild = MyGuild(account);
				JsonObject target = guild == null ? null : Member(guild, (string)body["userkey"]);
				if (target == null) return Fail(route, NoGuild, "no such member");
				target["guild_position"] = Num(target["guild_position"]) == 3 ? 2 : 3;
				return Ok(route);
			},
			["/guild/ban"] = (route, account, body) =>
			{
				JsonObject guild = MyGuild(account);
				if (guild == null || Member(guild, (string)body["userkey"]) == null) return Fail(route, NoGuild, "no such member");
				RemoveMember(guild, (string)body["userkey"]);
				return GuildReply(Ok(route), guild);
			},
			["/guild/buff/buy"] = (route, account, body) =>
			{
				// The buff and its cost are the Store_Guild row the request names.
				JsonObject guild = MyGuild(account);
				if (guild == null) return Fail(route, NoGuild, "the account is in no guild");
				JsonNode row = Table("Store_Guild").FirstOrDefault(s => Num(s["storeId_ui"]) == Num(body["storeid"]));
				if (row == null) return Fail(route, NotServed, "no such store row");
				if (Num(guild["guild_gold"]) < Num(row["guildGold_ui"])) return Fail(route, NotEnough, "not enough guild gold");
				guild["guild_gold"] = Num(guild["guild_gold"]) - Num(row["guildGold_ui"]);
				JsonArray buffs = guild["buffs"].AsArray();
				JsonNode old = buffs.FirstOrDefault(b => Num(b["guild_buff_id"]) == Num(row["buffType_b"]));
				if (old != null) buffs.Remove(old);
				buffs.Add(new JsonObject { ["guild_buff_id"] = Num(row["buffType_b"]), ["guild_buff_expire_dt"] = Now() + Num(row["buffTime_ui"]) * 1000 });
				JsonObject r = GuildReply(Ok(route), guild);
				r["guild_buffs"] = Copy(buffs);
				return r;
			},
			["/guild/attend"] = (route, account, body) =>
			{
				JsonObject guild = MyGuild(account);
				if (guild == null) return Fail(route, NoGuild, "the account is in no guild");
				return GuildReply(Ok(route), guild);
			},
			["/guild/ranks"] = (route, account, body) =>
			{
				List<JsonObject> ranked = guilds.OrderByDescending(g => Num(g["guild_exp"])).ToList();
				JsonObject r = Ok(route);
				r["guilds"] = new JsonArray(ranked.Select(g => (JsonNode)GuildData(g)).ToArray());
				r["my_rank"] = ranked.IndexOf(MyGuild(account)) + 1;
				return r;
			},
			["/board/guild"] = (route, account, body) =>
			{
				// The 20 posts before the one the request names (none: the newest).
				JsonObject guild = MyGuild(account);
				if (guild == null) return Fail(route, NoGuild, "the account is in no guild");
				long before = body["board_guild_gsn"] == null ? long.MaxValue : Num(body["board_guild_gsn"]);
				JsonObject r = Ok(route);
				r["board_arr"] = new JsonArray(guild["board"].AsArray().Where(p => Num(p["board_guild_gsn"]) < before).Reverse().Take(20)
					.Select(p => (JsonNode)Post(p, account)).ToArray());
				return r;
			},
			["/board/guild/insert"] = (route, account, body) =>
			{
				JsonObject guild = MyGuild(account);
				if (guild == null) return Fail(route, NoGuild, "the account is in no guild");
				++lastPostGsn;
				JsonObject post = new JsonObject
				{
					["board_guild_gsn"] = lastPostGsn, ["board_pc_gsn"] = lastPostGsn, ["userkey"] = Accounts.UserKey(account),
					["nickname"] = Copy(account["account_info"]["nickname"]), ["title"] = Copy(body["title"]), ["comment"] = Copy(body["comment"]),
					["write_dt"] = Now(),
				};
				guild["board"].AsArray().Add(post);
				JsonObject r = Ok(route);
				r["board"] = Post(post, account);
				return r;
			},
			["/board/guild/del"] = (route, account, body) =>
			{
				// The client names the post by the number it holds as board_pc_gsn, the same as board_guild_gsn here.
				JsonObject guild = MyGuild(account);
				JsonNode post = guild == null ? null : guild["board"].AsArray().FirstOrDefault(p => Num(p["board_guild_gsn"]) == Num(body["board_guild_gsn"]));
				if (post == null) return Fail(route, NoGuild, "no such post");
				guild["board"].AsArray().Remove(post);
				return Ok(route);
			},
		});

		static long Now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		// The guild the account is in or has asked to join (0: none).
		static long GuildGsn(JsonObject account)
		{
			return Num(account["user_main_info"]["join_guild_gsn"]);
		}

		static JsonObject FindGuild(long gsn)
		{
			return guilds.Find(g => Num(g["guild_gsn"]) == gsn);
		}

		// The guild the account is a member of, else null.
		static JsonObject MyGuild(JsonObject account)
		{
			JsonObject guild = FindGuild(GuildGsn(account));
			return guild != null && Member(guild, Accounts.UserKey(account)) != null ? guild : null;
		}

		static JsonObject Member(JsonObject guild, string userKey)
		{
			return (JsonObject)guild["members"].AsArray().FirstOrDefault(m => (string)m["userkey"] == userKey);
		}

		static void AddMember(JsonObject guild, JsonObject account, int position)
		{
			guild["members"].AsArray().Add(new JsonObject
			{
				["userkey"] = Accounts.UserKey(account), ["guild_position"] = position, ["contribution_point"] = 0,
				["donation_amount"] = 0, ["guild_join_dt"] = Now(), ["last_donation_dt"] = 0,
			});
			guild["guild_member_cnt"] = guild["members"].AsArray().Count;
			account["user_main_info"]["join_guild_gsn"] = Copy(guild["guild_gsn"]);
		}

		static void RemoveMember(JsonObject guild, string userKey)
		{
			guild["members"].AsArray().Remove(Member(guild, userKey));
			guild["guild_member_cnt"] = guild["members"].AsArray().Count;
			JsonObject account = Accounts.FindByUserKey(userKey);
			if (account == null) return;
			account["user_main_info"]["join_guild_gsn"] = 0;
			account["user_main_basic"]["last_guild_withdraw_dt"] = Now();
		}

		// The GuildData fields of a guild.
		static JsonObject GuildData(JsonObject guild)
		{
			JsonObject data = new JsonObject();
			foreach (KeyValuePair<string, JsonNode> field in guild)
				if (!guildKeeping.Contains(field.Key)) data[field.Key] = Copy(field.Value);
			return data;
		}

		static JsonObject GuildReply(JsonObject reply, JsonObject guild)
		{
			reply["guild"] = GuildData(guild);
			return reply;
		}

		// GuildInfoModel's fields: the account, its guild (or join request, at position 0) and the guild's master.
		static JsonObject GuildInfo(JsonObject reply, JsonObject account)
		{
			reply["user_main_info"] = Copy(account["user_main_info"]);
			JsonObject guild = FindGuild(GuildGsn(account));
			JsonObject me = guild == null ? null : Member(guild, Accounts.UserKey(account));
			reply["user_guild"] = new JsonObject
			{
				["guild_gsn"] = guild == null ? 0 : Num(guild["guild_gsn"]), ["guild_position"] = me == null ? 0 : Num(me["guild_position"]),
				["contribution_point"] = me == null ? 0 : Num(me["contribution_point"]), ["donation_amount"] = me == null ? 0 : Num(me["donation_amount"]),
				["guild_join_dt"] = me == null ? 0 : Num(me["guild_join_dt"]),
			};
			if (guild == null) return reply;
			reply["guild"] = GuildData(guild);
			reply["guild_buffs"] = Copy(guild["buffs"]);
			JsonObject master = Accounts.FindByUserKey((string)guild["members"].AsArray().FirstOrDefault(m => Num(m["guild_position"]) == 1)?["userkey"]);
			reply["guild_master_nickname"] = master == null ? null : Copy(master["account_info"]["nickname"]);
			reply["guild_master_lastdt"] = Now();
			reply["guild_exp_rank"] = guilds.Count(g => Num(g["guild_exp"]) > Num(guild["guild_exp"])) + 1;
			return GuildChat(reply, account);
		}

		// GuildMemberListModel's fields.
		static JsonObject Members(JsonObject reply, JsonObject guild, JsonObject account)
		{
			reply["members"] = new JsonArray(guild["members"].AsArray().Select(m =>
			{
				JsonObject member = m.DeepClone().AsObject();
				JsonObject a = Accounts.FindByUserKey((string)m["userkey"]);
				member["nickname"] = Copy(a["account_info"]["nickname"]);
				member["rep_pc_id"] = RepUnit(a);
				member["exp"] = Copy(a["user_main_info"]["account_exp"]);
				member["last_conn_dt"] = Now();
				member["is_me"] = a == account;
				return (JsonNode)member;
			}).ToArray());
			reply["guild_member_cnt"] = Copy(guild["guild_member_cnt"]);
			return reply;
		}

		static JsonObject Post(JsonNode post, JsonObject account)
		{
			JsonObject copy = post.DeepClone().AsObject();
			copy["is_me"] = (string)post["userkey"] == Accounts.UserKey(account);
			return copy;
		}

		// A join request approved (the account joins as a plain member) or rejected.
		static JsonObject Standby(string route, JsonObject account, JsonObject body, bool approve)
		{
			JsonObject guild = MyGuild(account);
			JsonNode request = guild == null ? null : guild["standby"].AsArray().FirstOrDefault(k => (string)k == (string)body["userkey"]);
			JsonObject asking = request == null ? null : Accounts.FindByUserKey((string)request);
			if (asking == null) return Fail(route, NoGuild, "no such join request");
			guild["standby"].AsArray().Remove(request);
			if (approve) AddMember(guild, asking, 3);
			else asking["user_main_info"]["join_guild_gsn"] = 0;
			return GuildReply(Ok(route), guild);
		}

		static JsonObject Withdrawn(JsonObject reply, JsonObject account)
		{
			reply["user_main_basic"] = Copy(account["user_main_basic"]);
			return reply;
		}

		static JsonObject SetGuildField(string route, JsonObject account, string field, JsonNode value)
		{
			JsonObject guild = MyGuild(account);
			if (guild == null) return Fail(route, NoGuild, "the account is in no guild");
			guild[field] = Copy(value);
			return GuildReply(Ok(route), guild);
		}

		// The named member takes the position, the account the other one.
		static JsonObject SetPositions(string route, JsonObject account, string userKey, int target, int own)
		{
			JsonObject guild = MyGuild(account);
			JsonObject member = guild == null ? null : Member(guild, userKey);
			if (member == null) return Fail(route, NoGuild, "no such member");
			member["guild_position"] = target;
			Member(guild, Accounts.UserKey(account))["guild_position"] = own;
			return GuildReply(Ok(route), guild);
		}
	}
}
