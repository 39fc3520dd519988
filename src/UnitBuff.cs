using UnityEngine;

/// <summary>
/// A buff (or debuff) a skill put on a unit: its buff table row, the unit that cast it, when it
/// ends and when it next takes effect (its tic).
/// </summary>
public class UnitBuff
{
	public SkillTablesLowData.BuffInfo Info;
	public Unit Caster;
	public float EndTime;
	public float NextTicTime;

	public UnitBuff(SkillTablesLowData.BuffInfo info, Unit caster)
	{
		Info = info;
		Caster = caster;
		EndTime = Time.time + info.durationTime;
		NextTicTime = Time.time + info.tic;
	}

	public BuffType Type
	{
		get { return (BuffType)Info.buffType; }
	}
}
