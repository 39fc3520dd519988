using UnityEngine;

/// <summary>
/// Uses a unit's skills by itself: while the unit is alive, idle or attacking and has a target,
/// the first ready skill is cast (one that needs its target once the target is in its range).
/// </summary>
public class Skill_AI : MonoBehaviour
{
	private Unit unit;

	public void Setup(Unit target)
	{
		unit = target;
	}

	void Update()
	{
		if (unit == null || !unit.Usable || unit.StopState)
			return;
		if (unit.CurrentState != UnitState.Idle && unit.CurrentState != UnitState.Attack)
			return;
		Unit target = unit.GetTarget();
		if (target == null)
			return;

		for (int slot = 0; slot < unit.SkillCtlr.SkillList.Length; slot++)
		{
			if (unit.SkillCtlr.IsAbleSkill(slot) && InRange(unit.SkillCtlr.SkillList[slot].Action, target))
			{
				unit.UseSkill(slot);
				return;
			}
		}
	}

	// A skill that needs its target waits until the target is within the action's range.
	bool InRange(SkillTablesLowData.ActionInfo action, Unit target)
	{
		Vector3 direction = target.cachedTransform.position - unit.cachedTransform.position;
		direction.y = 0f;
		return action.needtarget == 0 || MathHelper.IsInRange(direction, action.range, unit.Radius, target.Radius);
	}
}
