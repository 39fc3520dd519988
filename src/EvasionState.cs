using UnityEngine;

/// <summary>
/// The dodge: the unit dashes 3 units the way it faces (UnitAI turned it), then idles.
/// </summary>
public class EvasionState : UnitStateBase
{
	private float endTime;

	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);

		parent.PlayAnim(eAnimName.Anim_dash, false, 0.05f, true);
		endTime = Time.time + 0.3f;
	}

	public override void CachedUpdate()
	{
		parent.cachedTransform.position += parent.cachedTransform.forward * (10f * Time.deltaTime);
		if (endTime < Time.time)
			parent.ChangeState(UnitState.Idle);
	}
}
