/// <summary>
/// A structure on the field (a breakable object of the enemy table), made by a PropSpawner.
/// </summary>
public class Prop : Npc
{
	protected override void Awake()
	{
		base.Awake();
		UnitType = UnitType.Prop;
	}
}
