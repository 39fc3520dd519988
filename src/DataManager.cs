using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values the screens derive from the tables (levels from exp, growth stats, sell cost) and the
/// player's local settings (options, saved teams, chat block list) kept in PlayerPrefs.
/// </summary>
public class DataManager
{
	// Team slots of one game mode.
	const int TeamSlotCount = 4;

	// The team LoadEquipedUnit read last; the start requests send it.
	static uint[] EquipedUnits = new uint[TeamSlotCount];
	static Dictionary<GAME_MODE, uint[]> EquipedUnitDic = new Dictionary<GAME_MODE, uint[]>();

	#region Account, Guild

	// Level 1 plus one for each level whose total level-up exp has been reached, up to the last row.
	public static byte GetAccountLevel(uint exp)
	{
		List<ExpLowData.AccountInfo> list = LowDataMgr.GetAccountExpList();
		byte level = 1;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].level == level && level < list.Count && exp >= list[i].levelUpTotalExp)
			{
				level++;
			}
		}
		return level;
	}

	public static ExpLowData.AccountInfo GetAccountExpData(uint exp)
	{
		return LowDataMgr.GetAccountExp(GetAccountLevel(exp));
	}

	public static ushort GetGuildLevel(ulong exp)
	{
		ushort level = 1;
		GuildLowData.LevelDataInfo data = LowDataMgr.GetGuildLevelData(level);
		while (data != null && exp >= data.levelUpTotalExp && LowDataMgr.GetGuildLevelData((ushort)(level + 1)) != null)
		{
			level++;
			data = LowDataMgr.GetGuildLevelData(level);
		}
		return level;
	}

	// Progress through the current guild level, 0 to 1 (1 at the top level).
	public static float GuildExpToPercent(ulong exp)
	{
		ushort level = GetGuildLevel(exp);
		GuildLowData.LevelDataInfo data = LowDataMgr.GetGuildLevelData(level);
		if (data == null || data.guildLevelUpExp == 0 || LowDataMgr.GetGuildLevelData((ushort)(level + 1)) == null)
			return 1f;

		uint levelStart = data.levelUpTotalExp - data.guildLevelUpExp;
		return Mathf.Clamp01((float)(exp - levelStart) / data.guildLevelUpExp);
	}

	#endregion

	#region Unit

	// The server stops a unit's exp at its level cap (grade and transcend), so the level follows
	// from the exp rows of its grade alone.
	public static byte GetUnitLevel(int grade, uint exp, int transcend)
	{
		byte level = 1;
		foreach (UnitLowData.ExpInfo info in LowDataMgr.GetUnitExpList())
		{
			if (info.grade == grade && info.level == level && exp >= info.levelUpTotalExp)
			{
				level++;
			}
		}
		return level;
	}

	// Progress through the current unit level, 0 to 1.
	public static float UnitExpToPercent(int grade, uint exp)
	{
		UnitLowData.ExpInfo info = GetUnitExpInfo(grade, GetUnitLevel(grade, exp, 0));
		if (info == null || info.levelUpExp == 0)
			return 1f;

		uint levelStart = info.levelUpTotalExp - info.levelUpExp;
		return Mathf.Clamp01((float)(exp - levelStart) / info.levelUpExp);
	}

	public static uint GetUnitSellCost(int grade, uint exp)
	{
		UnitLowData.ExpInfo info = GetUnitExpInfo(grade, GetUnitLevel(grade, exp, 0));
		return info != null ? info.sellCost : 0;
	}

	static UnitLowData.ExpInfo GetUnitExpInfo(int grade, int level)
	{
		return LowDataMgr.GetUnitExpList().Find(info => info.grade == grade && info.level == level);
	}

	// Growth over level 1: the per-level values times (level - 1).
	public static void ComputeUnitGrowthStats(UnitLowData.GradeInfo gradeInfo, int level, out float atk, out float def, out float hp)
	{
		ComputeGrowth(LowDataMgr.GetUnitPerLevelUpData(gradeInfo.perLevelUpId), level, out atk, out def, out hp);
	}

	public static void ComputeUnitGrowthStats(UnitLowData.EnemyInfo enemyInfo, int level, out float atk, out float def, out float hp)
	{
		ComputeGrowth(LowDataMgr.GetUnitPerLevelUpData(enemyInfo.perLevelUp), level, out atk, out def, out hp);
	}

	static void ComputeGrowth(UnitLowData.PerLevelUpInfo perLevel, int level, out float atk, out float def, out float hp)
	{
		atk = def = hp = 0f;
		if (perLevel == null || level <= 1)
			return;

		atk = perLevel.atkPerLevel * (level - 1);
		def = perLevel.defPerLevel * (level - 1);
		hp = perLevel.hpPerLevel * (level - 1);
	}

	// pc_position holds one bit per place a unit is in.
	public static bool GetInvenType(uint position, InvenType type)
	{
		return (position & (uint)type) != 0;
	}

	// A unit is locked when it is locked by hand or as leader, or placed anywhere but the
	// inventory (the rule the sell button applies).
	public static bool GetLockType(NetData.UnitData data)
	{
		return data.pc_lock_state != NetData.PC_LOCK_TYPE.OFF || data.pc_position > 1;
	}

	#endregion

	#region Teams

	public static uint[] LoadEquipedUnit(GAME_MODE mode)
	{
		uint[] team;
		if (!EquipedUnitDic.TryGetValue(mode, out team))
		{
			team = new uint[TeamSlotCount];
			string[] saved = PlayerPrefs.GetString(EquipedUnitKey(mode), string.Empty).Split(',');
			for (int i = 0; i < saved.Length && i < team.Length; i++)
			{
				uint.TryParse(saved[i], out team[i]);
			}
			EquipedUnitDic[mode] = team;
		}
		EquipedUnits = team;
		return team;
	}

	public static void SetEquipedUnit(GAME_MODE mode, int slot, uint gsn)
	{
		uint[] team = LoadEquipedUnit(mode);
		if (slot < 0 || slot >= team.Length)
			return;

		team[slot] = gsn;
		PlayerPrefs.SetString(EquipedUnitKey(mode), string.Join(",", team));
	}

	public static uint[] GetEquipedUnits()
	{
		return EquipedUnits;
	}

	static string EquipedUnitKey(GAME_MODE mode)
	{
		return "EquipedUnit_" + Immortal<NetData>.instance.accountinfo.platform_id + "_" + mode;
	}

	#endregion

	#region Options

	// Every option is on until the player turns it off. Kept as "True"/"False" under the option's name, where SoundHelper reads the sound options.
	public static bool GetGameOption(eGameOption option)
	{
		return PlayerPrefs.GetString(option.ToString()) != "False";
	}

	public static void SetGameOption(eGameOption option, bool on)
	{
		bool changed = on != GetGameOption(option);
		PlayerPrefs.SetString(option.ToString(), on.ToString());
		if (option == eGameOption.GamePerformance)
		{
			GameDefine.GamePerformance = on;
		}
		// Music stops or starts again as it is turned off or on.
		if (option == eGameOption.BackGroundSound && changed)
		{
			SoundHelper.ActiveBgmSound(on);
		}
	}

	public static bool GetGameOption(eNotice notice)
	{
		return PlayerPrefs.GetInt("NoticeOption_" + notice, 1) == 1;
	}

	public static void SetGameOption(eNotice notice, bool on)
	{
		PlayerPrefs.SetInt("NoticeOption_" + notice, on ? 1 : 0);
	}

	#endregion

	// Loads the account's chat block list, saved by the chat screens under its platform id.
	public static void ValidateChatBlackList(string platformId)
	{
		string saved = PlayerPrefs.GetString("ChatInfo_" + platformId, string.Empty);
		if (string.IsNullOrEmpty(saved))
		{
			ChatData.ChatBlackList = new List<NetData.ChatBlackListInfo>();
			return;
		}
		ChatData.ChatBlackList = TinyJSON.JSON.Load(saved).Make<List<NetData.ChatBlackListInfo>>();
	}
}
