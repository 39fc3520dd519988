using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The state a unit is in while it uses a skill: it faces its target and applies the skill's
/// abilities (SkillTables_Ability rows of the unit and skillIdx), or hits the target once with
/// its attack when the skill has none, then idles once the skill's clip has played.
/// </summary>
public class SkillState : UnitStateBase
{
	// True while a skill's camera event holds the camera.
	public static bool SkillCameraEvent;

	// An ability's applyTarget: the enemies around the target, the user, or the user's side.
	public const byte TargetEnemy = 1;
	public const byte TargetSelf = 2;
	public const byte TargetTeam = 3;

	// An ability's skillType: damage, heal, or only its buff.
	public const byte AbilityDamage = 1;
	public const byte AbilityHeal = 2;

	private float endTime;

	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);

		parent.PlayAnim(eAnimName.Anim_attack4, false, 0.08f, true);
		endTime = Time.time + parent.Animator.GetAnimLength(eAnimName.Anim_attack4);

		Unit target = parent.GetTarget();
		if (target != null && !target.IsDie)
			parent.LookAt(target.cachedTransform.position);

		List<SkillTablesLowData.AbilityInfo> abilities = LowDataMgr.GetSkillAbilities(parent.SkillCtlr.UnitId, parent.UseSkillSlot + 1);
		// The unit simulation tool lists the skills used since the last basic attack.
		if (SimulationGameInfo.SimulationGameCheck && parent.SkillCtlr.SkillList[parent.UseSkillSlot] != null)
			UnitSimulation.UseSkillNames.Add(LowDataMgr.GetLocale(parent.SkillCtlr.SkillList[parent.UseSkillSlot].Action.name).title);
		if (abilities.Count == 0)
		{
			if (target != null && !target.IsDie)
				target.TakeDamage(parent, 1f, GK_DamageCalculator.CalcDamage(parent, target, parent.CharInfo.Atk, false, eAttackType.Range), eAttackType.Range);
			return;
		}

		for (int i = 0; i < abilities.Count; i++)
			ApplyAbility(parent, abilities[i], target);
	}

	public override void CachedUpdate()
	{
		if (endTime < Time.time)
			parent.ChangeState(UnitState.Idle);
	}

	/// <summary>
	/// Applies one ability of user's skill: damage (factorRate times the user's attack, through
	/// GK_DamageCalculator with the ability's ignoreDef) or a heal (factorRate of the user's attack)
	/// on each of its targets, then the ability's buff. The unit simulation tool is told of the ability
	/// ("UseSkillAbility") and of each target's result ("SetSkillStatus": the user's team, the text).
	/// </summary>
	public static void ApplyAbility(Unit user, SkillTablesLowData.AbilityInfo ability, Unit target)
	{
		if (SimulationGameInfo.SimulationGameCheck)
			Singleton<EventListner>.instance.TriggerEvent("UseSkillAbility", ability);
		SkillTablesLowData.BuffInfo buff = ability.callBuffIdx != 0 ? LowDataMgr.GetSkillBuff(ability.callBuffIdx) : null;
		foreach (Unit unit in FindTargets(user, ability, target))
		{
			int amount = 0;
			if (ability.skillType == AbilityDamage)
				unit.TakeDamage(user, 1f, amount = GK_DamageCalculator.CalcDamage(user, unit, user.CharInfo.Atk * ability.factorRate, false, eAttackType.Range, ability.ignoreDef), eAttackType.Range);
			else if (ability.skillType == AbilityHeal)
				unit.Heal(amount = Mathf.CeilToInt(user.CharInfo.Atk * ability.factorRate));

			if (buff != null)
				unit.AddBuff(buff, user);
			if (SimulationGameInfo.SimulationGameCheck)
				Singleton<EventListner>.instance.TriggerEvent("SetSkillStatus", (byte)user.TeamID, string.Format("{0} skill {1} -> {2}: {3}{4}", user.name, ability.skillIdx, unit.name, amount, buff != null ? ", buff " + buff.Indx : string.Empty));
		}
	}

	/// <summary>
	/// The living units an ability reaches: the user itself, or the units of the side it acts on
	/// within radius of its centre (the target for enemies, the user for its own side), the
	/// nearest first, at most targetCount of them (0: all).
	/// </summary>
	public static List<Unit> FindTargets(Unit user, SkillTablesLowData.AbilityInfo ability, Unit target)
	{
		List<Unit> units = new List<Unit>();
		if (ability.applyTarget == TargetSelf)
		{
			units.Add(user);
			return units;
		}

		Unit center = ability.applyTarget == TargetEnemy ? target : user;
		if (center == null || center.IsDie)
			return units;

		eTeamType team = (eTeamType)(ability.applyTarget == TargetEnemy ? center.TeamID : user.TeamID);
		Vector3 pos = center.cachedTransform.position;
		foreach (Unit unit in G_GameInfo.CharacterMgr.AliveList(team))
		{
			if (Vector3.Distance(unit.cachedTransform.position, pos) <= ability.radius)
				units.Add(unit);
		}
		units.Sort((a, b) => Vector3.Distance(a.cachedTransform.position, pos).CompareTo(Vector3.Distance(b.cachedTransform.position, pos)));
		if (ability.targetCount > 0 && units.Count > ability.targetCount)
			units.RemoveRange(ability.targetCount, units.Count - ability.targetCount);
		return units;
	}
}
