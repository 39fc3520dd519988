/*
 * Defines the record types that server replies are read into, along with small helpers on them.
 * Most Set and SetData methods copy every field of another instance into this one, so a cached
 * object can be refreshed in place; some of them ignore a null argument. Several classes add
 * derived values read from LowDataMgr tables. AutoStageData and UnitSlotData hold client-side
 * state: the repeat-run rewards and auto-sell choices, and the data a unit list slot shows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Server data formats: the field names are the JSON names of the replies.
/// </summary>
public partial class NetData
{
	public static class PC_LOCK_TYPE
	{
		public const uint OFF = 0;
		public const uint SIMPLE = 1;
		public const uint LEADER = 2;
	}

	public enum WorldBossPaidType
	{
		FREE,
		PAID,
		NONE,
	}

	public enum GuildWarPaidType
	{
		FREE,
		PAID,
	}

	public class UserBasic
	{
		public ulong last_guild_withdraw_dt;
		public int monthly_reward_cnt;

		public void Set(UserBasic data)
		{
			if (data == null)
				return;
			last_guild_withdraw_dt = data.last_guild_withdraw_dt;
			monthly_reward_cnt = data.monthly_reward_cnt;
		}
	}

	public class UserInfo
	{
		public int account_level;
		public uint account_exp;
		public uint gold;
		public uint cash;
		public uint heart;
		public uint energy;
		public double energy_use_dt;
		public uint honor_point;
		public uint pvp_sword;
		public uint pearl;
		public uint sapphire;
		public uint raid_ticket;
		public double raid_ticket_use_dt;
		public uint join_guild_gsn;
		public double last_ancient_open_dt;
		public ulong last_guild_withdraw_dt;
		public int pc_slot_cnt;
		public int item_slot_cnt;
		public uint stack_slot_cnt;

		public void Set(UserInfo data)
		{
			// The one-argument form always fires OnUpdateAssets, because it passes false for
			// first.
			Set(data, false);
		}

		public void Set(UserInfo data, bool first)
		{
			// A null reply returns before any copy and fires no event.
			if (data == null)
				return;
			account_level = data.account_level;
			account_exp = data.account_exp;
			gold = data.gold;
			cash = data.cash;
			heart = data.heart;
			energy = data.energy;
			energy_use_dt = data.energy_use_dt;
			honor_point = data.honor_point;
			pvp_sword = data.pvp_sword;
			pearl = data.pearl;
			sapphire = data.sapphire;
			raid_ticket = data.raid_ticket;
			raid_ticket_use_dt = data.raid_ticket_use_dt;
			join_guild_gsn = data.join_guild_gsn;
			last_ancient_open_dt = data.last_ancient_open_dt;
			last_guild_withdraw_dt = data.last_guild_withdraw_dt;
			pc_slot_cnt = data.pc_slot_cnt;
			item_slot_cnt = data.item_slot_cnt;
			stack_slot_cnt = data.stack_slot_cnt;
			// With first true the fields are copied silently; any other call tells OnUpdateAssets
			// listeners that the assets changed.
			if (!first)
				EventListner.instance.TriggerEvent("OnUpdateAssets");
		}
	}

	public class AccountInfo
	{
		public string userkey;
		public string nickname;
		public string platform_id;
		public byte platform_type;

		public void Set(AccountInfo data)
		{
			if (data == null)
				return;
			userkey = data.userkey;
			nickname = data.nickname;
			platform_id = data.platform_id;
			platform_type = data.platform_type;
		}
	}

	public class AccountDevice
	{
		public short push_type;

		public void Set(AccountDevice data)
		{
			if (data == null)
				return;
			push_type = data.push_type;
		}
	}

	/// <summary>
	/// One owned unit as the server sends it. pc_gsn tells units apart, as GetUnitData(pc_gsn)
	/// shows, while pc_id picks the unit's table rows together with star_grade and pc_awaken_type,
	/// as UnitSlotData does.
	/// </summary>
	public class UnitData
	{
		public uint pc_gsn;
		public uint pc_id;
		public uint pc_exp;
		public int star_grade;
		public byte pc_awaken_type;
		public int pc_transcend_grade;
		public uint pc_position;
		public uint pc_lock_state;
		public int pc_state;
		public double pc_reg_dt;
	}

	/// <summary>
	/// item_gsn names one owned item, which AutoSellItemUpdate removes by; item_id is the table id
	/// that IsAccessory and AutoExceptItemIds use.
	/// </summary>
	public class ItemData
	{
		public uint item_gsn;
		public uint item_id;
		public int star_grade;
		public int enchant_grade;
		public int equip_part;
		public uint equip_target_gsn;
		public int item_lock_state;
		public uint gem_slot_1;
		public uint[] main_opt_id_arr;
		public int[] main_opt_value_arr;
		public uint sub_opt_id;
		public float sub_opt_value;
		public double item_reg_dt;

		/// <summary>
		/// The sub option the accessory's stats are computed with.
		/// </summary>
		public uint SetAccessorySubOpt()
		{
			// Returns sub_opt_id unchanged; nothing is computed or stored here.
			return sub_opt_id;
		}

		/// <summary>
		/// Reads the equipment row for item_id on each call, so the answer follows the current
		/// table.
		/// </summary>
		public bool IsAccessory()
		{
			// Equipment types above 6 (necklace, earring, ring) are accessories.
			return LowDataMgr.GetEquipmentData(item_id).equipmentType > 6;
		}
	}

	public class MaterialItemData
	{
		public int material_id;
		public int cnt;
	}

	public class BuildInfo
	{
		public uint building_id;
		public int building_level;
		public ulong building_value_dt;
		public double upgrade_start_dt;
		public double upgrade_expire_dt;
	}

	public class BuildTrainsData
	{
		public uint building_id;
		public int pc_gsn;
	}

	public class UnitCollections
	{
		public uint pc_id;
		public byte pc_awaken_type;
	}

	public class StageData
	{
		public uint stage_id;
		public uint clear_rank;
		public int total_star_cnt;
		public double last_challenge_dt;

		/// <summary>
		/// Copies all four fields; data must not be null.
		/// </summary>
		public void SetData(StageData data)
		{
			stage_id = data.stage_id;
			clear_rank = data.clear_rank;
			total_star_cnt = data.total_star_cnt;
			last_challenge_dt = data.last_challenge_dt;
		}
	}

	public class QuestData
	{
		public uint quest_id;
		public byte quest_type;
		public uint quest_progress;
		public double quest_complete_dt;
		public bool NewClearCheck;

		/// <summary>
		/// Copies the server fields but leaves NewClearCheck as it was, so that client-side flag
		/// survives a refresh.
		/// </summary>
		public void Set(QuestData data)
		{
			quest_id = data.quest_id;
			quest_type = data.quest_type;
			quest_progress = data.quest_progress;
			quest_complete_dt = data.quest_complete_dt;
		}
	}

	public class DailyTicket
	{
		public uint daily_ticket_id;
		public int daily_ticket_cnt;
		public double last_ticket_use_dt;
	}

	public class ChatInfo
	{
		public string chatkey;
		public string host;
		public int port;
	}

	public class GuildChatInfo
	{
		public string chatkey;
		public string host;
		public int port;

		/// <summary>
		/// Takes a ChatInfo, since both classes carry the same key, host and port; a null argument
		/// is ignored.
		/// </summary>
		public void Set(ChatInfo data)
		{
			if (data == null)
				return;
			chatkey = data.chatkey;
			host = data.host;
			port = data.port;
		}
	}

	public class ChatBlackListInfo
	{
		public string userkey;
		public string nickname;
	}

	public class ShopData
	{
		public uint product_id;
		public byte buy_cnt;
		public double last_buy_dt;
	}

	public class BuffData
	{
		public uint buff_id;
		public double buff_expire_dt;
	}

	public class AttackDeck
	{
		public int contents_type;
		public List<uint> pc_gsn_arr;
	}

	public class AttendData
	{
		public int attend_id;
		public int attend_type;
		public int attend_cnt;
	}

	public class UnitMaxLevelData
	{
		public uint pc_id;
	}

	public class TreasureData
	{
		public uint box_id;
	}

	public class HotTimeMainData
	{
		public uint hot_time_id;
		public double start_dt;
		public double end_dt;

		/// <summary>
		/// Shows the hot time mark while the hot time runs.
		/// </summary>
		public void Active(UISprite sprite)
		{
			if (sprite == null)
				return;
			// start_dt and end_dt are compared in milliseconds, so GameTimeSec is scaled by 1000
			// first.
			double now = GameTimeSec * 1000.0;
			// The range is half-open: with start_dt 1,000 and end_dt 5,000, the mark shows from
			// GameTimeSec 1 and hides again at 5.
			sprite.gameObject.SetActive(start_dt <= now && now < end_dt);
		}
	}

	public class SurpriseShopData
	{
		public uint package_id;
		public double expire_dt;
	}

	public class ProductInfo
	{
		public uint product_gsn;
		public uint package_id;
		public int store_type;
		public int buy_limit_cnt;
		public int buy_valid_time;
		public int condition_type;
		public int condition_id;
		public double product_start_dt;
		public double product_expire_dt;
		public string banner;

		public DateTime ProductStartDt
		{
			// The millisecond double is divided by 1000 and cast to ulong, which drops the
			// fraction: 2,500.0 becomes 2 seconds.
			get { return UIMgr.UnixTimeToDateTime((ulong)(product_start_dt / 1000)); }
		}

		public DateTime ProductExpireDt
		{
			get { return UIMgr.UnixTimeToDateTime((ulong)(product_expire_dt / 1000)); }
		}

		public string LimitCntStr
		{
			get { return buy_limit_cnt.ToString(); }
		}

		public string LimitTypeStr
		{
			get { return condition_type.ToString(); }
		}
	}

	public class ProductData
	{
		public uint product_gsn;
		public uint package_id;
		public int buy_cnt;

		public int GetBuyCount(ProductInfo info)
		{
			// Counts only when the info is the same product: a null info or another product_gsn
			// yields 0.
			return (info != null && info.product_gsn == product_gsn) ? buy_cnt : 0;
		}
	}

	public class NetEventPackage
	{
		public enum PackType
		{
			ICON,
			SPECIAL,
			CONDITION,
		}

		public PackType packType;
		public int store_type;
		public string PackName;
		public ProductInfo pinfo;
		/// <summary>
		/// Holds every product of the package by product_gsn, the first one included.
		/// </summary>
		public Dictionary<uint, ProductInfo> packinfoDic = new Dictionary<uint, ProductInfo>();

		/// <summary>
		/// The first product added, which Add also uses to decide the package type.
		/// </summary>
		public ProductInfo IconInfo
		{
			get { return pinfo; }
		}

		public void Add(ProductInfo info)
		{
			// The first info added fixes pinfo, store_type and packType for the whole package;
			// later infos only join packinfoDic.
			if (pinfo == null)
			{
				pinfo = info;
				// Any store_type other than 1 or 2, 0 included, ends up as CONDITION in the next
				// step.
				store_type = info.store_type;
				// store_type 1 is the special list, 2 the icon package, 3 the condition package.
				packType = store_type == 1 ? PackType.SPECIAL : store_type == 2 ? PackType.ICON : PackType.CONDITION;
			}
			// Keyed by product_gsn, so adding a product twice replaces the earlier entry instead
			// of throwing.
			packinfoDic[info.product_gsn] = info;
		}
	}

	public class PVPDeckInfo
	{
		public uint pvp_pc_gsn_1;
		public uint pvp_pc_gsn_2;
		public uint pvp_pc_gsn_3;
		public uint pvp_pc_gsn_4;
		public uint pvp_pc_gsn_5;
		public int pvp_point;
		public int winning_streak_cnt;

		public void Set(PVPDeckInfo data)
		{
			// A null reply leaves the deck as it was; the other deck Set methods guard the same
			// way.
			if (data == null)
				return;
			pvp_pc_gsn_1 = data.pvp_pc_gsn_1;
			pvp_pc_gsn_2 = data.pvp_pc_gsn_2;
			pvp_pc_gsn_3 = data.pvp_pc_gsn_3;
			pvp_pc_gsn_4 = data.pvp_pc_gsn_4;
			pvp_pc_gsn_5 = data.pvp_pc_gsn_5;
			pvp_point = data.pvp_point;
			winning_streak_cnt = data.winning_streak_cnt;
		}
	}

	public class ArenaDeckInfo
	{
		public uint arena_pc_gsn_1;
		public uint arena_pc_gsn_2;
		public uint arena_pc_gsn_3;
		public uint arena_pc_gsn_4;
		public uint arena_pc_gsn_5;
		public int arena_point;
		public int winning_streak_cnt;

		public void Set(ArenaDeckInfo data)
		{
			if (data == null)
				return;
			arena_pc_gsn_1 = data.arena_pc_gsn_1;
			arena_pc_gsn_2 = data.arena_pc_gsn_2;
			arena_pc_gsn_3 = data.arena_pc_gsn_3;
			arena_pc_gsn_4 = data.arena_pc_gsn_4;
			arena_pc_gsn_5 = data.arena_pc_gsn_5;
			arena_point = data.arena_point;
			winning_streak_cnt = data.winning_streak_cnt;
		}
	}

	public class HonorDeckInfo
	{
		public uint honor_pc_gsn_1;
		public uint honor_pc_gsn_2;
		public uint honor_pc_gsn_3;
		public uint honor_pc_gsn_4;
		public uint honor_pc_gsn_5;
		public int honor_point;

		public void Set(HonorDeckInfo data)
		{
			if (data == null)
				return;
			honor_pc_gsn_1 = data.honor_pc_gsn_1;
			honor_pc_gsn_2 = data.honor_pc_gsn_2;
			honor_pc_gsn_3 = data.honor_pc_gsn_3;
			honor_pc_gsn_4 = data.honor_pc_gsn_4;
			honor_pc_gsn_5 = data.honor_pc_gsn_5;
			honor_point = data.honor_point;
		}
	}

	public class GuildDeckInfo
	{
		public uint guild_pc_gsn_1;
		public uint guild_pc_gsn_2;
		public uint guild_pc_gsn_3;
		public uint guild_pc_gsn_4;
		public uint guild_pc_gsn_5;
		public uint guild_pc_gsn_6;
		public uint guild_pc_gsn_7;
		public uint guild_pc_gsn_8;
		public uint guild_pc_gsn_9;

		public void Set(GuildDeckInfo data)
		{
			if (data == null)
				return;
			guild_pc_gsn_1 = data.guild_pc_gsn_1;
			guild_pc_gsn_2 = data.guild_pc_gsn_2;
			guild_pc_gsn_3 = data.guild_pc_gsn_3;
			guild_pc_gsn_4 = data.guild_pc_gsn_4;
			guild_pc_gsn_5 = data.guild_pc_gsn_5;
			guild_pc_gsn_6 = data.guild_pc_gsn_6;
			guild_pc_gsn_7 = data.guild_pc_gsn_7;
			guild_pc_gsn_8 = data.guild_pc_gsn_8;
			guild_pc_gsn_9 = data.guild_pc_gsn_9;
		}
	}

	public class PvpTargetInfo
	{
		public string target_nickname;
		public int target_rank;
		public uint target_account_exp;
		public int target_rep_pc;
	}

	public class PvpRankInfo
	{
		public int rank;
		public string nickname;
		public int score;
		public uint rep_pc_id;
	}

	public class PvpHistoryInfo
	{
		public string userkey;
		public string nickname;
		public bool is_win;
		public double reg_dt;
	}

	public class PvpMain
	{
		public int my_rank;
		public List<PvpRankInfo> rankInfoList = new List<PvpRankInfo>();
		public List<PvpHistoryInfo> historyInfoList = new List<PvpHistoryInfo>();
	}

	// An honor match's history row has the pvp row's fields.
	public class HonorHistoryInfo : PvpHistoryInfo
	{
	}

	public class HonorMain
	{
		public int my_rank;
		public List<PvpRankInfo> rankInfoList = new List<PvpRankInfo>();
		public List<HonorHistoryInfo> historyInfoList = new List<HonorHistoryInfo>();
	}

	public class HonorLatestRank
	{
		public int rank;
		public string nickname;
		public uint rep_pc_id;
	}

	public class HonorLatestRankMain
	{
		public uint my_rank;
		public List<HonorLatestRank> latestRankList = new List<HonorLatestRank>();
	}

	public class HonorTargetInfo
	{
		public string userkey;
		public string nickname;
		public int rank;
		public List<UnitData> target_pcs;

		public void Set(HonorTargetInfo data)
		{
			userkey = data.userkey;
			nickname = data.nickname;
			rank = data.rank;
			// The list itself is shared, not copied, so later changes to data.target_pcs show here
			// too; data must not be null.
			target_pcs = data.target_pcs;
		}
	}

	public class HonorStoreInfo
	{
		public int slot_number;
		public uint gacha_honor_id;
		public int product_buy_type;
		public int product_cnt;
		public int product_cost;
		public int product_star_grade;
		public int product_enchant_grade;
		public uint product_main_opt_id_1;
		public uint product_main_opt_id_2;
		public uint product_main_opt_id_3;
		public uint product_main_opt_id_4;
		public int product_main_opt_value_1;
		public int product_main_opt_value_2;
		public int product_main_opt_value_3;
		public int product_main_opt_value_4;
		public uint product_sub_opt_id;
		public float product_sub_opt_value;
	}

	public class GachaData
	{
		public int reward_type;
		public UnitData userPc;
		public ItemData userItem;
		public MaterialItemData userMaterial;
		public uint gold;
		public uint cash;
		public uint heart;
		public uint energy;
		public uint pvp_sword;
		public bool is_mail;
		public bool send_mail;
	}

	public class GachaDataGroup
	{
		public List<GachaData> listGacha = new List<GachaData>();
	}

	public class InfiniteInfo
	{
		public byte map_level;
		public int last_clear_floor;
		public ulong last_clear_dt;
	}

	public class InfiniteRankInfo
	{
		public int rank;
		public string nickname;
		public int floor;
		public uint rep_pc_id;
	}

	public class InfiniteMainInfo
	{
		public uint normal_rank;
		public uint hard_rank;
		public List<InfiniteInfo> infiniteInfoList = new List<InfiniteInfo>();
		public List<InfiniteRankInfo> normalrankInfoList = new List<InfiniteRankInfo>();
		public List<InfiniteRankInfo> hardrankInfoList = new List<InfiniteRankInfo>();

		public void Set(InfiniteMainInfo data)
		{
			normal_rank = data.normal_rank;
			hard_rank = data.hard_rank;
			// The three lists are taken by reference from data, so this object and data then share
			// them; data must not be null.
			infiniteInfoList = data.infiniteInfoList;
			normalrankInfoList = data.normalrankInfoList;
			hardrankInfoList = data.hardrankInfoList;
		}
	}

	public class FriendData
	{
		public string userkey;
		public string nickname;
		public uint account_exp;
		public uint rep_pc_id;
		public uint guild_gsn;
		public string guild_name;
		public int relation_state;
		public ulong relation_reg_dt;
		public double last_conn_dt;
		public double last_bring_dt;
		public double last_heart_send_dt;
	}

	public class FriendTakeData
	{
		public string userkey;
		public string nickname;
		public uint account_exp;
		public uint rep_pc_id;

		public void Set(FriendTakeData data)
		{
			// data must not be null here, nor in RecommandFriendData.Set.
			userkey = data.userkey;
			nickname = data.nickname;
			account_exp = data.account_exp;
			rep_pc_id = data.rep_pc_id;
		}
	}

	public class RecommandFriendData
	{
		public string userkey;
		public string nickname;
		public uint account_exp;
		public uint rep_pc_id;
		public uint guild_gsn;
		public string guild_name;

		public void Set(RecommandFriendData data)
		{
			userkey = data.userkey;
			nickname = data.nickname;
			account_exp = data.account_exp;
			rep_pc_id = data.rep_pc_id;
			guild_gsn = data.guild_gsn;
			guild_name = data.guild_name;
		}
	}

	public class FriendPvpvData
	{
		public string userkey;
		public string nickname;
		public bool is_win;
		public double reg_dt;
	}

	public class VisitAccountData
	{
		public string userkey;
		public string nickname;
		public uint account_exp;
	}

	public class FriendVisitData
	{
		public bool Active;
		public uint honor_rank;
		public VisitAccountData accountInfo;
		public List<UnitData> unitDataList = new List<UnitData>();
		public List<BuildInfo> buildDataList = new List<BuildInfo>();
		public List<ItemData> itemDataList = new List<ItemData>();

		public void Clear()
		{
			Active = false;
			honor_rank = 0;
			accountInfo = null;
			// New lists are made rather than cleared, so a list handed out before Clear keeps its
			// entries.
			unitDataList = new List<UnitData>();
			buildDataList = new List<BuildInfo>();
			itemDataList = new List<ItemData>();
		}
	}

	public class MailData
	{
		public ulong mail_gsn;
		public uint mail_id;
		public int mail_type;
		public double reg_dt;
		public double expire_dt;
	}

	public class UnitBoardInfo
	{
		public ulong board_guild_gsn;
		public uint board_pc_gsn;
		public string nickname;
		public string title;
		public string comment;
		public ulong write_dt;
		public bool is_me;

		public void Set(UnitBoardInfo data)
		{
			// board_guild_gsn is not copied and keeps its current value; data must not be null.
			board_pc_gsn = data.board_pc_gsn;
			nickname = data.nickname;
			title = data.title;
			comment = data.comment;
			write_dt = data.write_dt;
			is_me = data.is_me;
		}
	}

	public class MineInfo
	{
		public uint mine_id;
		public int floor_number;
		public uint essence_id;
		public double gold_prod_value;
		public double ruby_prod_value;
		public double diamond_prod_value;
		public double essence_prod_value;
		public ulong last_harvest_dt;

		public void SetData(MineInfo data)
		{
			mine_id = data.mine_id;
			floor_number = data.floor_number;
			essence_id = data.essence_id;
			gold_prod_value = data.gold_prod_value;
			ruby_prod_value = data.ruby_prod_value;
			diamond_prod_value = data.diamond_prod_value;
			essence_prod_value = data.essence_prod_value;
			last_harvest_dt = data.last_harvest_dt;
		}
	}

	public class MineMatchLootAssetData
	{
		public uint loot_gold_value;
		public uint loot_ruby_value;
		public uint loot_diamond_value;
		public uint loot_essence_id;
		public uint loot_essence_value;
	}

	public class MineHistoryData
	{
		public ulong list_mine_loot_gsn;
		public string userkey;
		public string target_nickname;
		public uint rep_pc_id;
		public byte attack_type;
		public bool is_win;
		public bool can_revenge;
		public uint loot_gold_value;
		public uint loot_ruby_value;
		public uint loot_dia_value;
		public uint loot_essence_id;
		public uint loot_essence_value;
	}

	public class MineHistoryInfo
	{
		public List<MineHistoryData> history_list = new List<MineHistoryData>();
	}

	public class MineHistoryGroup
	{
		public List<MineHistoryInfo> list = new List<MineHistoryInfo>();
	}

	public class EquipItemStatusInfo
	{
		public string StatName;
		public string StatValue;
	}

	public class SkillDataGrop
	{
		public Dictionary<int, List<SkillTablesLowData.AbilityInfo>> AbilityDic = new Dictionary<int, List<SkillTablesLowData.AbilityInfo>>();
		public Dictionary<int, SkillTablesLowData.ActionInfo> ActionDic = new Dictionary<int, SkillTablesLowData.ActionInfo>();
	}

	public class WorldBossRankData
	{
		public int rank;
		public string nickname;
		public ulong damage;
	}

	public class WorldBossUserInfo
	{
		public uint BestMyRank;
		public ulong BestTotal;
		public uint SumMyRank;
		public ulong SumTotal;

		public void Set(WorldBossUserInfo data)
		{
			// Copies the best and summed ranks and totals together; data must not be null.
			BestMyRank = data.BestMyRank;
			BestTotal = data.BestTotal;
			SumMyRank = data.SumMyRank;
			SumTotal = data.SumTotal;
		}
	}

	public class WorldBossResultData
	{
		public uint Rank;
		public ulong Total;
		public uint BeforeRank;
		public ulong BeforeBestDamage;
	}

	public class QuestCheckData
	{
		public List<uint> idarr = new List<uint>();
		public List<uint> valuearr = new List<uint>();
	}

	public class VillageUnitInfo
	{
		public GameObject obj;
	}

	/// <summary>
	/// Repeat-mode state: rewards gathered over the runs and the auto-sell settings.
	/// </summary>
	public class AutoStageData
	{
		public bool AutoSellActive;
		/// <summary>
		/// AutoSellStageType and AutoSellStageID name the stage that auto-sell was set up for;
		/// AutoSellCheck compares against them.
		/// </summary>
		public DropListPanel.DropListType AutoSellStageType;
		public uint AutoSellStageID;
		/// <summary>
		/// Item ids that AutoSellItemCheck never sells; the list is cleared when AutoSellCheck sees
		/// another stage.
		/// </summary>
		public List<uint> AutoExceptItemIds = new List<uint>();
		public List<uint> AutoChangeUnitLists = new List<uint>();
		/// <summary>
		/// Rewards gathered over the session, split by kind; AllReset empties them together with
		/// AutoSellItems.
		/// </summary>
		public List<GachaData> GetStageReward_Units = new List<GachaData>();
		public List<GachaData> GetStageReward_Items = new List<GachaData>();
		public List<GachaData> GetStageReward_Materials = new List<GachaData>();
		/// <summary>
		/// Items that AutoSellItemCheck chose to sell, waiting for AutoSellItemUpdate to remove
		/// them.
		/// </summary>
		public List<ItemData> AutoSellItems = new List<ItemData>();
		/// <summary>
		/// AllReset also zeroes the gold and the run count.
		/// </summary>
		public uint GetStageGold;
		public int AutoStageCount;
		/// <summary>
		/// Runs still allowed; AutoActiveCheck uses one per run, and AllReset leaves it alone.
		/// </summary>
		public int LimitAutoCount;

		public void AllReset()
		{
			// Clears only what one repeat session gathered; the auto-sell settings and
			// LimitAutoCount are kept for the next session.
			GetStageReward_Units.Clear();
			GetStageReward_Items.Clear();
			GetStageReward_Materials.Clear();
			AutoSellItems.Clear();
			GetStageGold = 0;
			AutoStageCount = 0;
		}

		/// <summary>
		/// One more repeat run starts: it uses up one of the allowed runs.
		/// </summary>
		public void AutoActiveCheck()
		{
			// Stops at 0, and a count already at 0 or below is left as it is: 2 becomes 1, then 0,
			// and stays 0.
			if (LimitAutoCount > 0)
				LimitAutoCount--;
		}

		/// <summary>
		/// Auto-sell stays on only for the stage it was set up for.
		/// </summary>
		public void AutoSellCheck(DropListPanel.DropListType type, uint stageId)
		{
			// Only turns auto-sell off: the stored type and stage id are not updated here, so a
			// later matching call cannot turn it back on.
			if (AutoSellStageType != type || AutoSellStageID != stageId)
			{
				AutoSellActive = false;
				AutoExceptItemIds.Clear();
			}
		}

		/// <summary>
		/// True when the item is auto-sold instead of kept: it is then noted for AutoSellItemUpdate.
		/// </summary>
		public bool AutoSellItemCheck(ItemData item, DropListPanel.DropListType type)
		{
			// Checks the drop type but not the stage id, which AutoSellCheck covers; items whose
			// item_id is in AutoExceptItemIds are always kept.
			if (!AutoSellActive || AutoSellStageType != type || item == null || AutoExceptItemIds.Contains(item.item_id))
				return false;
			// The item is only noted here; it stays in the inventory until AutoSellItemUpdate
			// runs.
			AutoSellItems.Add(item);
			return true;
		}

		/// <summary>
		/// Drops the auto-sold items of this run from the inventory.
		/// </summary>
		public void AutoSellItemUpdate()
		{
			// Removes each item by item_gsn, then empties the list so the next run starts with
			// none.
			foreach (ItemData item in AutoSellItems)
				Immortal<NetData>.instance.RemoveItemData(item.item_gsn);
			AutoSellItems.Clear();
		}
	}

	/// <summary>
	/// A unit as a list slot shows it: owned units, or unowned ones shown by icon only.
	/// </summary>
	public class UnitSlotData
	{
		/// <summary>
		/// May be a unit built from table defaults by the unitId overload rather than one held in
		/// NetData.
		/// </summary>
		public UnitData unitData;
		public bool bSelected;
		public bool OnlyIcon;
		/// <summary>
		/// Set only by CreateSlotData and Setup, from star grade, exp and transcend grade;
		/// GetUnitStatus scales stats to it.
		/// </summary>
		public int Level;

		public string UnitIcon
		{
			// Needs unitData set: the icon comes from the grade row for id, star grade and awaken
			// type, then from that row's resource.
			get { return LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeData(unitData.pc_id, unitData.star_grade, unitData.pc_awaken_type).resource).icon; }
		}

		public static UnitSlotData CreateSlotData(UnitData data, bool onlyIcon)
		{
			// A null unit yields no slot rather than an empty one.
			if (data == null)
				return null;
			UnitSlotData slot = new UnitSlotData();
			slot.unitData = data;
			slot.OnlyIcon = onlyIcon;
			// Level is computed once here and is not refreshed when unitData later changes.
			slot.Level = DataManager.GetUnitLevel(data.star_grade, data.pc_exp, data.pc_transcend_grade);
			return slot;
		}

		/// <summary>
		/// A slot for a unit the account does not own, at the unit's default grade.
		/// </summary>
		public static UnitSlotData CreateSlotData(uint unitId, bool onlyIcon, bool selectable, bool selected)
		{
			// Returns null when the unit id has no table row.
			UnitLowData.DataInfo lowData = LowDataMgr.GetUnitData(unitId);
			if (lowData == null)
				return null;
			// Apart from pc_id and star_grade, the new unit keeps defaults: pc_gsn, pc_exp,
			// transcend grade and awaken type are 0, so its Level is that of a fresh unit at the
			// default grade.
			UnitData data = new UnitData();
			data.pc_id = unitId;
			data.star_grade = lowData.defaultGrade;
			UnitSlotData slot = CreateSlotData(data, onlyIcon);
			// selected is applied after creation; onlyIcon goes through the other overload.
			slot.bSelected = selected;
			return slot;
		}

		public void Setup(UnitData data, eInvenType type, bool selectable = true, bool selected = false)
		{
			// OnlyIcon is reset to false and Level is recomputed for the new unit.
			unitData = data;
			bSelected = selected;
			OnlyIcon = false;
			Level = DataManager.GetUnitLevel(data.star_grade, data.pc_exp, data.pc_transcend_grade);
		}

		public string GetUnitName()
		{
			// The name is the locale title of the grade row's stringId, so it changes with star
			// grade and awaken type.
			return LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeData(unitData.pc_id, unitData.star_grade, unitData.pc_awaken_type).stringId).title;
		}

		public void SetGradeSprite(UISprite sprite, float scale)
		{
			// Shows the unit's star grade at the given scale.
			UIHelper.ChangeGradeSprite(sprite, unitData.star_grade, scale, 0, 0);
		}

		/// <summary>
		/// The unit's total stat by AbilityType name ("Atk", "Def", "Hp") at its level: the account's own unit with its
		/// transcend and items, another player's (a chat line's) as a friend's.
		/// </summary>
		public float GetUnitStatus(string name)
		{
			// Enum.Parse throws ArgumentException when name is not an AbilityType member, so names
			// must match exactly, case included.
			AbilityType type = (AbilityType)Enum.Parse(typeof(AbilityType), name);
			NetData net = Immortal<NetData>.instance;
			// Reference equality: only the very UnitData object that NetData holds under this
			// pc_gsn takes the first path with the account's own data. A copy with equal fields,
			// or a unit from elsewhere, is computed from its own fields alone.
			Dictionary<AbilityType, Kpro.Attribute> stats = net.GetUnitData(unitData.pc_gsn) == unitData
				? GK_StatGenerator.GenerateTotalStatsFromNetData(net, unitData.pc_gsn, 0) : GK_StatGenerator.GenerateTotalStatsFromNetData(unitData);
			// Stats are then scaled to this slot's Level using the unit's current grade row.
			GK_StatGenerator.ComputeLevelForStats(ref stats, LowDataMgr.GetUnitGradeData(unitData.pc_id, unitData.star_grade, unitData.pc_awaken_type), Level);
			// Indexing throws KeyNotFoundException if the generated stats lack the requested type.
			return stats[type].FinalValue;
		}
	}
}
