using UnityEngine;

/// <summary>
/// Uses a unit's skills by itself: while the unit is alive, idle or attacking and has a target,
/// the first ready skill is cast.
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
		if (unit.GetTarget() == null)
			return;

		for (int slot = 0; slot < unit.SkillCtlr.SkillList.Length; slot++)
		{
			if (unit.SkillCtlr.IsAbleSkill(slot))
			{
				unit.UseSkill(slot);
				return;
			}
		}
	}
}
