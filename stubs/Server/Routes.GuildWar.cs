// Stand-in for the game's server: the guild war routes, with the camps and territories kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public static partial class Routes
	{
		public const string NoAttack = "E_30011"; // /guild/war/attack/result with no attack started

		// Camps taken: {territory_id, camp_id, guild_gsn, userkey, user_nickname, user_rep_id, occupation_start_dt}.
		static readonly List<JsonObject> warCamps = new List<JsonObject>();
		// Territories held, every camp taken by one guild: {territory_id, guild_gsn, guild_name, occupation_dt, last_reward_dt}.
		static readonly List<JsonObject> warLands = new List<JsonObject>();

		static readonly int guildWarRoutes = Serve(new Dictionary<string, Func<string, JsonObject, JsonObject, JsonObject>>
		{
			["/guild/war/info"] = (route, account, body) =>
			{
				JsonObject r = Ok(route);
				JsonObject guild = MyGuild(account);
				if (guild != null)
				{
					r["guild"] = GuildData(guild);
					r["guild_buffs"] = Copy(guild["buffs"]);
				}
				r["battle_terrs"] = new JsonArray(warCamps.Select(c => Num(c["territory_id"])).Distinct().Select(t => (JsonNode)BattleTerritory(t)).ToArray());
				r["defence_terrs"] = new JsonArray(warLands.Select(l => (JsonNode)l.DeepClone()).ToArray());
				return r;
			},
			["/guild/war/dcamps"] = (route, account, body) =>
			{
				JsonObject r = Ok(route);
				r["battle_camps"] = Camps(Num(body["territory_id"]));
				return r;
			},
			["/guild/war/camps"] = (route, account, body) =>
			{
				long territory = Num(body["territory_id"]);
				JsonObject r = Ok(route);
				r["battle_camps"] = Camps(territory);
				r["defence_camps"] = Camps(territory);
				r["ranks"] = new JsonArray(warCamps.Where(c => Num(c["territory_id"]) == territory).GroupBy(c => Num(c["guild_gsn"]))
					.Select(g => (JsonNode)new JsonObject { ["guild_gsn"] = g.Key, ["guild_name"] = Copy(FindGuild(g.Key)?["guild_name"]), ["score"] = g.Count() }).ToArray());
				return r;
			},
			// One guild deck, both screens send it: kept as /main's guild attack deck (contents_type 3 of attack_decks) and
			// as its guild defence deck.
			["/guild/deck"] = (route, account, body) =>
			{
				// The guild defence deck /main hands out (guild_pc_gsn_1..9).
				JsonArray gsns = body["pc_gsn_arr"] as JsonArray ?? new JsonArray();
				account["user_guild_deck"] = new JsonObject(Enumerable.Range(1, 9).Select(i => KeyValuePair.Create("guild_pc_gsn_" + i, (JsonNode)(i <= gsns.Count ? Num(gsns[i - 1]) : 0))));
				PlaceDeck(account, gsns, 32);
				body["contents_type"] = 3;
				return served["/user/attack/deck"](route, account, body);
			},
			["/guild/war/attack"] = (route, account, body) =>
			{
				// The attack the result will name; a ticket of the day is used. Past the day's free entries (Guild_War_EnterCount)
				// the request says expend_cash and pays Guild_War_EnterRuby, then EnterRuby2, then EnterRuby3.
				JsonObject guild = MyGuild(account);
				if (guild == null) return Fail(route, NoGuild, "the account is in no guild");
				long paid = Num(DailyTicket(account, 2)["daily_ticket_cnt"]) - (long)ConfigValue("Guild_War_EnterCount");
				if (paid >= 0)
				{
					long price = (long)ConfigValue("Guild_War_EnterRuby" + (paid == 0 ? "" : Math.Min(paid + 1, 3).ToString()));
					if (body["expend_cash"] == null || !(bool)body["expend_cash"] || Num(account["user_main_info"]["cash"]) < price) return Fail(route, NotEnough, "the day's free entries are used and the entry is not paid");
					account["user_main_info"]["cash"] = Num(account["user_main_info"]["cash"]) - price;
				}
				account["guild_war_attack"] = new JsonObject { ["territory_id"] = Copy(body["territory_id"]), ["camp_id"] = Copy(body["camp_id"]) };
				JsonObject r = GuildReply(Ok(route), guild);
				r["user_daily_ticket"] = UseTicket(account, 2);
				r["user_main_info"] = Copy(account["user_main_info"]);
				r["target_battle_info"] = GuildWarDefender(Num(body["territory_id"]), Num(body["camp_id"]));
				return r;
			},
			["/guild/war/attack/result"] = (route, account, body) =>
			{
				JsonObject guild = MyGuild(account);
				JsonNode attack = account["guild_war_attack"];
				if (guild == null || attack == null) return Fail(route, NoAttack, "no attack started");
				account.Remove("guild_war_attack");
				long territory = Num(attack["territory_id"]), campId = Num(attack["camp_id"]);
				// The result's guild exp, guild gold (the land's rewardCampGoldMax for a win) and its reward mail row's reward, as GuildWarResultPanel shows them.
				bool win = body["win"] != null && (bool)body["win"];
				JsonNode land = Table("Guild_LandData").FirstOrDefault(l => Num(l["index_ui"]) == territory);
				guild["guild_exp"] = Num(guild["guild_exp"]) + (long)ConfigValue(win ? "Guild_WarReward_WinCamp_GuildExp" : "Guild_WarReward_LoseCamp_GuildExp");
				guild["guild_gold"] = Num(guild["guild_gold"]) + (win ? Num(land?["rewardCampGoldMax_ui"]) : 0);
				JsonObject mail = MailRow((int)ConfigValue(win ? "Guild_WarReward_WinCamp_Reward_MailIndex" : "Guild_WarReward_LoserCamp_Reward_MailIndex"));
				AddAsset(account, (int)mail["rewardType_b"], (uint)mail["value_ui"]);
				JsonObject r = GuildReply(Ok(route), guild);
				r["user_main_info"] = Copy(account["user_main_info"]);
				if (!win) return r;

				// A camp won is the attacker's; every camp of the land held by one guild makes the land that guild's.
				warCamps.RemoveAll(c => Num(c["territory_id"]) == territory && Num(c["camp_id"]) == campId);
				JsonObject camp = new JsonObject
				{
					["territory_id"] = territory, ["camp_id"] = campId, ["guild_gsn"] = Copy(guild["guild_gsn"]), ["userkey"] = Accounts.UserKey(account),
					["user_nickname"] = Copy(account["account_info"]["nickname"]), ["user_rep_id"] = RepUnit(account), ["occupation_start_dt"] = Now(),
				};
				warCamps.Add(camp);
				r["camp"] = camp.DeepClone();
				r["battle_terr"] = BattleTerritory(territory);
				long held = warCamps.Count(c => Num(c["territory_id"]) == territory && Num(c["guild_gsn"]) == Num(guild["guild_gsn"]));
				if (land != null && held >= Num(land["camp_b"]))
				{
					warLands.RemoveAll(l => Num(l["territory_id"]) == territory);
					JsonObject heldLand = new JsonObject
					{
						["territory_id"] = territory, ["guild_gsn"] = Copy(guild["guild_gsn"]), ["guild_name"] = Copy(guild["guild_name"]),
						["occupation_dt"] = Now(), ["last_reward_dt"] = Now(),
					};
					warLands.Add(heldLand);
					r["defence_terr"] = heldLand.DeepClone();
				}
				return r;
			},
			["/guild/war/reward/take"] = (route, account, body) =>
			{
				JsonObject land = HeldLand(account, Num(body["territory_id"]));
				if (land == null) return Fail(route, NoGuild, "the guild holds no such territory");
				// The land's gSapphire for each whole Guild_WarArea_RewardTime (minutes) since the last harvest.
				long stacks = (Now() - Num(land["last_reward_dt"])) / (long)(ConfigValue("Guild_WarArea_RewardTime") * 60000);
				AddAsset(account, 12, (uint)(stacks * Num(Row("Guild_LandData", l => Num(l["index_ui"]) == Num(land["territory_id"]))["gSapphire_ui"])));
				land["last_reward_dt"] = Now();
				JsonObject reply = GuildReply(Ok(route), MyGuild(account));
				reply["user_main_info"] = Copy(account["user_main_info"]);
				return reply;
			},
			["/guild/war/giveup"] = (route, account, body) =>
			{
				long territory = Num(body["territory_id"]);
				JsonObject land = HeldLand(account, territory);
				if (land == null) return Fail(route, NoGuild, "the guild holds no such territory");
				warLands.Remove(land);
				warCamps.RemoveAll(c => Num(c["territory_id"]) == territory && Num(c["guild_gsn"]) == Num(land["guild_gsn"]));
				return GuildReply(Ok(route), MyGuild(account));
			},
		});

		// The camp's defence: its holder's guild deck (its first units when none is kept), or the land's bot units
		// (noSetMatchUnit, as units of gsn 1..n) for a camp nobody holds.
		static JsonObject GuildWarDefender(long territory, long campId)
		{
			JsonObject camp = warCamps.FirstOrDefault(c => Num(c["territory_id"]) == territory && Num(c["camp_id"]) == campId);
			JsonObject holder = camp == null ? null : Accounts.FindByUserKey((string)camp["userkey"]);
			JsonArray pcs = new JsonArray(), items = new JsonArray(), builds = new JsonArray();
			if (holder != null)
			{
				List<long> deck = (holder["attack_decks"] as JsonArray)?.FirstOrDefault(d => Num(d["contents_type"]) == 3)?["pc_gsn_arr"]?.AsArray().Select(g => Num(g)).ToList()
					?? holder["user_pcs"].AsArray().Take(9).Select(pc => Num(pc["pc_gsn"])).ToList();
				foreach (JsonNode pc in holder["user_pcs"].AsArray().Where(pc => deck.Contains(Num(pc["pc_gsn"])))) pcs.Add(Copy(pc));
				items = Copy(holder["user_items"]).AsArray();
				builds = Copy(holder["user_builds"]).AsArray();
			}
			else
			{
				JsonNode land = Table("Guild_LandData").FirstOrDefault(l => Num(l["index_ui"]) == territory);
				int gsn = 0;
				foreach (JsonNode id in land?["noSetMatchUnit_j"]?.AsArray() ?? new JsonArray())
					pcs.Add(new JsonObject { ["pc_gsn"] = ++gsn, ["pc_id"] = Num(id), ["pc_exp"] = 0, ["star_grade"] = Num(land["noSetUnitGrade_b"]), ["pc_awaken_type"] = 0, ["pc_transcend_grade"] = 0 });
			}
			JsonObject deckInfo = new JsonObject();
			for (int i = 1; i <= 9; i++)
				deckInfo["guild_pc_gsn_" + i] = i <= pcs.Count ? Num(pcs[i - 1]["pc_gsn"]) : 0;
			return new JsonObject { ["deck"] = deckInfo, ["target_pcs"] = pcs, ["target_items"] = items, ["target_builds"] = builds, ["target_buffs"] = new JsonArray() };
		}

		// The territory's taken camps, as GuildWarAttackerCampData, each with its holder's user_level.
		static JsonArray Camps(long territory)
		{
			return new JsonArray(warCamps.Where(c => Num(c["territory_id"]) == territory).Select(c =>
			{
				JsonNode camp = c.DeepClone();
				camp["user_level"] = Copy(Accounts.FindByUserKey((string)c["userkey"])?["user_main_info"]["account_level"]);
				return camp;
			}).ToArray());
		}

		// The guild holding the most camps of the territory, with the number of camps it holds as its rate.
		static JsonObject BattleTerritory(long territory)
		{
			IGrouping<long, JsonObject> best = warCamps.Where(c => Num(c["territory_id"]) == territory).GroupBy(c => Num(c["guild_gsn"])).OrderByDescending(g => g.Count()).First();
			return new JsonObject
			{
				["territory_id"] = territory, ["guild_gsn"] = best.Key, ["guild_name"] = Copy(FindGuild(best.Key)?["guild_name"]), ["occupation_rate"] = best.Count(),
			};
		}

		static JsonObject HeldLand(JsonObject account, long territory)
		{
			JsonObject guild = MyGuild(account);
			return guild == null ? null : warLands.Find(l => Num(l["territory_id"]) == territory && Num(l["guild_gsn"]) == Num(guild["guild_gsn"]));
		}
	}
}
