/*
 * Holds a player's team, nickname and two lists of unit sync data for battle synchronization:
 * teammates placed by slot and friend units. Init clears everything through Reset before setting
 * the team and nickname. The lists exist only after Init or Reset, so SetUnit and AddFriendUnit
 * need one of those called first. BaseSyncData keeps one card's identity, grade, experience,
 * awakening, transcendence, stat dictionary and four skill levels.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 플레이어 데이터.
/// </summary>
public class PlayerSyncData
{
	public byte TeamID;

	public string Nickname;

	public List<UnitSyncData> unitSyncDatas;

    public List<UnitSyncData> friendSyncDatas;

	public void Init(byte teamId, string nickname)
	{
		Reset();
		TeamID = teamId;
		Nickname = nickname;
	}

	public void Reset()
	{
		TeamID = 0;
		Nickname = string.Empty;
		unitSyncDatas = new List<UnitSyncData>();
        friendSyncDatas = new List<UnitSyncData>();
	}

    //팀원
	public void SetUnit(byte _teamId, string _name, byte _slotNo, uint _gsn, uint _lowID, int _grade, uint _exp, uint awaken_type, byte transcend, System.Collections.Generic.Dictionary<AbilityType, global::Kpro.Attribute> _stats, params int[] skillLevels)
	{
        // Insert needs _slotNo between 0 and the current count, else it throws. Later entries
        // shift up, so slots must arrive in ascending order, e.g. 0, 1, 2, to sit at their own
        // index.
        unitSyncDatas.Insert(_slotNo, new UnitSyncData());
        unitSyncDatas[_slotNo].Init(_teamId, _name, _gsn, _grade, _exp, awaken_type, transcend, _stats);

        unitSyncDatas[_slotNo].SlotNo = _slotNo;
		unitSyncDatas[_slotNo].LowID = _lowID;
        unitSyncDatas[_slotNo].SetSkillLevels(skillLevels);
	}

    //우정
    public void AddFriendUnit(string _name, uint _lowID, int _grade, uint _exp, uint awaken_type, byte transcend, System.Collections.Generic.Dictionary<AbilityType, global::Kpro.Attribute> _stats, params int[] skillLevels)
    {
            // Inserting at index 0 puts the newest friend first, with Gsn passed as 0 and the team
            // taken from this player.
            friendSyncDatas.Insert(0, new UnitSyncData());
            friendSyncDatas[0].Init(TeamID, _name, 0, _grade, _exp, awaken_type, transcend, _stats);
            friendSyncDatas[0].SlotNo = 0;
            friendSyncDatas[0].LowID = _lowID;
            friendSyncDatas[0].SetSkillLevels(skillLevels);
    }
}

/// <summary>
/// 배틀 동기화 베이스 카드 데이터.(캐릭터) 
/// </summary>
public class BaseSyncData
{
	public byte TeamID;

	public string Name = string.Empty;

	public uint Gsn;

	public byte Grade;

	public uint Exp;

    public uint AwakenType;

	public byte Transcend;

    public uint[] SkillLvDatas = new uint[4]; // 스킬 4개

    /// <summary>
    /// Init stores the caller's dictionary by reference, so both share it.
    /// </summary>
    public System.Collections.Generic.Dictionary<AbilityType, global::Kpro.Attribute> Stats;

	public virtual void Init(byte _teamId, string _name, uint _gsn, int _grade, uint _exp, uint awaken_type, byte transcend, System.Collections.Generic.Dictionary<AbilityType, global::Kpro.Attribute> _stats)
	{
		TeamID = _teamId;
		Name = _name;
		Gsn = _gsn;
		Grade = (byte) _grade;
		Exp = _exp;

        AwakenType = awaken_type;
		Transcend = transcend;
        Stats = _stats;
	}

    public void SetSkillLevels(params int[] skillLVs)
    {
        // An empty array keeps the current levels.
        if (skillLVs.Length <= 0) return;

        SkillLvDatas = new uint[4];

        for (int i = 0; i < SkillLvDatas.Length; ++i)
        {
            // The byte cast wraps outside a checked context, e.g. 300 becomes 44. Entries past
            // four are ignored and missing ones become 0.
            if (skillLVs.Length > i)
                SkillLvDatas[i] = (byte)skillLVs[i];
            else
                SkillLvDatas[i] = 0;
        }
    }

	public virtual void Reset()
	{
		TeamID = 0;
		Name = string.Empty;
        Grade = 1;
		Exp = 0;

        AwakenType = 0;
		Transcend = 0;
		SkillLvDatas = new uint[1];
        Stats = null;
	}
}
