/*
 * Owns every design table as a static instance and answers lookups from them through static
 * getters. LoadLowDataALL rebuilds the tables and runs each loader in a fixed order while
 * reporting progress. It then registers each table's converter in the same order. Next it starts
 * the asset download unless NotAssetLoad is set, and last it calls LowdataLoadEndCB. Before the
 * first load, the getters read the objects made by the static initializers. Dictionary tables
 * answer through GetValueOrDefault, and list tables through a linear Find or FindAll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

/// <summary>
/// Holds every design table once JsonLoader has the files, and answers the lookups the screens
/// make. Each getter returns null (or an empty list) when the table has no matching row.
/// </summary>
public class LowDataMgr : Immortal<LowDataMgr>
{
	/// <summary>
	/// Bundles a unit's base, grade and ability rows with its transcend level. Any of the rows may
	/// be null when the table lacks it.
	/// </summary>
	public class UnitCompositionData
	{
		public UnitLowData.DataInfo dataInfo;
		public UnitLowData.GradeInfo gradeInfo;
		public UnitLowData.AbilityInfo abilityInfo;
		public byte Transcend;
	}

	public class NpcCompositionData
	{
		public UnitLowData.EnemyInfo Info;
		public UnitLowData.AbilityInfo abilityInfo;
	}

	/// <summary>
	/// Each table is also created here, so a getter called before LoadLowDataALL finds an object
	/// rather than null.
	/// </summary>
	static LocaleLowData _LocaleLowData = new LocaleLowData();
	static LoadingLowData _LoadingLowData = new LoadingLowData();
	static BanWordLowData _BanWordLowData = new BanWordLowData();
	static AILowData _AILowData = new AILowData();
	static GuildLowData _GuildLowData = new GuildLowData();
	static InfiniteLowData _InfiniteLowData = new InfiniteLowData();
	static ItemLowData _ItemLowData = new ItemLowData();
	static ResourceLowData _ResourceLowData = new ResourceLowData();
	static SkillTablesLowData _SkillTablesLowData = new SkillTablesLowData();
	static StageLowData _StageLowData = new StageLowData();
	static StoreLowData _StoreLowData = new StoreLowData();
	static UnitLowData _UnitLowData = new UnitLowData();
	static EquipmentLowData _EquipmentLowData = new EquipmentLowData();
	static RaidLowData _RaidLowData = new RaidLowData();
	static QuestLowData _QuestLowData = new QuestLowData();
	static BuildLowData _BuildLowData = new BuildLowData();
	static MailLowData _MailLowData = new MailLowData();
	static WorldBossLowData _WorldBossLowData = new WorldBossLowData();
	static GachaLowData _GachaLowData = new GachaLowData();
	static ExpLowData _ExpLowData = new ExpLowData();
	static DailyCheckLowData _DailyCheckLowData = new DailyCheckLowData();
	static TrapLowData _TrapLowData = new TrapLowData();
	static PvPHonorLowData _PvPHonorLowData = new PvPHonorLowData();
	static EventLowData _EventLowData = new EventLowData();
	static GemLowData _GemLowData = new GemLowData();

	/// <summary>
	/// The Config table: one float per name (rows name_c, value_f in Config_Data.json).
	/// </summary>
	static Dictionary<string, float> ConfigDic = new Dictionary<string, float>();

	/// <summary>
	/// Set by the converter tool, which only needs the tables and not the asset download.
	/// </summary>
	public bool NotAssetLoad = false;
	/// <summary>
	/// Called once at the very end of LoadLowDataALL, after SetLocaclVersionInfo has returned.
	/// </summary>
	public Action LowdataLoadEndCB;
	/// <summary>
	/// Each table's LowDataConverter, in load order. Filled by LoadLowDataALL.
	/// </summary>
	public List<Action<Action<List<string>>>> LowDataConverters = new List<Action<Action<List<string>>>>();

	public void LoadLowDataALL(Action<float, string> _progress)
	{
		// New instances each run, so a reload never adds rows into tables already filled. Without
		// this, the JSON loaders would throw on the first repeated key.
		_LocaleLowData = new LocaleLowData();
		_LoadingLowData = new LoadingLowData();
		_BanWordLowData = new BanWordLowData();
		_AILowData = new AILowData();
		_GuildLowData = new GuildLowData();
		_InfiniteLowData = new InfiniteLowData();
		_ItemLowData = new ItemLowData();
		_ResourceLowData = new ResourceLowData();
		_SkillTablesLowData = new SkillTablesLowData();
		_StageLowData = new StageLowData();
		_StoreLowData = new StoreLowData();
		_UnitLowData = new UnitLowData();
		_EquipmentLowData = new EquipmentLowData();
		_RaidLowData = new RaidLowData();
		_QuestLowData = new QuestLowData();
		_BuildLowData = new BuildLowData();
		_MailLowData = new MailLowData();
		_WorldBossLowData = new WorldBossLowData();
		_GachaLowData = new GachaLowData();
		_ExpLowData = new ExpLowData();
		_DailyCheckLowData = new DailyCheckLowData();
		_TrapLowData = new TrapLowData();
		_PvPHonorLowData = new PvPHonorLowData();
		_EventLowData = new EventLowData();
		_GemLowData = new GemLowData();

		// The loaders run in this order, with LoadConfig last after every table.
		List<Action> loaders = new List<Action>();
		loaders.Add(_LocaleLowData.LoadLowData);
		loaders.Add(_LoadingLowData.LoadLowData);
		loaders.Add(_BanWordLowData.LoadLowData);
		loaders.Add(_AILowData.LoadLowData);
		loaders.Add(_GuildLowData.LoadLowData);
		loaders.Add(_InfiniteLowData.LoadLowData);
		loaders.Add(_ItemLowData.LoadLowData);
		loaders.Add(_ResourceLowData.LoadLowData);
		loaders.Add(_SkillTablesLowData.LoadLowData);
		loaders.Add(_StageLowData.LoadLowData);
		loaders.Add(_StoreLowData.LoadLowData);
		loaders.Add(_UnitLowData.LoadLowData);
		loaders.Add(_EquipmentLowData.LoadLowData);
		loaders.Add(_RaidLowData.LoadLowData);
		loaders.Add(_QuestLowData.LoadLowData);
		loaders.Add(_BuildLowData.LoadLowData);
		loaders.Add(_MailLowData.LoadLowData);
		loaders.Add(_WorldBossLowData.LoadLowData);
		loaders.Add(_GachaLowData.LoadLowData);
		loaders.Add(_ExpLowData.LoadLowData);
		loaders.Add(_DailyCheckLowData.LoadLowData);
		loaders.Add(_TrapLowData.LoadLowData);
		loaders.Add(_PvPHonorLowData.LoadLowData);
		loaders.Add(_EventLowData.LoadLowData);
		loaders.Add(_GemLowData.LoadLowData);
		loaders.Add(LoadConfig);

		// Progress is the fraction of loaders done. With the 26 loaders here, the first reports
		// 1/26 ≈ 0.038 and the last reports exactly 1.
		for (int i = 0; i < loaders.Count; i++)
		{
			loaders[i]();
			if (_progress != null)
			{
				_progress((i + 1) / (float)loaders.Count, "게임 준비 중");
			}
		}

		// Cleared first so repeated loads do not stack converters. The delegates are bound to this
		// run's table instances, so the list must be rebuilt whenever the instances are recreated.
		LowDataConverters.Clear();
		LowDataConverters.Add(_LocaleLowData.LowDataConverter);
		LowDataConverters.Add(_LoadingLowData.LowDataConverter);
		LowDataConverters.Add(_BanWordLowData.LowDataConverter);
		LowDataConverters.Add(_AILowData.LowDataConverter);
		LowDataConverters.Add(_GuildLowData.LowDataConverter);
		LowDataConverters.Add(_InfiniteLowData.LowDataConverter);
		LowDataConverters.Add(_ItemLowData.LowDataConverter);
		LowDataConverters.Add(_ResourceLowData.LowDataConverter);
		LowDataConverters.Add(_SkillTablesLowData.LowDataConverter);
		LowDataConverters.Add(_StageLowData.LowDataConverter);
		LowDataConverters.Add(_StoreLowData.LowDataConverter);
		LowDataConverters.Add(_UnitLowData.LowDataConverter);
		LowDataConverters.Add(_EquipmentLowData.LowDataConverter);
		LowDataConverters.Add(_RaidLowData.LowDataConverter);
		LowDataConverters.Add(_QuestLowData.LowDataConverter);
		LowDataConverters.Add(_BuildLowData.LowDataConverter);
		LowDataConverters.Add(_MailLowData.LowDataConverter);
		LowDataConverters.Add(_WorldBossLowData.LowDataConverter);
		LowDataConverters.Add(_GachaLowData.LowDataConverter);
		LowDataConverters.Add(_ExpLowData.LowDataConverter);
		LowDataConverters.Add(_DailyCheckLowData.LowDataConverter);
		LowDataConverters.Add(_TrapLowData.LowDataConverter);
		LowDataConverters.Add(_PvPHonorLowData.LowDataConverter);
		LowDataConverters.Add(_EventLowData.LowDataConverter);
		LowDataConverters.Add(_GemLowData.LowDataConverter);
		LowDataConverters.Add(ConfigConverter);

		// The game goes on to the asset download; the converter tool stops here.
		if (!NotAssetLoad)
		{
			// The same progress callback is passed on, so progress reporting carries into the
			// download step.
			Singleton<AssetDownLoad>.instance.SetLocaclVersionInfo(_progress);
		}

		if (LowdataLoadEndCB != null)
		{
			LowdataLoadEndCB();
		}
	}

	void LoadConfig()
	{
		// A fresh dictionary, so a repeated load cannot collide with old names. In the JSON path a
		// name repeated within the file still throws.
		ConfigDic = new Dictionary<string, float>();
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Config_Data.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				// Names come from .str, and values parse with the invariant culture like the other
				// float tables.
				ConfigDic.Add(jsonObject[i]["name_c"].str, float.Parse(jsonObject[i]["value_f"].ToString(), CultureInfo.InvariantCulture));
			}
		}
		else
		{
			ConfigDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<string, float>>("Config_Data_Binary.json");
		}
	}

	/// <summary>
	/// Same contract as the table converters: save the file, then report its one name to CB.
	/// </summary>
	void ConfigConverter(Action<List<string>> CB)
	{
		List<string> binaryFileList = new List<string>();
		binaryFileList.Add("Config_Data_Binary.json");
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<string, float>>("Config_Data_Binary.json", ConfigDic);
		CB(binaryFileList);
	}

	/// <summary>
	/// A name missing from the Config table reads as 0.
	/// </summary>
	public static float GetConfigValue(string name)
	{
		// A missing name yields 0f. A null name throws inside the dictionary lookup.
		return ConfigDic.GetValueOrDefault(name);
	}

	#region Locale

	/// <summary>
	/// The Locale table holds one language, so GameDefine.LanaugeType does not change the result.
	/// </summary>
	public static LocaleLowData.DataInfo GetLocale(uint id)
	{
		return _LocaleLowData.DataInfoDic.GetValueOrDefault(id);
	}

	public static LocaleLowData.QuestInfo GetQuestLocale(uint questId)
	{
		return _LocaleLowData.QuestInfoDic.GetValueOrDefault(questId);
	}

	#endregion

	#region BanWord

	/// <summary>
	/// Relies on GetBanNickWordCheck returning string.Empty, never null, when nothing matches. A
	/// null text throws inside Contains.
	/// </summary>
	public static bool BanNickWordCheck(string text)
	{
		return GetBanNickWordCheck(text) != string.Empty;
	}

	/// <summary>
	/// Returns the first banned nick word the text contains, or an empty string.
	/// </summary>
	public static string GetBanNickWordCheck(string text)
	{
		// The scan follows dictionary enumeration order and stops at the first hit. With both "ab"
		// and "abc" banned, that order decides which one is returned. Matching is a case-sensitive
		// substring test. Empty ban words are skipped, since every string contains the empty
		// string.
		foreach (BanWordLowData.NickInfo info in _BanWordLowData.NickInfoDic.Values)
		{
			if (!string.IsNullOrEmpty(info.banWord) && text.Contains(info.banWord))
			{
				return info.banWord;
			}
		}
		return string.Empty;
	}

	#endregion

	#region AI

	public static AILowData.ActionInfo GetAIActionInfo(uint id)
	{
		// First row in list order with that id, or null.
		return _AILowData.ActionInfoList.Find(info => info.id == id);
	}

	public static List<AILowData.BehaviorAiInfo> GetBehaviorAiInfo(uint groupId)
	{
		// A new list each call, empty when the group has no rows.
		return _AILowData.BehaviorAiInfoList.FindAll(info => info.groupId == groupId);
	}

	#endregion

	#region Resource

	public static ResourceLowData.AniInfo GetAniResourceData(uint id)
	{
		return _ResourceLowData.AniInfoDic.GetValueOrDefault(id);
	}

	public static ResourceLowData.UnitInfo GetUnitResourceData(uint id)
	{
		return _ResourceLowData.UnitInfoDic.GetValueOrDefault(id);
	}

	public static ResourceLowData.SoundInfo GetSoundResourceData(uint id)
	{
		return _ResourceLowData.SoundInfoDic.GetValueOrDefault(id);
	}

	public static ResourceLowData.DummyInfo GetUnitDummyData(uint id)
	{
		return _ResourceLowData.DummyInfoDic.GetValueOrDefault(id);
	}

	#endregion

	#region Item, Store, Mail

	public static ItemLowData.DataInfo GetItemLowdata(uint id)
	{
		return _ItemLowData.DataInfoDic.GetValueOrDefault(id);
	}

	public static StoreLowData.DataInfo GetStoreData(uint storeId)
	{
		return _StoreLowData.DataInfoDic.GetValueOrDefault(storeId);
	}

	/// <summary>
	/// Returns the live table, not a copy, as do the other getters that hand back a table's
	/// dictionary or list. A caller that edits the result changes it for every later lookup.
	/// </summary>
	public static Dictionary<uint, StoreLowData.DataInfo> GetStoreDic()
	{
		return _StoreLowData.DataInfoDic;
	}

	public static Dictionary<uint, StoreLowData.GuildInfo> GetGuildShopDic()
	{
		return _StoreLowData.GuildInfoDic;
	}

	public static MailLowData.DataInfo GetMailData(ushort index)
	{
		return _MailLowData.DataInfoDic.GetValueOrDefault(index);
	}

	#endregion

	#region Stage, Infinite, Raid, WorldBoss

	public static StageLowData.DataInfo GetStage(uint stageId)
	{
		return _StageLowData.DataInfoDic.GetValueOrDefault(stageId);
	}

	// The stage's npc placement rows, in file order.
	public static List<StageLowData.NpcPostingInfo> GetStageNpcPostingList(uint stageId)
	{
		// Empty list when the stage has no placements.
		return _StageLowData.NpcPostingInfoList.FindAll(info => info.stageId == stageId);
	}

	public static Dictionary<uint, StageLowData.BossIntroInfo> GetStageBossInfoDic()
	{
		return _StageLowData.BossIntroInfoDic;
	}

	/// <summary>
	/// A stage is a boss stage when it has a boss intro row.
	/// </summary>
	public static bool GetBossStageIdx(uint stageId)
	{
		return _StageLowData.BossIntroInfoDic.ContainsKey(stageId);
	}

	public static List<StageLowData.BuffInfo> GetStageBuffList()
	{
		return _StageLowData.BuffInfoList;
	}

	public static InfiniteLowData.DataInfo GetInfiniteStageData(uint id)
	{
		// Linear search; first match in list order, or null.
		return _InfiniteLowData.DataInfoList.Find(info => info.id == id);
	}

	/// <summary>
	/// The stages of one difficulty (mapLevel) on one page (group).
	/// </summary>
	public static List<InfiniteLowData.DataInfo> GetInfininteStagePageList(byte mapLevel, byte group)
	{
		// Both bytes must match; results keep table order.
		return _InfiniteLowData.DataInfoList.FindAll(info => info.mapLevel == mapLevel && info.group == group);
	}

	public static RaidLowData.DataInfo GetRaidData(uint id)
	{
		return _RaidLowData.DataInfoDic.GetValueOrDefault(id);
	}

	public static RaidLowData.SecretDataInfo GetSecretRaidData(uint id)
	{
		return _RaidLowData.SecretDataInfoDic.GetValueOrDefault(id);
	}

	// The unit a tower floor puts in slot unitNum of spawn group groupNo, or null.
	public static InfiniteLowData.PostingInfo GetInfinitePosting(uint stageId, uint groupNo, uint unitNum)
	{
		// All three keys must match; first match in table order.
		return _InfiniteLowData.PostingInfoList.Find(info => info.stageId == stageId && info.groupNo == groupNo && info.unitNum == unitNum);
	}

	public static List<RaidLowData.DataInfo> GetRaidDataList()
	{
		// Copies the values into a new list, so callers can sort or edit it without touching the
		// table. Order is the dictionary's enumeration order.
		return new List<RaidLowData.DataInfo>(_RaidLowData.DataInfoDic.Values);
	}

	public static List<RaidLowData.SecretDataInfo> GetSecretRaidDataList()
	{
		return new List<RaidLowData.SecretDataInfo>(_RaidLowData.SecretDataInfoDic.Values);
	}

	public static RaidLowData.BossInfo GetRaidBossData(uint raidId)
	{
		return _RaidLowData.BossInfoDic.GetValueOrDefault(raidId);
	}

	public static WorldBossLowData.DataInfo GetWorldBossData(uint stageId)
	{
		return _WorldBossLowData.DataInfoDic.GetValueOrDefault(stageId);
	}

	public static List<WorldBossLowData.DataInfo> GetWorldBossDataList()
	{
		return new List<WorldBossLowData.DataInfo>(_WorldBossLowData.DataInfoDic.Values);
	}

	public static WorldBossLowData.PatternValueInfo GetWorldBossPatternData(int id)
	{
		// The int id is cast to uint, so -1 becomes 4294967295 and finds nothing unless that key
		// exists.
		return _WorldBossLowData.PatternValueInfoDic.GetValueOrDefault((uint)id);
	}

	public static TrapLowData.DataInfo GetTrapData(uint id)
	{
		return _TrapLowData.DataInfoDic.GetValueOrDefault(id);
	}

	#endregion

	#region Quest

	public static QuestLowData.DataInfo GetQuestData(uint questId)
	{
		return _QuestLowData.DataInfoDic.GetValueOrDefault(questId);
	}

	public static Dictionary<uint, QuestLowData.DataInfo> GetQuestDatas()
	{
		return _QuestLowData.DataInfoDic;
	}

	/// <summary>
	/// Builds a new dictionary of only the quests whose group matches, keyed as in the table. It is
	/// empty when none match.
	/// </summary>
	public static Dictionary<uint, QuestLowData.DataInfo> GetQuestGroup(uint group)
	{
		Dictionary<uint, QuestLowData.DataInfo> result = new Dictionary<uint, QuestLowData.DataInfo>();
		foreach (KeyValuePair<uint, QuestLowData.DataInfo> pair in _QuestLowData.DataInfoDic)
		{
			if (pair.Value.group == group)
			{
				result.Add(pair.Key, pair.Value);
			}
		}
		return result;
	}

	#endregion

	#region Unit

	public static Dictionary<uint, UnitLowData.DataInfo> UnitDataDic
	{
		get { return _UnitLowData.DataInfoDic; }
	}

	public static UnitLowData.DataInfo GetUnitData(uint id)
	{
		return _UnitLowData.DataInfoDic.GetValueOrDefault(id);
	}

	/// <summary>
	/// The grade row of a unit at its default grade with the given awaken state.
	/// </summary>
	public static UnitLowData.GradeInfo GetUnitGradeInfo(uint id, int awaken = 0)
	{
		// Example: awaken 1 for a unit whose defaultGrade is 3 looks up the (id, 3, 1) grade row.
		// An unknown id returns null before the grade lookup.
		UnitLowData.DataInfo data = GetUnitData(id);
		if (data == null)
		{
			return null;
		}
		return GetUnitGradeData(id, data.defaultGrade, (uint)awaken);
	}

	public static UnitLowData.GradeInfo GetUnitGradeData(uint id, int grade, uint awaken)
	{
		// Grade rows are matched on groupId against the unit id, then exact grade and awaken;
		// first match wins.
		return _UnitLowData.GradeInfoList.Find(info => info.groupId == id && info.grade == grade && info.awaken == awaken);
	}

	public static UnitLowData.TranscendInfo GetTranscendInfo(byte transcendLevel, uint id)
	{
		// Takes the transcend level first and the unit id second, the reverse of most getters
		// here.
		return _UnitLowData.TranscendInfoList.Find(info => info.groupId == id && info.transcendLevel == transcendLevel);
	}

	// The awaken cost of a unit kind: the row of its property and default grade.
	public static UnitLowData.AwakencostInfo GetUnitAwakenCost(UnitLowData.DataInfo data)
	{
		// data must not be null, since the match reads its property and defaultGrade.
		return _UnitLowData.AwakencostInfoList.Find(info => info.property == data.property && info.defaultGrade == data.defaultGrade);
	}

	public static UnitLowData.AbilityInfo GetUnitAbilityData(uint id)
	{
		return _UnitLowData.AbilityInfoDic.GetValueOrDefault(id);
	}

	public static UnitLowData.PerLevelUpInfo GetUnitPerLevelUpData(uint id)
	{
		return _UnitLowData.PerLevelUpInfoDic.GetValueOrDefault(id);
	}

	public static UnitLowData.EnemyInfo GetUnitOfEnemyData(uint id)
	{
		return _UnitLowData.EnemyInfoDic.GetValueOrDefault(id);
	}

	/// <summary>
	/// The set bonuses of a set that are active with itemCount pieces worn.
	/// </summary>
	public static List<UnitLowData.EquipmentSetInfo> GetUnitEquipmentSet(uint setId, int itemCount)
	{
		// Returns every tier whose count is at or below the worn pieces. With tiers at 2 and 4
		// pieces, wearing 3 returns only the 2-piece row, and wearing 4 returns both.
		return _UnitLowData.EquipmentSetInfoList.FindAll(info => info.groupId == setId && info.count <= itemCount);
	}

	public static Dictionary<uint, UnitLowData.RelationInfo> GetRelationDic()
	{
		return _UnitLowData.RelationInfoDic;
	}

	/// <summary>
	/// Each part is looked up on its own, so one missing row leaves that field null while the
	/// others are still set.
	/// </summary>
	public static UnitCompositionData GetCompositionDataOfUnit(uint id, int grade, uint awaken, byte transcend)
	{
		UnitCompositionData data = new UnitCompositionData();
		data.dataInfo = GetUnitData(id);
		data.gradeInfo = GetUnitGradeData(id, grade, awaken);
		data.abilityInfo = GetUnitAbilityData(id);
		data.Transcend = transcend;
		return data;
	}

	/// <summary>
	/// The level cap of an owned unit: its transcend row's cap when it has one, else its grade's.
	/// </summary>
	public static byte GetMaxLevel(NetData.UnitData unitData)
	{
		// Example: with transcend grade 2 and a row for it, that row's maxLevel is the cap. With
		// no transcend row, the grade row for star_grade and awaken type decides. With no grade
		// row either, the cap is 0.
		UnitLowData.TranscendInfo trans = GetTranscendInfo((byte)unitData.pc_transcend_grade, unitData.pc_id);
		if (trans != null)
		{
			return trans.maxLevel;
		}
		UnitLowData.GradeInfo grade = GetUnitGradeData(unitData.pc_id, unitData.star_grade, (uint)unitData.pc_awaken_type);
		return grade != null ? grade.maxLevel : (byte)0;
	}

	#endregion

	#region Skill

	/// <summary>
	/// Star grade that opens skill slot 1 to 4 (Config SkillSlot_OpenGrade_n).
	/// </summary>
	public static int GetUnitSkillSlotGrade(int slot)
	{
		// Builds the keys SkillSlot_OpenGrade_1 to _4 and truncates the float. A missing key reads
		// as 0, which opens that slot at every grade of 0 or above.
		return (int)GetConfigValue("SkillSlot_OpenGrade_" + slot);
	}

	public static int GetUnitSkillSlotCount(int grade)
	{
		int count = 0;
		// Each slot is tested on its own, so Config need not list the open grades in rising order.
		// Example: open grades 1, 3, 5, 7 at grade 5 give 3 slots.
		for (int slot = 1; slot <= 4; slot++)
		{
			if (GetUnitSkillSlotGrade(slot) <= grade)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// A unit's active skills by skillIdx. Without allSlot, only the slots open at that grade.
	/// </summary>
	public static List<SkillTablesLowData.ActionInfo> GetSkillActions(uint unitId, int grade, bool allSlot = false)
	{
		int slotCount = GetUnitSkillSlotCount(grade);
		// skillIdx 0 is always left out; allSlot only drops the slot limit. Example: with 2 open
		// slots, only skillIdx 1 and 2 are kept.
		List<SkillTablesLowData.ActionInfo> list = _SkillTablesLowData.ActionInfoList.FindAll(info => info.unitIdx == unitId && info.skillIdx != 0 && (allSlot || info.skillIdx <= slotCount));
		// Sorting gives a fixed skillIdx order whatever the table order.
		list.Sort((a, b) => a.skillIdx.CompareTo(b.skillIdx));
		return list;
	}

	public static SkillTablesLowData.ActionInfo GetSkillAction(uint unitId, int skillIdx)
	{
		// Unlike GetSkillActions, this applies no grade limit and can return a skillIdx 0 row.
		return _SkillTablesLowData.ActionInfoList.Find(info => info.unitIdx == unitId && info.skillIdx == skillIdx);
	}

	// The abilities a unit's skill applies, in table order.
	public static List<SkillTablesLowData.AbilityInfo> GetSkillAbilities(uint unitId, uint skillIdx)
	{
		return _SkillTablesLowData.AbilityInfoList.FindAll(info => info.unitIdx == unitId && info.skillIdx == skillIdx);
	}

	public static SkillTablesLowData.BuffInfo GetSkillBuff(uint idx)
	{
		return _SkillTablesLowData.BuffInfoDic.GetValueOrDefault(idx);
	}

	public static List<SkillTablesLowData.LevelInfo> GetSkillLevelData(uint unitId, uint skillIdx)
	{
		return _SkillTablesLowData.LevelInfoList.FindAll(info => info.unitIdx == unitId && info.skillIdx == skillIdx);
	}

	public static List<SkillTablesLowData.AwakenInfo> GetSkillPassiveData(uint unitId)
	{
		return _SkillTablesLowData.AwakenInfoList.FindAll(info => info.unitId == unitId);
	}

	/// <summary>
	/// The name of the ability a passive raises, from the equipment ability names.
	/// </summary>
	public static string GetSkillPassiveTypeName(byte passiveType)
	{
		// passiveType widens to ushort to key the equipment ability table. A missing ability or
		// locale row gives an empty string.
		EquipmentLowData.AbilityInfo ability = GetEquipmentAbilityInfo(passiveType);
		if (ability == null)
		{
			return string.Empty;
		}
		LocaleLowData.DataInfo locale = GetLocale(ability.stringId);
		return locale != null ? locale.title : string.Empty;
	}

	/// <summary>
	/// A unit's skills open at the grade: actions by skillIdx, abilities grouped by skillIdx.
	/// </summary>
	public static NetData.SkillDataGrop GetSkillDataGrop(uint unitId, int grade)
	{
		NetData.SkillDataGrop group = new NetData.SkillDataGrop();
		// Takes the same filtered, sorted actions as GetSkillActions. A repeated skillIdx
		// overwrites the earlier entry.
		foreach (SkillTablesLowData.ActionInfo action in GetSkillActions(unitId, grade))
		{
			group.ActionDic[(int)action.skillIdx] = action;
		}
		int slotCount = GetUnitSkillSlotCount(grade);
		foreach (SkillTablesLowData.AbilityInfo ability in _SkillTablesLowData.AbilityInfoList)
		{
			// Abilities share the slot limit. Unlike actions, a skillIdx 0 ability passes, because
			// 0 is never above the count, and goes under key 0.
			if (ability.unitIdx != unitId || ability.skillIdx > slotCount)
			{
				continue;
			}
			// A list is created on the first ability for a skillIdx, so a skill with no abilities
			// has no key.
			if (!group.AbilityDic.ContainsKey((int)ability.skillIdx))
			{
				group.AbilityDic.Add((int)ability.skillIdx, new List<SkillTablesLowData.AbilityInfo>());
			}
			group.AbilityDic[(int)ability.skillIdx].Add(ability);
		}
		return group;
	}

	#endregion

	#region Equipment, Gem

	public static Dictionary<uint, EquipmentLowData.DataInfo> EquipmentDataDic
	{
		get { return _EquipmentLowData.DataInfoDic; }
	}

	public static EquipmentLowData.DataInfo GetEquipmentData(uint id)
	{
		return _EquipmentLowData.DataInfoDic.GetValueOrDefault(id);
	}

	public static EquipmentLowData.AbilityInfo GetEquipmentAbilityInfo(ushort typeIdx)
	{
		return _EquipmentLowData.AbilityInfoDic.GetValueOrDefault(typeIdx);
	}

	public static EquipmentLowData.EnchantmentInfo GetEquipmentEnchantData(int equipmentType, int grade, int enchant)
	{
		// All three values must match exactly; first match in list order.
		return _EquipmentLowData.EnchantmentInfoList.Find(info => info.equipmentType == equipmentType && info.grade == grade && info.enchant == enchant);
	}

	public static EquipmentLowData.GradeInfo GetEquipmentGradeData(uint id, int grade)
	{
		return _EquipmentLowData.GradeInfoList.Find(info => info.id == id && info.grade == grade);
	}

	public static EquipmentLowData.OptionInfo GetEquipmentOptionData(uint id)
	{
		return _EquipmentLowData.OptionInfoDic.GetValueOrDefault(id);
	}

	/// <summary>
	/// The name prefix for an item with optionCount sub-options.
	/// </summary>
	public static EquipmentLowData.OptionGradeNameInfo GetEquipmentPrefixInfo(byte optionCount)
	{
		// Keyed by the sub-option count itself.
		return _EquipmentLowData.OptionGradeNameInfoDic.GetValueOrDefault(optionCount);
	}

	public static GemLowData.DataInfo GetGemData(uint id)
	{
		return _GemLowData.DataInfoDic.GetValueOrDefault(id);
	}

	public static Dictionary<uint, GemLowData.DataInfo> GetGemDataDic()
	{
		return _GemLowData.DataInfoDic;
	}

	#endregion

	#region Build

	public static BuildLowData.DataInfo GetBuildData(uint id)
	{
		return _BuildLowData.DataInfoDic.GetValueOrDefault(id);
	}

	/// <summary>
	/// The buildings that carry a stat option.
	/// </summary>
	public static List<BuildLowData.DataInfo> GetBuildBuffInfoList()
	{
		// Rows with option 0 are left out. The result is a new list in dictionary order.
		List<BuildLowData.DataInfo> list = new List<BuildLowData.DataInfo>();
		foreach (BuildLowData.DataInfo info in _BuildLowData.DataInfoDic.Values)
		{
			if (info.option != 0)
			{
				list.Add(info);
			}
		}
		return list;
	}

	public static BuildLowData.OptionInfo GetBuildOptionData(uint id)
	{
		return _BuildLowData.OptionInfoDic.GetValueOrDefault(id);
	}

	public static BuildLowData.UpgradeInfo GetBuildUpgradeData(uint buildId, int level)
	{
		return _BuildLowData.UpgradeInfoList.Find(info => info.buildId == buildId && info.level == level);
	}

	/// <summary>
	/// The town asset for a user level: the row with the highest level not above it.
	/// </summary>
	public static string GetBuildAssetData(int userLevel)
	{
		BuildLowData.AssetInfo found = null;
		// Scans every row rather than relying on list order.
		foreach (BuildLowData.AssetInfo info in _BuildLowData.AssetInfoList)
		{
			// Example: rows at levels 1, 10 and 20 with userLevel 15 pick level 10. A userLevel
			// below every row returns null.
			if (info.level <= userLevel && (found == null || info.level > found.level))
			{
				found = info;
			}
		}
		return found != null ? found.asset : null;
	}

	public static BuildLowData.MineInfo GetBuildMineInfo(uint id)
	{
		return _BuildLowData.MineInfoDic.GetValueOrDefault(id);
	}

	/// <summary>
	/// The gold price of the next mine match: the row with the highest matchCount not above count.
	/// </summary>
	public static uint GetBuildMineMatchPrice(int count)
	{
		BuildLowData.MineMatchInfo found = null;
		foreach (BuildLowData.MineMatchInfo info in _BuildLowData.MineMatchInfoList)
		{
			// Example: rows at matchCount 0, 5 and 10 with count 7 pick the 5 row's price. A count
			// below every row gives 0.
			if (info.matchCount <= count && (found == null || info.matchCount > found.matchCount))
			{
				found = info;
			}
		}
		return found != null ? found.price : 0;
	}

	public static List<BuildLowData.MixRecipeInfo> GetBuildMixRecipeInfos()
	{
		return _BuildLowData.MixRecipeInfoList;
	}

	public static List<BuildLowData.SummonInfo> GetSummonData()
	{
		return _BuildLowData.SummonInfoList;
	}

	#endregion

	#region Guild

	public static GuildLowData.LandDataInfo GetGuildLandData(uint index)
	{
		return _GuildLowData.LandDataInfoList.Find(info => info.index == index);
	}

	public static List<GuildLowData.LandDataInfo> GetGuildLandList(byte grade)
	{
		return _GuildLowData.LandDataInfoList.FindAll(info => info.grade == grade);
	}

	public static GuildLowData.LevelDataInfo GetGuildLevelData(ushort level)
	{
		return _GuildLowData.LevelDataInfoList.Find(info => info.guildLevel == level);
	}

	/// <summary>
	/// A land's type is the property its buff raises; addValue is in millionths, shown as percent.
	/// </summary>
	public static void GuildLandPropertyBuffSetting(byte type, uint addValue, ref string propertyIcon, ref string buffDesc, ref int value)
	{
		propertyIcon = MathHelper.PropertiToString(type);
		// Integer division drops the remainder: addValue 25000 gives 2, not 2.5.
		value = (int)(addValue / 10000);
		// Locale row 5672's title is a format string that takes value as {0}. The row must exist,
		// since GetLocale returns null otherwise.
		buffDesc = string.Format(GetLocale(5672u).title, value);
	}

	#endregion

	#region Account, Daily, Gacha, PvP, Event

	public static List<ExpLowData.AccountInfo> GetAccountExpList()
	{
		return _ExpLowData.AccountInfoList;
	}

	public static List<UnitLowData.ExpInfo> GetUnitExpList()
	{
		return _UnitLowData.ExpInfoList;
	}

	public static ExpLowData.AccountInfo GetAccountExp(int level)
	{
		return _ExpLowData.AccountInfoList.Find(info => info.level == level);
	}

	public static int MaxUserLevel
	{
		// The top level is the row count: 30 rows make MaxUserLevel 30, whatever level values the
		// rows hold.
		get { return _ExpLowData.AccountInfoList.Count; }
	}

	public static DailyCheckLowData.DataInfo GetIndexDailyData(int index)
	{
		return _DailyCheckLowData.DataInfoDic.GetValueOrDefault(index);
	}

	public static DailyCheckLowData.DataInfo GetDailyData(int type)
	{
		// Returns the first row of that type in dictionary enumeration order, or null.
		foreach (DailyCheckLowData.DataInfo info in _DailyCheckLowData.DataInfoDic.Values)
		{
			if (info.type == type)
			{
				return info;
			}
		}
		return null;
	}

	public static DailyCheckLowData.RewardInfo GetDailyRewardData(int index, int day)
	{
		// Both index and day must match; null when that day has no reward row.
		return _DailyCheckLowData.RewardInfoList.Find(info => info.index == index && info.day == day);
	}

	public static GachaLowData.HonorStoreInfo GetGachaHonorData(uint id)
	{
		return _GachaLowData.HonorStoreInfoDic.GetValueOrDefault(id);
	}

	public static List<GachaLowData.PrayInfo> GetPrayInfos()
	{
		return _GachaLowData.PrayInfoList;
	}

	public static PvPHonorLowData.HonorTierInfo getPvpHonorTierInfo(int rank)
	{
		// Picks the first tier in list order whose inclusive range holds rank, so overlapping
		// tiers resolve to the earlier row. Example: a 1–10 tier holds both rank 1 and rank 10.
		return _PvPHonorLowData.HonorTierInfoList.Find(info => info.minRank <= rank && rank <= info.maxRank);
	}

	public static string getPvpHonorGradeIcon(int rank)
	{
		PvPHonorLowData.HonorTierInfo info = getPvpHonorTierInfo(rank);
		// Empty string when no tier covers the rank.
		return info != null ? info.icon : string.Empty;
	}

	/// <summary>
	/// Honor points for a win: the row with the highest winningStreak not above the streak.
	/// </summary>
	public static uint GetPvpHonorPoint(int winningStreak)
	{
		PvPHonorLowData.PointInfo found = null;
		foreach (PvPHonorLowData.PointInfo info in _PvPHonorLowData.PointInfoList)
		{
			// Example: rows at streak 0, 3 and 5 with a streak of 4 give the 3 row's points. A
			// streak below every row gives 0.
			if (info.winningStreak <= winningStreak && (found == null || info.winningStreak > found.winningStreak))
			{
				found = info;
			}
		}
		return found != null ? found.point : 0;
	}

	public static EventLowData.PackageInfo GetEventPackageData(uint id)
	{
		return _EventLowData.PackageInfoDic.GetValueOrDefault(id);
	}

	#endregion
}
