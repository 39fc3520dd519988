using UnityEngine;

/// <summary>
/// The unit plays its death clip, then is dead.
/// </summary>
public class DyingState : UnitStateBase
{
	private float endTime;

	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);

		parent.SetTarget(-1);
		parent.PlayAnim(eAnimName.Anim_die, false, 0.1f);
		endTime = Time.time + parent.Animator.GetAnimLength(eAnimName.Anim_die) + 0.5f;
	}

	public override void CachedUpdate()
	{
		if (endTime < Time.time)
			parent.ChangeState(UnitState.Dead);
	}
}
