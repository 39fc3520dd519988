/// <summary>
/// A dead unit leaves the field (a revive brings it back).
/// </summary>
public class DeadState : UnitStateBase
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);

		parent.gameObject.SetActive(false);
	}
}
