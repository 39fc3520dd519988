/*
 * Drives a player-controlled combo attack. Attack picks or keeps a target, may start a dash toward
 * it, faces the joystick direction or the target, plays the next combo clip and sets the swing
 * timing. While a dash runs, CachedUpdate moves along a path until the target is in range or the
 * path ends, then attacks. Otherwise it waits for attackEndTime and then either chains an attack
 * reserved through NextAttack or returns to Idle. The fields target, doDash, endDash and
 * attackEndTime carry this state between calls, and OnExit resets the combo and flags.
 */
using System;
using UnityEngine;

public class ManualAttackState : UnitStateBase
{
	/// <summary>
	/// Parent cast to Pc; Attack reads inputCtlr and CharInfo through it, so this state expects a
	/// Pc parent.
	/// </summary>
	private Pc Onwer;

    private float fadeTime = 0.08f;
	/// <summary>
	/// Absolute time after which the current swing counts as finished.
	/// </summary>
	private float attackEndTime = 0f;
	private bool isCurEndAnim = true;
	private bool reservedNextAtk = false;
	private bool doDash = false;
    /// <summary>
    /// When true, the next Attack may begin with a dash. It starts false and OnExit sets it true.
    /// </summary>
    private bool endDash = false;
    private Unit target = null;
    /// <summary>
    /// Holds an absolute time, not a length: the moment the scaled attack clip ends.
    /// </summary>
    private float atkAnimLength = 0f;

	//대쉬용 불꽃 이팩트 
	private GameObject dashEffect = null;

    public ManualAttackState() {}

	public override void OnInitialize( Unit _parent)
    {
        base.OnInitialize( _parent);
		Onwer = parent as Pc;
	}

	public override void OnEnter( System.Action callback)
	{
        base.OnEnter( callback);

        if (SimulationGameInfo.SimulationGameCheck)
        {
            UnitSimulation.UseSkillNames.Clear();
        }

	    Attack();
	}

	public override void OnExit( System.Action callback)
	{
		parent.CurCombo = 0;
		doDash = false;
        endDash = true;
		reservedNextAtk = false;
		parent.ActiveAttack = false;
        // True when the state is left before the current swing's clip time has run out.
        parent.SkillEffectClear(Time.time < atkAnimLength);

        if (null != dashEffect)
            dashEffect.SetActive(false);

        base.OnExit( callback);
	}

	public override void CachedUpdate()
	{
        if (null == parent)
            return;

		var curTime = Time.time;
		isCurEndAnim = curTime > attackEndTime;
        parent.ActiveAttack = !isCurEndAnim;

		if (doDash)
		{
			// If the target vanishes or dies mid-dash, attacking again runs FindTarget, which can
			// pick a new target.
			if (null == target || true == target.IsDie)
			{
				doDash = false;
                endDash = true;
				Attack();
			}
			else
			{
                parent.PlayAnim(eAnimName.Anim_dash, true, fadeTime, false);

                // The path is recomputed toward the target's current position every frame, so the
                // dash follows a moving target.
                if (parent.CalculatePath(target.cachedTransform.position))
			    {
                    parent.PlayAnim(eAnimName.Anim_dash, true, fadeTime, false);
			    }

				// Path가 유효하다면 목표지점까지 패스 이동.
                endDash = !parent.MoveToPath(4.0f);

                if (false == endDash)
                {
                    // 캐릭터와 몹 목표 지점의 반지름 거리가 사거리 안으로 들어왔다면 어택 하라.
                    var direction = target.cachedTransform.position - parent.cachedTransform.position;
                    // Range is measured with FirstAtkRange, taking both units' radii into account.
                    bool isInRange = MathHelper.IsInRange(direction, parent.CharInfo.FirstAtkRange, parent.Radius, target.Radius);
                    if (isInRange)
                    {
                        Attack();
                    }
                }
				else
				{
					Attack();
				}
			}
		}
        else
        {
				
            // Once the swing is over, a reserved attack chains into the next combo step; without
            // one the unit goes back to Idle.
            if (isCurEndAnim)
            {
                if (reservedNextAtk)
                {
                    Attack();
                    return;
                }
                else
                {
                    parent.ChangeState(UnitState.Idle, false);
                    return;
                }
            }
            else
            {
                // Covers the gap between the clip ending and attackEndTime, such as an added
                // AtkDelay, with the idle clip.
                if (false == parent.Animation.isPlaying)
					parent.PlayAnim( eAnimName.Anim_idle, false, 0.1f, false);
            }
        }

		// The dash effect is hidden whenever no dash is running and follows the unit's rotation
		// while one is.
		if (false == doDash)
		{
            if (null != dashEffect)
                dashEffect.SetActive(false);
		}
		else
		{
            if (null != dashEffect && dashEffect.activeSelf)
                dashEffect.transform.rotation = parent.cachedTransform.rotation;
		}
	}

    private void FindTarget()
    {
        // Searches team 1 using the attack recognition range and 150 × 1.5 = 225. If nothing is
        // found, the previous target is kept; switching to a different target resets the combo.
        Unit target = G_GameInfo.CharacterMgr.FindTargetByTeam(1, parent, parent.CharInfo.AtkRecognition, 150.0f * 1.5f);
        if (null != target && this.target != target)
        {
            this.target = target;
            parent.SetTarget(target.gameObject.GetInstanceID());
            parent.CurCombo = 0;
        }
    }

	private void Attack()
	{
        FindTarget();

		// When a dash starts, this swing is deferred and CachedUpdate calls Attack again on
		// arrival.
		if (endDash)
			if (Dash())
				return;
        
		GameCharacterInfo charInfo = Onwer.CharInfo;

        // Joystick rotation takes precedence over facing the target.
        if(Onwer.inputCtlr.RotationFromJoyStick != Quaternion.identity)
            parent.cachedTransform.rotation = Onwer.inputCtlr.RotationFromJoyStick;
        else if(null != target)
		    parent.LookAt(target.cachedTransform.position);


        // The combo count offsets the enum: 0 gives Anim_attack1, 1 gives the next enum value, and
        // so on.
        eAnimName aniName = eAnimName.Anim_attack1 + parent.CurCombo;

        //Anim 좀 빠르네
        atkAnimLength = Time.time + parent.Animator.GetAnimLength(aniName) / charInfo.AtkSpeed - fadeTime;
        // Keeps the swing open until PlayAnim runs, here or in the effect-spawn callback, which
        // replaces this with the real end time.
        attackEndTime = Time.time + 90f;

		parent.CurCombo += 1;

        string aniEffect = "0";
        if (parent.GetAniData(aniName) != null)
        {
            aniEffect = parent.GetAniData(aniName).effect;
        }

        // An effect of "0" means none, and the clip must also exist in Animation before an effect
        // is spawned.
        if ("0" != aniEffect && null != parent.Animation[parent.Animator.GetAnimName(aniName)])
        {
            parent.SpawnSkillEffect(aniEffect, parent.Animation[parent.Animator.GetAnimName(aniName)].speed
				, parent.transform, 0 != parent.GetAniData(aniName).childEffect ? parent.transform : null
				, (skillCastingEff) => {
                parent.PlayAnim(aniName, true, fadeTime);
                attackEndTime = atkAnimLength;
                if (parent.CurCombo == 0) { attackEndTime = atkAnimLength + parent.CharInfo.AtkDelay; }
            });
        }
        else
        {
            parent.PlayAnim(aniName, true, fadeTime);
            attackEndTime = atkAnimLength;
            if (parent.CurCombo == 0) { attackEndTime = atkAnimLength + parent.CharInfo.AtkDelay; }
        }

		// 리셋
		reservedNextAtk = false;
        doDash = false;
		parent.ActiveAttack = true;

        // Set true only if CurCombo reads zero after the increment above.
        endDash = 0 == parent.CurCombo;
	}

	public void NextAttack()
	{
        // Repeated calls during one swing reserve only a single extra attack.
        if (reservedNextAtk)
			return;

		reservedNextAtk = true;
	}

    private bool Dash()
    {
        if (null == target)
            return false;

        #region 회피,달려가서 공격추가

        var toTargetVector = target.cachedTransform.position - parent.cachedTransform.position;
		// Gap between the two surfaces. Example: centres 6 apart with radii 0.5 and 1 give 4.5.
		var toTargetDistance = toTargetVector.magnitude - (parent.Radius + target.Radius);
        eAnimName aniName = FirstAtkAnimName(toTargetDistance);

        // A dash starts only when Anim_attack1_f is chosen.
        doDash = (aniName != eAnimName.Anim_attack1);

        if (doDash)
        {
            // 패스 찾기.
            parent.CalculatePath(target.cachedTransform.position);

            // The effect is spawned once and cached. Its callback destroys any earlier instance
            // and hides the new one if the state has already changed.
            if (null == dashEffect)
            {
                var aniInfo = parent.GetAniData(eAnimName.Anim_dash);
                if (null != aniInfo)
                {
                    G_GameInfo.SpawnEffect(aniInfo.effect, 1f, parent.Model.BuffDummyObj.transform, parent.Model.BuffDummyObj.transform, Vector3.one,
                        (effet) => 
                        {
                            if (null != dashEffect)
                                UnityEngine.Object.DestroyImmediate(dashEffect);
                            
                            dashEffect = effet.gameObject;
                            dashEffect.transform.rotation = parent.cachedTransform.rotation;
							dashEffect.transform.localPosition = Vector3.zero;

                            if (parent.FSM.Current_State != UnitState.ManualAttack)
                                dashEffect.SetActive(false);
                        });
                }
            }
            
			// The effect is still null until the spawn callback has run.
			if (null != dashEffect)
            {
                dashEffect.SetActive(true);
                dashEffect.transform.rotation = parent.cachedTransform.rotation;
            }
        }
        else
        {
            if (null != dashEffect)
                dashEffect.SetActive(false);
        }

        #endregion

        return doDash;
    }

	/// <summary>
	/// Example with AtkRange 2 and RushAtkRange 6: 1.5 gives Anim_attack1, 4 gives Anim_attack1_f
	/// and a dash, and 8 gives Anim_attack1 with no dash.
	/// </summary>
	public eAnimName FirstAtkAnimName(float distance)
	{
		var charInfo = parent.CharInfo;
		if(!charInfo.CanDashAttack) return eAnimName.Anim_attack1;

        // 일반 공격 범위 내라면 가벼운 공격.
        if (distance <= charInfo.AtkRange)
		{
			return eAnimName.Anim_attack1;
		}

        // 달려가서 공격 가능 범위라면 달려가서 공격.
        if (distance <= charInfo.RushAtkRange)
		{
			return eAnimName.Anim_attack1_f;
		}

		return eAnimName.Anim_attack1;
	}
}
