/// <summary>
/// A stunned unit does nothing until the stun ends.
/// </summary>
public class StunState : UnitStateBase
{
	public override void CachedUpdate()
	{
		if (!parent.IsStun)
			parent.ChangeState(UnitState.Idle);
	}
}
