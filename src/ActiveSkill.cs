/// <summary>
/// An active skill in a unit's skill slot: its action row and the seconds left before it can be
/// used again.
/// </summary>
public class ActiveSkill
{
	public SkillTablesLowData.ActionInfo Action;
	public float CoolTime;

	public ActiveSkill(SkillTablesLowData.ActionInfo action)
	{
		Action = action;
	}
}
