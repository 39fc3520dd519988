/// <summary>
/// The boss npc of a raid or world boss stage.
/// </summary>
public class Boss : Npc
{
	protected override void Awake()
	{
		base.Awake();
		UnitType = UnitType.Boss;
	}
}
