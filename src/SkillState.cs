using UnityEngine;

/// <summary>
/// The state a unit is in while it uses a skill: it faces its target and hits it once with its
/// attack, then idles once the skill's clip has played.
/// </summary>
public class SkillState : UnitStateBase
{
	// True while a skill's camera event holds the camera.
	public static bool SkillCameraEvent;

	private float endTime;

	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);

		parent.PlayAnim(eAnimName.Anim_attack4, false, 0.08f, true);
		endTime = Time.time + parent.Animator.GetAnimLength(eAnimName.Anim_attack4);

		Unit target = parent.GetTarget();
		if (target != null && !target.IsDie)
		{
			parent.LookAt(target.cachedTransform.position);
			target.TakeDamage(parent, 1f, GK_DamageCalculator.CalcDamage(parent, target, parent.CharInfo.Atk, false, eAttackType.Range), eAttackType.Range);
		}
	}

	public override void CachedUpdate()
	{
		if (endTime < Time.time)
			parent.ChangeState(UnitState.Idle);
	}
}
