using UnityEngine;

/// <summary>
/// The unit walks to its path target (Unit.CalculatePath), then idles; on the way it turns to its
/// target once one is set.
/// </summary>
public class MoveState : UnitStateBase
{
	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);

		parent.PlayAnim(eAnimName.Anim_move, true, 0.1f);
	}

	public override void CachedUpdate()
	{
		if (parent.IsStun)
		{
			parent.ChangeState(UnitState.Stun);
			return;
		}

		if (parent.ChangeAttackState())
			return;

		if (!parent.MoveToPath())
			parent.ChangeState(UnitState.Idle);
	}
}
