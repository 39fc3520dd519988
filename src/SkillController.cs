using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit's active skills, one per slot (slot n holds skillIdx n + 1, null when the unit has none
/// open there), and their cool times. Setting UnitId loads that unit's skills.
/// </summary>
public class SkillController : MonoBehaviour
{
	public Unit Owner;
	public ActiveSkill[] SkillList = new ActiveSkill[0];

	private uint unitId;

	public uint UnitId
	{
		get { return unitId; }
		set
		{
			unitId = value;
			SetSkillData();
		}
	}

	void Update()
	{
		if (GameInfoBase.NotTimeUpdate)
			return;

		for (int i = 0; i < SkillList.Length; i++)
		{
			if (SkillList[i] != null && SkillList[i].CoolTime > 0f)
				SkillList[i].CoolTime = System.Math.Max(0f, SkillList[i].CoolTime - Time.deltaTime);
		}
	}

	// A player unit gets the slots its grade opens; any other unit all of its skills.
	public void SetSkillData()
	{
		Pc pc = Owner as Pc;
		List<SkillTablesLowData.ActionInfo> actions = pc != null && pc.syncData != null
			? LowDataMgr.GetSkillActions(unitId, pc.syncData.Grade)
			: LowDataMgr.GetSkillActions(unitId, 0, true);

		SkillList = new ActiveSkill[GameDefine.MaxActiveSkillCount];
		for (int slot = 0; slot < SkillList.Length; slot++)
		{
			SkillTablesLowData.ActionInfo action = actions.Find(info => info.skillIdx == slot + 1);
			SkillList[slot] = action != null ? new ActiveSkill(action) : null;
		}
	}

	public bool IsAbleSkill(int slot)
	{
		return slot >= 0 && slot < SkillList.Length && SkillList[slot] != null && SkillList[slot].CoolTime <= 0f;
	}

	// Makes every skill usable at once.
	public void ResetSkill()
	{
		for (int i = 0; i < SkillList.Length; i++)
		{
			if (SkillList[i] != null)
				SkillList[i].CoolTime = 0f;
		}
	}

	// The skill in slot starts its cool time, the action row's cooltime.
	public void StartCoolTime(int slot)
	{
		if (slot >= 0 && slot < SkillList.Length && SkillList[slot] != null)
			SkillList[slot].CoolTime = SkillList[slot].Action.cooltime;
	}
}
