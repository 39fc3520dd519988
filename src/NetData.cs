/*
 * Holds the signed-in account's server state in one long-lived NetData object, reached through
 * Immortal<NetData>.instance, with one region per game area. Units, items, buildings and materials
 * sit in private dictionaries keyed by gsn or id, so an Add replaces an entry with the same key
 * and a getter returns null on a miss. Most other areas are public lists whose Add helpers find an
 * entry by its key and then append, replace or keep it. Other players' units (a battle target, a
 * lent helper, a visited friend) are kept apart from the account's own, so lookups for one never
 * return the other. Timers and entry states combine these fields with LowDataMgr config values and
 * the clock from TimeMgr, and SetSyncData turns a deck of gsns plus the helper into the
 * PlayerSyncData a battle reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TinyJSON;

/// <summary>
/// The account's server data, filled by the reply models and read by every screen.
/// </summary>
public partial class NetData : Immortal<NetData>
{
	#region Account
	public AccountInfo accountinfo = new AccountInfo();
	public AccountDevice accountDevice = new AccountDevice();
	public UserInfo userInfo = new UserInfo();
	public UserBasic userBasic = new UserBasic();
	public string UserIntroduce;
	public List<int> GearPlatforms = new List<int>();
	/// <summary>
	/// Has no initializer, so it stays null until something assigns it.
	/// </summary>
	public List<ChatData.NoticeData> in_game_notice;

	public string PlatformID = string.Empty;
	public string PhoneNumber = string.Empty;
	public string PhoneModelName = string.Empty;
	public string PhoneAndroidID = string.Empty;
	public string GoogleAdId = string.Empty;
	public string XignCodeSeed;
	// Signed in as a guest (no platform account linked).
	public bool GuestLogin { get { return GameDefine.LoginPlatformType == ePlatformType.GUEST; } }

	/// <summary>
	/// The clock every timer here compares against, in seconds. Server times in this class are in
	/// milliseconds and are divided by 1000 before being compared with it.
	/// </summary>
	public static ulong GameTimeSec
	{
		get { return (ulong)Immortal<TimeMgr>.instance.RealTime; }
	}

	public string Nickname
	{
		get { return accountinfo.nickname; }
	}

	public int UserLevel
	{
		get { return userInfo.account_level; }
	}

	/// <summary>
	/// Read straight from userInfo on each call, so they follow any change to userInfo without a
	/// separate refresh.
	/// </summary>
	public uint Gold { get { return userInfo.gold; } }
	public uint Cash { get { return userInfo.cash; } }
	public uint Heart { get { return userInfo.heart; } }
	public uint Honor { get { return userInfo.honor_point; } }
	public double Energy { get { return userInfo.energy; } }
	public int RaidTicket { get { return (int)userInfo.raid_ticket; } }

	/// <summary>
	/// Read from the config table on every call and cast to int, which drops any fraction.
	/// </summary>
	public int EnergyMax
	{
		get { return (int)LowDataMgr.GetConfigValue("EnterPoint_Energy_Max"); }
	}

	public int RaidMax
	{
		get { return (int)LowDataMgr.GetConfigValue("EnterPoint_Raid_Max"); }
	}

	/// <summary>
	/// Time left until the next energy point, as mm:ss.
	/// </summary>
	public string EnergyTime
	{
		get
		{
			// The config value is in milliseconds and is turned into whole seconds. For example,
			// 300000 gives a 300 second charge period.
			ulong chargeTime = (ulong)(LowDataMgr.GetConfigValue("EnterPoint_Energy_Charge_Time") / 1000.0f);
			// Returning here also keeps the modulo below from dividing by zero.
			if (chargeTime == 0)
				return "00:00";
			// Seconds since energy was last used, with energy_use_dt given in milliseconds.
			ulong passed = (ulong)(GameTimeSec - userInfo.energy_use_dt / 1000d);
			// Only the part of the current period that is left is counted. With a 300 second
			// period and 1000 seconds passed, 1000 % 300 = 100, so 200 seconds remain.
			DateTime time = UIMgr.UnixTimeToDateTime(chargeTime - (passed % chargeTime));
			// Only the minute and second fields are printed, each padded to two digits, so any
			// hour part of the remainder is not shown.
			return string.Format("{0}:{1}", time.Minute.ToString("#00"), time.Second.ToString("#00"));
		}
	}

	public int pc_slot_cnt { get { return userInfo.pc_slot_cnt; } }
	public int item_slot_cnt { get { return userInfo.item_slot_cnt; } }
	/// <summary>
	/// Counts the units and items actually held, read from the dictionaries below.
	/// </summary>
	public int InvenSlot { get { return unitDatas.Count; } }
	public int ItemInvenSlot { get { return itemDatas.Count; } }
	#endregion

	#region Units, items, buildings
	/// <summary>
	/// Each store is keyed by the server's gsn or id, so a key holds at most one entry.
	/// </summary>
	Dictionary<uint, UnitData> unitDatas = new Dictionary<uint, UnitData>();
	Dictionary<uint, ItemData> itemDatas = new Dictionary<uint, ItemData>();
	Dictionary<uint, BuildInfo> buildDatas = new Dictionary<uint, BuildInfo>();
	Dictionary<uint, MaterialItemData> materialDatas = new Dictionary<uint, MaterialItemData>();
	/// <summary>
	/// AddBuildTrains keeps at most one entry per unit gsn in this list.
	/// </summary>
	public List<BuildTrainsData> BuildTrains = new List<BuildTrainsData>();
	public List<UnitCollections> unitCollectionList = new List<UnitCollections>();
	public List<UnitMaxLevelData> user_max_level = new List<UnitMaxLevelData>();
	public List<uint> NewMaxLevelUnits = new List<uint>();
	public Dictionary<uint, VillageUnitInfo> VillageUnitDic = new Dictionary<uint, VillageUnitInfo>();
	public List<BuffData> buffDatas = new List<BuffData>();
	public bool bTranscendDestroy;
	public bool UnitSummonRuby;

	public void ClearUnitDatas()
	{
		unitDatas.Clear();
	}

	/// <summary>
	/// Adds the unit, or replaces the one with the same gsn when overwrite is set.
	/// With collection set the unit is also recorded in the collection.
	/// </summary>
	public void AddUnitData(UnitData data, bool overwrite = true, bool newUnit = false, bool collection = false)
	{
		if (data == null)
			return;
		// With overwrite off, a unit already stored is kept and the collection step below is
		// skipped as well.
		if (unitDatas.ContainsKey(data.pc_gsn) && !overwrite)
			return;
		unitDatas[data.pc_gsn] = data;

		// The collection entry is built from the unit's id and awaken type, so adding the same
		// kind of unit again does not add a second entry.
		if (collection)
		{
			UnitCollections uc = new UnitCollections();
			uc.pc_id = data.pc_id;
			uc.pc_awaken_type = data.pc_awaken_type;
			AddUnitCollectionData(uc);
		}
	}

	public void RemoveUnitData(uint gsn)
	{
		unitDatas.Remove(gsn);
	}

	public UnitData GetUnitData(uint gsn)
	{
		// Returns null when no unit has this gsn.
		return unitDatas.GetValueOrDefault(gsn);
	}

	/// <summary>
	/// Hands out the live dictionary, so a caller that changes it changes the stored units.
	/// </summary>
	public Dictionary<uint, UnitData> GetUnitDatas()
	{
		return unitDatas;
	}

	public UnitData GetLeaderUnitData()
	{
		// Returns the first unit whose lock state is LEADER, in dictionary order, or null when
		// none is marked.
		foreach (UnitData data in unitDatas.Values)
		{
			if (data.pc_lock_state == PC_LOCK_TYPE.LEADER)
				return data;
		}
		return null;
	}

	public List<ItemData> GetUnitEquippedItems(uint pcGsn)
	{
		return EquippedItems(itemDatas.Values, pcGsn);
	}

	/// <summary>
	/// Shared by the own, target, helper and friend lookups. A zero equip_target_gsn marks an item
	/// as unequipped elsewhere in this class, so passing 0 returns every unequipped item.
	/// </summary>
	static List<ItemData> EquippedItems(IEnumerable<ItemData> items, uint pcGsn)
	{
		List<ItemData> list = new List<ItemData>();
		if (items == null)
			return list;
		foreach (ItemData item in items)
		{
			if (item.equip_target_gsn == pcGsn)
				list.Add(item);
		}
		return list;
	}

	public void AddUnitCollectionData(UnitCollections data)
	{
		// An entry counts as a duplicate when both pc_id and pc_awaken_type match. Duplicates are
		// dropped and the first entry is kept.
		if (unitCollectionList.Find(u => u.pc_id == data.pc_id && u.pc_awaken_type == data.pc_awaken_type) == null)
			unitCollectionList.Add(data);
	}

	public void ClearItemDatas()
	{
		itemDatas.Clear();
	}

	/// <summary>
	/// Adds the item, or replaces the one with the same gsn (a transcended item comes back under its
	/// gsn with the first flag off, so the flags don't decide it).
	/// </summary>
	public void AddItemData(ItemData data, bool overwrite = true, bool newItem = false)
	{
		if (data == null)
			return;
		itemDatas[data.item_gsn] = data;
	}

	public void RemoveItemData(uint gsn)
	{
		itemDatas.Remove(gsn);
	}

	public ItemData GetItemData(uint gsn)
	{
		return itemDatas.GetValueOrDefault(gsn);
	}

	public Dictionary<uint, ItemData> GetItemDatas()
	{
		return itemDatas;
	}

	public List<ItemData> GetItemDataList()
	{
		// A copy of the values, so the caller may sort or change it without touching the store.
		return new List<ItemData>(itemDatas.Values);
	}

	/// <summary>
	/// True when an unequipped item of this id is in the inventory.
	/// </summary>
	public bool NotEquipComPareItem(uint itemId)
	{
		foreach (ItemData item in itemDatas.Values)
		{
			if (item.item_id == itemId && item.equip_target_gsn == 0)
				return true;
		}
		return false;
	}

	/// <summary>
	/// True when an unequipped item of the same id is better than the item with this gsn.
	/// </summary>
	public bool EquipComPareItem(uint gsn)
	{
		ItemData equipped = GetItemData(gsn);
		if (equipped == null)
			return false;
		// The equipped item can meet itself here only if it is unequipped, and then it is never
		// strictly better than itself.
		foreach (ItemData item in itemDatas.Values)
		{
			if (item.item_id != equipped.item_id || item.equip_target_gsn != 0)
				continue;
			// Star grade decides first and enchant grade breaks ties. With the equipped item at
			// star 3 and enchant 5, a free item at star 3 and enchant 6 counts as better, while
			// one at star 2 and enchant 10 does not.
			if (item.star_grade > equipped.star_grade || (item.star_grade == equipped.star_grade && item.enchant_grade > equipped.enchant_grade))
				return true;
		}
		return false;
	}

	/// <summary>
	/// True when an unequipped accessory is in the inventory for the accessory slot.
	/// </summary>
	public bool NotAccessoryComPareItem(int slotNum)
	{
		foreach (ItemData item in itemDatas.Values)
		{
			if (item.equip_target_gsn == 0 && item.IsAccessory())
				return true;
		}
		return false;
	}

	/// <summary>
	/// The item's stats as name and value, in the order the item screens show them: its main stat (the grade's
	/// ability with the enchant, as JoinItemStats adds it), its sub option (no name when it has none), then its
	/// main options from start.
	/// </summary>
	public List<EquipItemStatusInfo> GetItemStatusInfo(ItemData item, int start)
	{
		List<EquipItemStatusInfo> list = new List<EquipItemStatusInfo>();
		if (item == null)
			return list;
		// The grade row for this id and star grade gives the ability type of the main stat.
		EquipmentLowData.GradeInfo grade = LowDataMgr.GetEquipmentGradeData(item.item_id, item.star_grade);
		// Starts from empty stats so that only this item's contribution is collected.
		Dictionary<AbilityType, Kpro.Attribute> stats = GK_StatGenerator.GeneratorEmptyStats();
		GK_StatGenerator.JoinItemStats(ref stats, item);
		EquipItemStatusInfo mainStat = new EquipItemStatusInfo();
		mainStat.StatName = LowDataMgr.GetLocale(LowDataMgr.GetEquipmentAbilityInfo((ushort)grade.abilityType).stringId).title;
		// Only the "Equipment" entry of that ability is read.
		mainStat.StatValue = stats[(AbilityType)grade.abilityType].Find("Equipment").Value.ToString();
		list.Add(mainStat);
		EquipItemStatusInfo subOption = new EquipItemStatusInfo();
		// The value is still added when there is no sub option, so the list always has the main
		// stat at index 0 and the sub option at index 1.
		subOption.StatName = item.sub_opt_id != 0 ? LowDataMgr.GetLocale(item.sub_opt_id).title : string.Empty;
		subOption.StatValue = item.sub_opt_value.ToString();
		list.Add(subOption);
		if (item.main_opt_id_arr != null)
		{
			// Options before start are left out. Zero ids are skipped, so empty option slots add
			// no row.
			for (int i = start; i < item.main_opt_id_arr.Length; i++)
			{
				if (item.main_opt_id_arr[i] == 0)
					continue;
				EquipItemStatusInfo info = new EquipItemStatusInfo();
				info.StatName = LowDataMgr.GetLocale(item.main_opt_id_arr[i]).title;
				// An option whose value array is null or too short is shown as "0".
				info.StatValue = (item.main_opt_value_arr != null && i < item.main_opt_value_arr.Length) ? item.main_opt_value_arr[i].ToString() : "0";
				list.Add(info);
			}
		}
		return list;
	}

	/// <summary>
	/// Material counts come from the server as totals and replace the held count.
	/// </summary>
	public void AddMaterialItemData(MaterialItemData data)
	{
		if (data == null)
			return;
		// Keyed by the material id cast to uint, so the same id always replaces the held total.
		materialDatas[(uint)data.material_id] = data;
	}

	public void ClearMaterialItemDatas()
	{
		materialDatas.Clear();
	}

	public MaterialItemData GetMaterialItemData(int materialId)
	{
		return materialDatas.GetValueOrDefault((uint)materialId);
	}

	public void ClearBuildDatas()
	{
		buildDatas.Clear();
	}

	public void AddBuildData(BuildInfo data, bool overwrite = true)
	{
		if (data == null)
			return;
		// Same rule as units: with overwrite off, an existing building is kept.
		if (buildDatas.ContainsKey(data.building_id) && !overwrite)
			return;
		buildDatas[data.building_id] = data;
	}

	public BuildInfo GetBuildData(uint buildingId)
	{
		return buildDatas.GetValueOrDefault(buildingId);
	}

	public Dictionary<uint, BuildInfo> GetBuildDatas()
	{
		return buildDatas;
	}

	public void AddBuildTrains(BuildTrainsData data)
	{
		// Removing first keeps one training per unit, and the new entry moves to the end of the
		// list.
		BuildTrains.RemoveAll(t => t.pc_gsn == data.pc_gsn);
		BuildTrains.Add(data);
	}

	public void DeleteBuildTrains(uint pcGsn)
	{
		BuildTrains.RemoveAll(t => t.pc_gsn == pcGsn);
	}

	public void AddBuffData(BuffData data, bool overwrite = false)
	{
		if (data == null)
			return;
		// Keyed by buff_id. Unlike most Add methods here, overwrite defaults to false, so an
		// existing buff is kept unless the caller asks otherwise.
		int idx = buffDatas.FindIndex(b => b.buff_id == data.buff_id);
		if (idx < 0)
			buffDatas.Add(data);
		else if (overwrite)
			buffDatas[idx] = data;
	}
	#endregion

	#region Target, helper and friend units
	/// <summary>
	/// The opponent's data, set whole by SetTargetUnitData and dropped by ClearTargetUnitDatas.
	/// </summary>
	Dictionary<uint, UnitData> targetUnitDatas = new Dictionary<uint, UnitData>();
	List<BuildInfo> targetBuildDatas = new List<BuildInfo>();
	List<ItemData> targetItemDatas = new List<ItemData>();
	UnitData helperUnitData;
	List<BuildInfo> helperBuildDatas = new List<BuildInfo>();
	List<ItemData> helperItemDatas = new List<ItemData>();
	public FriendVisitData friendVisitInfo = new FriendVisitData();

	public void SetTargetUnitData(List<UnitData> units, List<BuildInfo> builds, List<ItemData> items)
	{
		targetUnitDatas.Clear();
		if (units != null)
		{
			// Keyed by pc_gsn, so when gsns repeat the last unit wins.
			foreach (UnitData unit in units)
				targetUnitDatas[unit.pc_gsn] = unit;
		}
		// The caller's lists are stored as given. A null becomes an empty list, so later Find
		// calls always have a list to search.
		targetBuildDatas = builds ?? new List<BuildInfo>();
		targetItemDatas = items ?? new List<ItemData>();
	}

	public void AddTargetUnitData(UnitData data)
	{
		targetUnitDatas[data.pc_gsn] = data;
	}

	public void ClearTargetUnitDatas()
	{
		targetUnitDatas.Clear();
		// New lists are assigned rather than cleared, so a list handed in earlier by a caller is
		// left as it was.
		targetBuildDatas = new List<BuildInfo>();
		targetItemDatas = new List<ItemData>();
	}

	public UnitData GetTargetUnitData(uint gsn)
	{
		return targetUnitDatas.GetValueOrDefault(gsn);
	}

	public BuildInfo GetTargetBuildData(uint buildingId)
	{
		return targetBuildDatas.Find(b => b.building_id == buildingId);
	}

	public List<ItemData> GetTargetUnitEquippedItems(uint pcGsn)
	{
		return EquippedItems(targetItemDatas, pcGsn);
	}

	public ItemData GetTargetUnitEquippedItem(uint itemGsn)
	{
		return targetItemDatas.Find(i => i.item_gsn == itemGsn);
	}

	public void SetHelperUnitData(UnitData unit, List<BuildInfo> builds, List<ItemData> items)
	{
		// Only one helper is held, and each call replaces it along with its buildings and items.
		helperUnitData = unit;
		helperBuildDatas = builds ?? new List<BuildInfo>();
		helperItemDatas = items ?? new List<ItemData>();
	}

	public UnitData GetHelperUnitData(uint gsn)
	{
		// Returns the helper only when the gsn matches it, otherwise null.
		return (helperUnitData != null && helperUnitData.pc_gsn == gsn) ? helperUnitData : null;
	}

	public BuildInfo GetHelperBuildData(uint buildingId)
	{
		return helperBuildDatas.Find(b => b.building_id == buildingId);
	}

	public List<ItemData> GetHelperUnitEquippedItems(uint pcGsn)
	{
		return EquippedItems(helperItemDatas, pcGsn);
	}

	public UnitData GetFriendUnitData(uint gsn)
	{
		// Friend lookups search friendVisitInfo's lists and return the first match, or null.
		return friendVisitInfo.unitDataList.Find(u => u.pc_gsn == gsn);
	}

	public BuildInfo GetFriendBuildData(uint buildingId)
	{
		return friendVisitInfo.buildDataList.Find(b => b.building_id == buildingId);
	}

	public ItemData GetFriendEquipItemData(uint itemGsn)
	{
		return friendVisitInfo.itemDataList.Find(i => i.item_gsn == itemGsn);
	}

	public List<ItemData> GetFriendUnitEquippedItems(uint pcGsn)
	{
		return EquippedItems(friendVisitInfo.itemDataList, pcGsn);
	}

	public List<ItemData> GetFriendUnitEquippedItems(UnitData unit)
	{
		return GetFriendUnitEquippedItems(unit.pc_gsn);
	}
	#endregion

	#region Stages, raids, decks
	public List<StageData> StageClearList = new List<StageData>();
	public List<StageData> RaidClearList = new List<StageData>();
	public List<uint> StageDeckList = new List<uint>();
	public List<uint> QuarryDeckList = new List<uint>();
	public List<uint> RaidDeckList = new List<uint>();
	public List<uint> GuildDeckList = new List<uint>();
	public List<uint> SecretDeckList = new List<uint>();
	public List<uint> pvpDeckList = new List<uint>();
	public List<uint> arenaDeckList = new List<uint>();
	public List<uint> InfinitetopDeckList = new List<uint>();
	public List<uint> honorDeckList = new List<uint>();
	public List<uint> worldBossAttackDeckList = new List<uint>();
	public eRaidType curRaidType;
	public int SingleStageLevel = 1;
	public bool bSecretDungeon;
	public bool AutoStageFailAndStart;
	public AutoStageData _AutoStageData = new AutoStageData();
	public List<uint> InGameBuffs = new List<uint>();
	public List<GachaDataGroup> stageReward_CardGacha;
	public List<GachaDataGroup> RaidRewardCardGacha;
	public List<GachaData> RaidRewards = new List<GachaData>();
	public List<GachaDataGroup> propDropItemList;
	public GachaDataGroup NewGachaData;
	public List<GachaDataGroup> NewGachaDataList = new List<GachaDataGroup>();
	public HotTimeMainData hot_time_ver;
	public PlayerSyncData PlayerSyncData;
	public byte InfiniteDifficulty = 1;
	public InfiniteMainInfo infiniteMainInfo = new InfiniteMainInfo();

	public void SetRaidClearStage(uint stageId)
	{
		// A stage is recorded once, and only its id is filled in.
		if (RaidClearList.Find(s => s.stage_id == stageId) != null)
			return;
		StageData data = new StageData();
		data.stage_id = stageId;
		RaidClearList.Add(data);
	}

	// Open within SecretDungeon_Time seconds of the account's last opening (last_ancient_open_dt, in milliseconds).
	public bool GetActiveSecretDungeon()
	{
		return userInfo.last_ancient_open_dt / 1000d + LowDataMgr.GetConfigValue("SecretDungeon_Time") > GameTimeSec;
	}

	public void AutoStartStageReset()
	{
		AutoStageFailAndStart = false;
		_AutoStageData.AllReset();
	}

	/// <summary>
	/// The in-game buffs chosen for the last start, kept for the next start.
	/// </summary>
	public List<uint> CheckInGameBuff()
	{
		// A copy, so a caller changing its choice does not change InGameBuffs.
		return new List<uint>(InGameBuffs);
	}

	public void AddInfiniteData(InfiniteInfo data, bool overwrite)
	{
		// Entries are keyed by map_level.
		int idx = infiniteMainInfo.infiniteInfoList.FindIndex(i => i.map_level == data.map_level);
		if (idx < 0)
			infiniteMainInfo.infiniteInfoList.Add(data);
		else if (overwrite)
			infiniteMainInfo.infiniteInfoList[idx] = data;
	}

	public int LastFloor(byte mapLevel)
	{
		InfiniteInfo info = infiniteMainInfo.infiniteInfoList.Find(i => i.map_level == mapLevel);
		// A map level with no record counts as zero floors cleared.
		return info == null ? 0 : info.last_clear_floor;
	}

	/// <summary>
	/// A floor is open when it is cleared or is the one after the last cleared floor.
	/// </summary>
	public bool CheckInfiniteClearStage(ushort floor, byte mapLevel)
	{
		// With floor 5 as the last clear, floors up to 6 are open. With no record, only floors 0
		// and 1 pass.
		return floor <= LastFloor(mapLevel) + 1;
	}

	/// <summary>
	/// Fills PlayerSyncData with this account's units in the given deck order, and the helper a stage start lent.
	/// </summary>
	public void SetSyncData(byte teamId, uint[] gsns)
	{
		// A fresh object on every call, so units from an earlier deck do not carry over.
		PlayerSyncData = new PlayerSyncData();
		PlayerSyncData.Init(teamId, Nickname);
		byte slot = 0;
		foreach (uint gsn in gsns)
		{
			UnitData unit = GetUnitData(gsn);
			// Gsns that are not held are skipped without using a slot, so the slots stay packed.
			// Gsns {10, 99, 12} with 99 missing fill slots 0 and 1.
			if (unit == null)
				continue;
			PlayerSyncData.SetUnit(teamId, Nickname, slot, gsn, unit.pc_id, unit.star_grade, unit.pc_exp, unit.pc_awaken_type, (byte)unit.pc_transcend_grade, GK_StatGenerator.GenerateTotalStats(gsn, teamId));
			slot++;
		}
		// The helper's stats are built from this NetData with its own gsn, and the final true is
		// passed to GenerateTotalStatsFromNetData.
		if (helperUnitData != null)
			PlayerSyncData.AddFriendUnit(Nickname, helperUnitData.pc_id, helperUnitData.star_grade, helperUnitData.pc_exp, helperUnitData.pc_awaken_type, (byte)helperUnitData.pc_transcend_grade, GK_StatGenerator.GenerateTotalStatsFromNetData(this, helperUnitData.pc_gsn, teamId, true));
	}

	/// <summary>
	/// The round (0..2, GuildMatchGameInfo's Round1..Round3) in which the unit fights: guild decks hold three units
	/// per round; a unit not in the deck fights in the first.
	/// </summary>
	public byte GetTeamRoundNumber(bool myTeam, uint gsn)
	{
		List<uint> deck = new List<uint>();
		if (myTeam)
		{
			// Uses the deck list itself, not a copy.
			deck = GuildDeckList;
		}
		else if (guildTargetDeffenseDeckInfo != null)
		{
			GuildDeckInfo d = guildTargetDeffenseDeckInfo;
			// The opponent's nine guild slots in order, so slots 1-3 are round 0, 4-6 round 1 and
			// 7-9 round 2.
			deck = new List<uint> { d.guild_pc_gsn_1, d.guild_pc_gsn_2, d.guild_pc_gsn_3, d.guild_pc_gsn_4, d.guild_pc_gsn_5, d.guild_pc_gsn_6, d.guild_pc_gsn_7, d.guild_pc_gsn_8, d.guild_pc_gsn_9 };
		}
		int idx = deck.IndexOf(gsn);
		// For example, index 4 gives 4 / 3 = 1, the second round. A gsn missing from the deck, or
		// an opponent deck that is null, gives 0.
		return idx < 0 ? (byte)0 : (byte)(idx / 3);
	}
	#endregion

	#region Quests, tickets, shop, events
	public Dictionary<uint, QuestData> QuestDic = new Dictionary<uint, QuestData>();
	public QuestCheckData QuestAddCheckData = new QuestCheckData();
	public List<QuestData> ClearSubTutorials = new List<QuestData>();
	public bool NewClearQuest;
	public Dictionary<DailyTicketType, DailyTicket> dailyTicketDic = new Dictionary<DailyTicketType, DailyTicket>();
	public List<AttendData> AttendsList = new List<AttendData>();
	public List<ShopData> shopInfoList = new List<ShopData>();
	public List<ProductInfo> EventProductList = new List<ProductInfo>();
	public List<ProductInfo> NetSurpriseProductList = new List<ProductInfo>();
	public List<ProductData> productInfoList = new List<ProductData>();
	public List<NetEventPackage> NetEventPackList = new List<NetEventPackage>();
	public List<SurpriseShopData> NetSurpriseShopList = new List<SurpriseShopData>();
	public List<ProductInfo> SurpriseShopList = new List<ProductInfo>();
	public Queue<NetEventPackage> eventPopupQue = new Queue<NetEventPackage>();
	public bool bEventPopupCheck;
	public double SurpriseLastRecvDt;
	public List<TreasureData> user_treasures = new List<TreasureData>();
	public List<GachaDataGroup> treasure_gachas;
	public List<MailData> mails = new List<MailData>();
	public bool NewMail;
	public bool NewFreeGacha;
	public List<HonorStoreInfo> HonorStoreList = new List<HonorStoreInfo>();
	public List<HonorStoreInfo> MagicStoreList = new List<HonorStoreInfo>();

	public bool isSurpriseShopInQueue
	{
		get { return SurpriseShopList.Count > 0; }
	}

	public void AddQuestData(QuestData data)
	{
		// Keyed by quest_id, so a newer copy of a quest always replaces the older one.
		QuestDic[data.quest_id] = data;
	}

	public DailyTicket GetDailyTicket(DailyTicketType type)
	{
		// Null when no ticket of this type has been stored.
		return dailyTicketDic.GetValueOrDefault(type);
	}

	public void AddShopData(ShopData data)
	{
		// Keyed by product_id and always replaced, with no overwrite flag.
		int idx = shopInfoList.FindIndex(s => s.product_id == data.product_id);
		if (idx < 0)
			shopInfoList.Add(data);
		else
			shopInfoList[idx] = data;
	}

	public void AddEventProductInfo(ProductInfo info, bool overwrite)
	{
		AddProduct(EventProductList, info, overwrite);
	}

	public void AddSurpriseProdcutInfo(ProductInfo info, bool overwrite)
	{
		AddProduct(NetSurpriseProductList, info, overwrite);
	}

	static void AddProduct(List<ProductInfo> list, ProductInfo info, bool overwrite)
	{
		// Event and surprise products are both keyed by product_gsn. With overwrite off, the first
		// copy stays.
		int idx = list.FindIndex(p => p.product_gsn == info.product_gsn);
		if (idx < 0)
			list.Add(info);
		else if (overwrite)
			list[idx] = info;
	}

	public void AddProductData(ProductData data, bool overwrite)
	{
		// A product is matched only when both product_gsn and package_id are equal.
		int idx = productInfoList.FindIndex(p => p.product_gsn == data.product_gsn && p.package_id == data.package_id);
		if (idx < 0)
			productInfoList.Add(data);
		else if (overwrite)
			productInfoList[idx] = data;
	}

	/// <summary>
	/// Moves the surprise products still on sale into SurpriseShopList.
	/// </summary>
	public void SurpriseShopListUpdate()
	{
		// Rebuilt from scratch each time, so products that have expired since the last call drop
		// out.
		SurpriseShopList.Clear();
		DateTime now = UIMgr.UnixTimeToDateTime(GameTimeSec);
		foreach (ProductInfo info in NetSurpriseProductList)
		{
			// Must expire strictly after the current game time to stay on sale.
			if (info.ProductExpireDt > now)
				SurpriseShopList.Add(info);
		}
	}

	public static bool isInTimeRange(DateTime start, DateTime end, DateTime now)
	{
		// Both ends are inclusive: a now equal to start or to end counts as inside.
		return start <= now && now <= end;
	}
	#endregion

	#region Pvp, arena, honor, world boss
	public PVPDeckInfo pvpDeffenseDeckInfo = new PVPDeckInfo();
	public PVPDeckInfo pvpTargetDeffenseDeckInfo = new PVPDeckInfo();
	public PvpMain pvpMainInfo = new PvpMain();
	public PvpTargetInfo pvpTargetInfo = new PvpTargetInfo();
	public uint PvpTotalUserCnt;
	public ArenaDeckInfo arenaDeffenseDeckInfo = new ArenaDeckInfo();
	public ArenaDeckInfo arenaTargetDeffenseDeckInfo = new ArenaDeckInfo();
	public PvpMain arenaMainInfo = new PvpMain();
	public PvpTargetInfo arenaTargetInfo = new PvpTargetInfo();
	public bool IsPvpArenaRevenge;
	public HonorDeckInfo honorDeffenseDeckInfo;
	public HonorMain honorMainInfo = new HonorMain();
	public HonorLatestRankMain honorLatestRank = new HonorLatestRankMain();
	public HonorTargetInfo targetHonorInfo = new HonorTargetInfo();
	public List<HonorTargetInfo> targetHonorInfoList;
	public WorldBossUserInfo worldBossUserInfo = new WorldBossUserInfo();
	public WorldBossResultData worldBossResultData = new WorldBossResultData();
	public List<WorldBossRankData> WorldBossBestList = new List<WorldBossRankData>();
	public List<WorldBossRankData> WorldBossTotalList = new List<WorldBossRankData>();
	public List<WorldBossRankData> WorldBossPastBestList = new List<WorldBossRankData>();
	public List<WorldBossRankData> WorldBossPastTotalList = new List<WorldBossRankData>();

	/// <summary>
	/// Keeps the honor match targets on this device, under the nickname.
	/// </summary>
	public void save_HonorMatchLocalData()
	{
		// Stored as TinyJSON text under the nickname plus "_HonorMatch", so each nickname on the
		// device keeps its own entry. Save writes PlayerPrefs to disk right away.
		PlayerPrefs.SetString(Nickname + "_HonorMatch", JSON.Dump(targetHonorInfoList));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// World boss entries made today, from the daily ticket.
	/// </summary>
	public static int getWorldBossJoinCount()
	{
		DailyTicket ticket = Immortal<NetData>.instance.GetDailyTicket(DailyTicketType.WorldBoss);
		// No ticket yet counts as zero entries.
		return ticket == null ? 0 : ticket.daily_ticket_cnt;
	}

	/// <summary>
	/// Free while free entries are left, then paid.
	/// </summary>
	public WorldBossPaidType getWorldBossTicketState(uint stageId)
	{
		int freeCount = (int)LowDataMgr.GetConfigValue("WorldBoss_Free_Count");
		// With a free count of 2 from config, one entry so far gives FREE and two give PAID.
		return getWorldBossJoinCount() < freeCount ? WorldBossPaidType.FREE : WorldBossPaidType.PAID;
	}
	#endregion

	#region Mine
	public bool is_mine;
	public int MineMatchCount;
	public float MineStartTime;
	public Dictionary<int, MineInfo> MineInfoDic = new Dictionary<int, MineInfo>();
	public Dictionary<int, MineInfo> MatchMineInfoDic = new Dictionary<int, MineInfo>();
	public Dictionary<uint, UnitData> MatchMineUnitInfoDic = new Dictionary<uint, UnitData>();
	public MineMatchLootAssetData MatchMingLootAssetInfo;
	public string MatchTargetName;
	public Dictionary<int, MineHistoryGroup> MineHistoryDic = new Dictionary<int, MineHistoryGroup>();

	public int MineOccupyCount
	{
		// Counts the mines held in MineInfoDic.
		get { return MineInfoDic.Count; }
	}

	public bool GetMineHistroyContains(int id)
	{
		return MineHistoryDic.ContainsKey(id);
	}

	public MineHistoryGroup GetMineHistroyData(int id)
	{
		// Null when no history group has this id.
		return MineHistoryDic.GetValueOrDefault(id);
	}
	#endregion

	#region Friends, chat, boards
	public List<FriendData> friendList = new List<FriendData>();
	public List<FriendTakeData> FriendTakeList = new List<FriendTakeData>();
	public List<RecommandFriendData> recommandFriendList = new List<RecommandFriendData>();
	public List<RecommandFriendData> SearchFriendList = new List<RecommandFriendData>();
	public List<FriendPvpvData> FriendPvpHistorys = new List<FriendPvpvData>();
	public bool NewFriendRequest;
	public bool NewFirendPvpHistory;
	public GuildChatInfo ChatConnectionInfo = new GuildChatInfo();
	public GuildChatInfo GuildChatConnectionInfo;
	public List<UnitBoardInfo> UnitBoardList = new List<UnitBoardInfo>();
	#endregion

	#region Guild
	public MyGuildInfo MyGuildInfoData = new MyGuildInfo();
	public GuildDeckInfo GuildDeckData;
	public GuildDeckInfo guildTargetDeffenseDeckInfo;
	public List<GuildData> ListOtherGuild = new List<GuildData>();
	public List<GuildData> LatelyGuildList = new List<GuildData>();
	public GuildData TempGuildData;
	public OtherGuildInfo OtherGuildData = new OtherGuildInfo();
	public List<GuildStandByData> GuildStandByList = new List<GuildStandByData>();
	public List<UnitBoardInfo> GuildBoardList = new List<UnitBoardInfo>();
	public bool GuildBoardListEnd;
	public bool GuildDonateHistoryEnd;
	public List<GuildBattleTerritoryData> GuildWarBattleList = new List<GuildBattleTerritoryData>();
	public List<GuildDefenseTerritoryData> GuildWarDefenseList = new List<GuildDefenseTerritoryData>();
	public List<GuildDefenseTerritoryData> GuildWarMyLandList = new List<GuildDefenseTerritoryData>();
	public List<GuildWarAttackerCampData> GuildWarAtkCampList = new List<GuildWarAttackerCampData>();
	public List<GuildWarDefenderCampData> GuildWarDefCampList = new List<GuildWarDefenderCampData>();
	public List<GuildWarAttackerCampData> OtherAtkCampList = new List<GuildWarAttackerCampData>();
	public List<GuildWarRankData> GuildWarRankList = new List<GuildWarRankData>();
	public List<int> CampIdList = new List<int>();
	public GuildReceveData GuildReceveInfo = new GuildReceveData();
	public GuildWarPaidType GuildWarTicketPaidRuby;

	/// <summary>
	/// Static, so these guild war fields are shared across the process and survive anything that
	/// resets the instance fields.
	/// </summary>
	public static List<GuildBuffData> GW_TargetBuffList;
	public static GuildData GW_TargetGuild;
	public static GuildDefenseTerritoryData GW_DefLandData;
	public static GuildLowData.LandDataInfo GW_LandInfo;
	public static GuildWarAttackerCampData GW_CamperData;
	public static string GW_CamperName;
	public static int GW_CamperLevel;
	public static bool GW_IsBot;

	public static bool EmptyGuild
	{
		// A zero join_guild_gsn means no guild.
		get { return Immortal<NetData>.instance.userInfo.join_guild_gsn == 0; }
	}

	/// <summary>
	/// A join request was sent but the guild has not accepted it yet.
	/// </summary>
	public static bool JoinWaitGuild
	{
		// Requires a guild gsn with position 0. An empty guild gsn never counts as waiting.
		get { return Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position == 0 && !EmptyGuild; }
	}

	public bool GuildNewJoiner
	{
		get { return GuildStandByList.Count > 0; }
	}

	public int GetSubMasterCount()
	{
		return MyGuildInfoData.Guild_Manager_Cnt;
	}

	public void GuildDataClear()
	{
		// Clears the guild state held on this object. The deck and chat connection become null, so
		// readers must check them.
		MyGuildInfoData.Clear();
		GuildStandByList.Clear();
		GuildBoardList.Clear();
		GuildDeckData = null;
		GuildChatConnectionInfo = null;
	}

	public void AddGuildBuffData(GuildBuffData data, bool overwrite)
	{
		List<GuildBuffData> list = MyGuildInfoData.guildBuffList;
		// Keyed by guild_buff_id within MyGuildInfoData's own list.
		int idx = list.FindIndex(b => b.guild_buff_id == data.guild_buff_id);
		if (idx < 0)
			list.Add(data);
		else if (overwrite)
			list[idx] = data;
	}

	public void AddGuildBattleTerrData(GuildBattleTerritoryData data, bool overwrite = true)
	{
		// When a territory exists, it is updated in place through Set, so references held
		// elsewhere see the change. The defense and camp lists below replace the element instead.
		int idx = GuildWarBattleList.FindIndex(t => t.territory_id == data.territory_id);
		if (idx < 0)
			GuildWarBattleList.Add(data);
		else if (overwrite)
			GuildWarBattleList[idx].Set(data);
	}

	public void AddGuildDefenseTerrData(GuildDefenseTerritoryData data, bool overwrite = true)
	{
		int idx = GuildWarDefenseList.FindIndex(t => t.territory_id == data.territory_id);
		if (idx < 0)
			GuildWarDefenseList.Add(data);
		else if (overwrite)
			GuildWarDefenseList[idx] = data;
	}

	public void AddGuildCampData(GuildWarAttackerCampData data, bool overwrite = true)
	{
		// A camp is matched by territory_id and camp_id together.
		int idx = GuildWarAtkCampList.FindIndex(c => c.territory_id == data.territory_id && c.camp_id == data.camp_id);
		if (idx < 0)
			GuildWarAtkCampList.Add(data);
		else if (overwrite)
			GuildWarAtkCampList[idx] = data;
	}

	/// <summary>
	/// The guild's own territories, from the defense list, for the pve mode.
	/// </summary>
	public void SetGuildWarMyLandIdsForPveMode(List<uint> territoryIds)
	{
		// Cleared first, so a null list leaves no territories.
		GuildWarMyLandList.Clear();
		if (territoryIds == null)
			return;
		foreach (uint id in territoryIds)
		{
			// Ids missing from the defense list still get an entry that holds only the id. The
			// order of the ids is kept, and a repeated id gives a repeated entry.
			GuildDefenseTerritoryData data = GuildWarDefenseList.Find(t => t.territory_id == id);
			if (data == null)
			{
				data = new GuildDefenseTerritoryData();
				data.territory_id = id;
			}
			GuildWarMyLandList.Add(data);
		}
	}

	/// <summary>
	/// The territories held by this guild, at most count of them.
	/// </summary>
	public List<GuildDefenseTerritoryData> GetOccupiedTerritoryData(int count)
	{
		uint myGuild = MyGuildInfoData.guildData.guild_gsn;
		// FindAll returns a new list, so trimming it leaves GuildWarDefenseList unchanged.
		List<GuildDefenseTerritoryData> list = GuildWarDefenseList.FindAll(t => t.guild_gsn == myGuild);
		// Keeps the first count entries in defense list order. With 5 held and a count of 3, the
		// last 2 are removed.
		if (list.Count > count)
			list.RemoveRange(count, list.Count - count);
		return list;
	}
	#endregion
}
