using System.Collections.Generic;
using UnityEngine;
using Attribute = Kpro.Attribute;

/// <summary>
/// A unit's stats in battle: the stat sums from GK_StatGenerator, its level, its current HP and its buffs.
/// </summary>
public class GameCharacterInfo
{
	public Dictionary<AbilityType, Attribute> Stats;

	public int Level = 1;

	public uint Exp;

	// The exp the unit gained in this game, and the part of it a double exp bonus added.
	private uint addExp;
	private uint addDoubleExp;

	public eUnitProperty Property;

	public int Hp;

	// The buffs on the unit now.
	public List<UnitBuff> Buffs = new List<UnitBuff>();

	// The unit's attack ranges and delay.
	private UnitLowData.AbilityInfo abilityInfo;

	// The table row the level stats come from: gradeInfo for a player unit, enemyInfo for an npc.
	private UnitLowData.GradeInfo gradeInfo;
	private UnitLowData.EnemyInfo enemyInfo;

	public GameCharacterInfo(Dictionary<AbilityType, Attribute> stats, UnitLowData.AbilityInfo abilityInfo, UnitLowData.GradeInfo gradeInfo, UnitLowData.EnemyInfo enemyInfo, int level)
	{
		Stats = stats != null ? stats : GK_StatGenerator.GeneratorEmptyStats();
		this.abilityInfo = abilityInfo;
		this.gradeInfo = gradeInfo;
		this.enemyInfo = enemyInfo;
		SetLevel(level);
	}

	public Attribute this[AbilityType type]
	{
		get { return Stats[type]; }
	}

	float Final(AbilityType type)
	{
		Attribute attr;
		return Stats.TryGetValue(type, out attr) ? attr.FinalValue : 0f;
	}

	public int MaxHp
	{
		get { return Mathf.CeilToInt(Final(AbilityType.MaxHp) * (1f + Final(AbilityType.MaxHpRate))); }
	}

	public float Atk
	{
		get { return Final(AbilityType.Attack) * (1f + Final(AbilityType.AttackRate) + GetBuffValue(BuffType.Attack)); }
	}

	public float Def
	{
		get { return Final(AbilityType.Defence) * (1f + Final(AbilityType.DefenceRate) + GetBuffValue(BuffType.Def)); }
	}

	public float CriticalDmgRate
	{
		get { return Final(AbilityType.CriticalDamageRate); }
	}

	// Attacks per second.
	public float AtkSpeed
	{
		get { return Final(AbilityType.AtkSpeed) * (1f + Final(AbilityType.AtkSpeedRate)); }
	}

	// Pause after the first hit of an attack chain.
	public float AtkDelay
	{
		get { return abilityInfo != null ? abilityInfo.attackDelay : 0f; }
	}

	public float AtkRange
	{
		get { return Final(AbilityType.AtkRange); }
	}

	// Reach of the opening hit.
	public float FirstAtkRange
	{
		get { return abilityInfo != null ? abilityInfo.firstAttackRange : AtkRange; }
	}

	// Up to this distance the unit dashes in for its first hit.
	public float RushAtkRange
	{
		get { return abilityInfo != null ? abilityInfo.rushAtkRange : 0f; }
	}

	public bool CanDashAttack
	{
		get { return RushAtkRange > AtkRange; }
	}

	// How far the unit looks for a target: twice its attack range.
	public float AtkRecognition
	{
		get { return Final(AbilityType.AtkRange) * 2f; }
	}

	public bool IsDead
	{
		get { return Hp <= 0; }
	}

	// Replaces the level part of attack, defence and max HP, and fills HP.
	public void SetLevel(int level)
	{
		Level = level;
		if (gradeInfo != null)
			GK_StatGenerator.ComputeLevelForStats(ref Stats, gradeInfo, level);
		else if (enemyInfo != null)
			GK_StatGenerator.ComputeLevelForStats(ref Stats, enemyInfo, level);
		Hp = MaxHp;
	}

	public uint GetAddExp()
	{
		return addExp;
	}

	public uint GetAddDoubleExp()
	{
		return addDoubleExp;
	}

	// The sum of the factor rates of the unit's buffs of the type.
	public float GetBuffValue(BuffType type)
	{
		float value = 0f;
		for (int i = 0; i < Buffs.Count; i++)
		{
			if (Buffs[i].Type == type)
				value += Buffs[i].Info.factorRate;
		}
		return value;
	}
}
