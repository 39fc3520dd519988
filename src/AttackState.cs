using UnityEngine;

/// <summary>
/// The auto attack: the unit closes in on its target and, once within its attack range, hits it
/// AtkSpeed times a second (the chain's first hit waits AtkDelay more). A hit may be dodged (the
/// game's UnitAI), may be critical (CriticalChance) and deals GK_DamageCalculator's damage.
/// </summary>
public class AttackState : UnitStateBase
{
	private float nextHitTime;

	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);

		parent.CurCombo = 0;
		nextHitTime = Time.time;
	}

	public override void OnExit(System.Action callback)
	{
		parent.ActiveAttack = false;
		base.OnExit(callback);
	}

	public override void CachedUpdate()
	{
		if (parent.IsStun)
		{
			parent.ChangeState(UnitState.Stun);
			return;
		}

		Unit target = parent.GetTarget();
		if (target == null || target.IsDie)
		{
			parent.SetTarget(-1);
			parent.ChangeState(UnitState.Idle);
			return;
		}

		Vector3 direction = target.cachedTransform.position - parent.cachedTransform.position;
		direction.y = 0f;
		if (!MathHelper.IsInRange(direction, parent.CharInfo.AtkRange, parent.Radius, target.Radius))
		{
			parent.ActiveAttack = false;
			parent.MovePosition(target.cachedTransform.position, 1f, true);
			parent.PlayAnim(eAnimName.Anim_move, true, 0.1f);
			return;
		}

		parent.LookAt(target.cachedTransform.position);
		if (Time.time < nextHitTime)
			return;

		Hit(target);
	}

	void Hit(Unit target)
	{
		GameCharacterInfo charInfo = parent.CharInfo;
		parent.PlayAnim(eAnimName.Anim_attack1 + parent.CurCombo, false, 0.08f, true);
		parent.ActiveAttack = true;

		nextHitTime = Time.time + 1f / System.Math.Max(0.1f, charInfo.AtkSpeed) + (parent.CurCombo == 0 ? charInfo.AtkDelay : 0f);
		// Four attack clips make one chain.
		parent.CurCombo = (parent.CurCombo + 1) % 4;

		UnitAI unitAI = G_GameInfo.GameInfo.unitAI;
		if (unitAI != null && unitAI.SetEvasion(target, parent))
			return;

		bool isCritical = Random.Range(0f, 1f) < charInfo[AbilityType.CriticalChance].FinalValue;
		int damage = GK_DamageCalculator.CalcDamage(parent, target, charInfo.Atk, isCritical, eAttackType.Range);
		target.TakeDamage(parent, 1f, damage, eAttackType.Range);
	}
}
