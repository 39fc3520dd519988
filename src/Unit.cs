using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighter on the battle field: its stats and HP (CharInfo), team, state and movement.
/// Pc, Npc and Boss fill it from their own data in Init.
/// </summary>
public class Unit : GK_BaseUnit
{
	public GameCharacterInfo CharInfo;
	public PlayerController Owner;

	public bool isLeader;
	public bool IsClone;
	public bool IsHelper;
	// Server id of the player unit this is (0 for npcs).
	public uint Pc_Gsn;
	public Unit HelperParnetUnit;

	public UnitState CurrentState = UnitState.Idle;
	public global::FSM.FSM<UnitState, UnitState, Unit> FSM;
	public bool StopState;
	public bool NotDamMode;
	public bool IsStun;
	public bool ActiveAttack;
	public int CurCombo;
	public uint UseSkillSlot;

	// GetInstanceID of the target unit (or of its GameObject); -1 for none.
	public int TargetID = -1;
	public Unit ForcedAttackTarget;

	public Transform cachedTransform;
	public NavMeshAgent navAgent;
	public GameObject LightObj;
	public GameObject shadowGO;
	public float Height = 2f;
	public float Radius = 0.5f;

	public DamageMeter DamageMeter;

	public SkillController SkillCtlr;
	public Skill_AI skill_AI;

	private bool isStatic;
	private Vector3 pathTarget;
	private Vector3 lastLocation;
	private List<GameObject> effects = new List<GameObject>();
	private List<GameObject> skillEffects = new List<GameObject>();

	protected virtual void Awake()
	{
		cachedTransform = transform;
		GK_ModelCreator.SetupStandardComponent(transform);
		navAgent = GetComponent<NavMeshAgent>();
		DamageMeter = new DamageMeter(this);

		// The model's art is not loaded here: a blank model object keeps the animation state.
		GameObject model = new GameObject("Model");
		model.transform.parent = transform;
		model.transform.localPosition = Vector3.zero;
		model.AddComponent<Animation>();
		Model.Init(model, gameObject, 1f);
		// The blob shadow under the unit (blank art).
		shadowGO = new GameObject("Shadow");
		shadowGO.transform.parent = transform;
		Animator.Init(model, null, null);

		SkillCtlr = gameObject.AddComponent<SkillController>();
		SkillCtlr.Owner = this;
		FSM = new global::FSM.FSM<UnitState, UnitState, Unit>(this);
		AddState<IdleState>(UnitState.Idle);
		AddState<MoveState>(UnitState.Move);
		AddState<AttackState>(UnitState.Attack);
		AddState<ManualAttackState>(UnitState.ManualAttack);
		AddState<SkillState>(UnitState.Skill);
		AddState<EvasionState>(UnitState.Evasion);
		AddState<StunState>(UnitState.Stun);
		AddState<UnitStateBase>(UnitState.Evnet);
		if (this is Prop)
			AddState<Prop_DyingState>(UnitState.Dying);
		else
			AddState<DyingState>(UnitState.Dying);
		AddState<DeadState>(UnitState.Dead);
		lastLocation = transform.position;
	}

	void AddState<T>(UnitState state) where T : UnitStateBase
	{
		T stateObj = gameObject.AddComponent<T>();
		stateObj.OnInitialize(this);
		FSM.AddState(state, stateObj);
	}

	// In a live game the unit's buffs run; then a unit without a living target takes the nearest
	// living unit of the other side.
	protected virtual void Update()
	{
		if (G_GameInfo.GameInfo == null || !G_GameInfo.GameInfo.GameLive || G_GameInfo.GameInfo.isEnd || !Usable)
			return;

		UpdateBuffs();
		if (StopState || isStatic)
			return;

		Unit target = GetTarget();
		if (target != null && !target.IsDie)
			return;

		target = G_GameInfo.CharacterMgr.FindTargetByTeam(TeamID == 0 ? 1 : 0, this, float.MaxValue, 360f);
		SetTarget(target != null ? target.GetInstanceID() : -1);
	}

	/// <summary>
	/// args: group number (-1 for none), team id, level, unit table id. Registers the unit with the
	/// game's character manager.
	/// </summary>
	public virtual void Init(object[] args)
	{
		GroupNo = Convert.ToInt32(args[0]);
		TeamID = Convert.ToByte(args[1]);

		if (G_GameInfo.GameInfo != null)
			G_GameInfo.CharacterMgr.AddUnit(this);

		CurrentState = UnitState.Idle;
		FSM.Enable(UnitState.Idle);
	}

	protected virtual void OnDestroy()
	{
		if (G_GameInfo.GameInfo != null && G_GameInfo.CharacterMgr != null)
			G_GameInfo.CharacterMgr.RemoveUnit(this);
	}

	public bool IsLeader
	{
		get { return isLeader; }
		set { isLeader = value; }
	}

	public int hp
	{
		get { return CharInfo.Hp; }
		set { CharInfo.Hp = value; }
	}

	public bool IsDie
	{
		get { return CharInfo == null || CharInfo.IsDead || CurrentState == UnitState.Dying || CurrentState == UnitState.Dead; }
	}

	// Alive and on the field.
	public bool Usable
	{
		get { return !IsDie && gameObject.activeInHierarchy; }
	}

	public bool UsableNavAgent
	{
		get { return navAgent != null && navAgent.enabled; }
	}

	public Animation Animation
	{
		get { return GetComponentInChildren<Animation>(); }
	}

	public void ChangeState(UnitState state, bool force = false)
	{
		if (!force && (CurrentState == UnitState.Dead || (CurrentState == UnitState.Dying && state != UnitState.Dead)))
			return;

		UnitState prev = CurrentState;
		CurrentState = state;
		if (FSM.IsEnable)
			FSM.Enable(state);

		if (state == UnitState.Skill && prev != UnitState.Skill)
			SkillCtlr.StartCoolTime((int)UseSkillSlot);

		if (G_GameInfo.GameInfo == null)
			return;
		if (state == UnitState.Dying && prev != UnitState.Dying)
		{
			// A fallen unit loses its buffs.
			CharInfo.Buffs.Clear();
			IsStun = false;
			G_GameInfo.CharacterMgr.DieUnit(this);
		}
		else if (state == UnitState.Dead)
			G_GameInfo.CharacterMgr.RemoveUnit(this);
	}

	// A static unit neither moves nor acts; leaving the static state returns it to idle.
	public void StaticState(bool isStatic, float fadeTime = 0.1f)
	{
		this.isStatic = isStatic;
		if (navAgent != null)
			navAgent.enabled = !isStatic;

		if (!isStatic && !IsDie)
		{
			ChangeState(UnitState.Idle);
			PlayAnim(eAnimName.Anim_idle, true, fadeTime);
		}
	}

	public void PlayAnim(eAnimName anim, bool loop = false, float fadeTime = 0.1f, bool restart = false, bool queued = false)
	{
		Animator.PlayAnim(anim, loop, fadeTime, restart, queued, false);
	}

	public ResourceLowData.AniInfo GetAniData(eAnimName anim)
	{
		return Animator.GetAniData(anim);
	}

	// Nothing knocks a unit into the air in this build, so no state is ever left for flying.
	public bool CheckAndFlying(UnitState state)
	{
		return false;
	}

	// Goes for the current target when there is a living one.
	public bool ChangeAttackState()
	{
		Unit target = GetTarget();
		if (target == null || target.IsDie)
			return false;

		ChangeState(UnitState.Attack);
		return true;
	}

	public void SetTarget(int targetId)
	{
		TargetID = targetId;
	}

	public Unit GetTarget()
	{
		if (TargetID == -1 || G_GameInfo.GameInfo == null)
			return null;

		foreach (Unit unit in G_GameInfo.CharacterMgr.allUnitDic.Values)
		{
			if (unit != null && (unit.GetInstanceID() == TargetID || unit.gameObject.GetInstanceID() == TargetID))
				return unit;
		}
		return null;
	}

	public void LookAt(Vector3 pos)
	{
		pos.y = cachedTransform.position.y;
		cachedTransform.LookAt(pos);
	}

	// Sets the path target; false when the unit can't move.
	public bool CalculatePath(Vector3 target, bool keepLast = true)
	{
		if (keepLast)
			lastLocation = cachedTransform.position;
		pathTarget = target;
		return !isStatic;
	}

	// Steps toward the path target; true while the unit is still farther than stopDistance.
	public bool MoveToPath(float stopDistance = 0.1f)
	{
		if (isStatic)
			return false;

		Vector3 offset = pathTarget - cachedTransform.position;
		offset.y = 0f;
		if (offset.magnitude <= stopDistance)
			return false;

		float step = MoveSpeed * Time.deltaTime;
		cachedTransform.position += offset.magnitude <= step ? offset : offset.normalized * step;
		LookAt(pathTarget);
		return true;
	}

	// Moves toward pos at speed times the unit's move speed; lookAt turns it to face pos.
	public void MovePosition(Vector3 pos, float speed, bool lookAt)
	{
		if (isStatic)
			return;

		if (lookAt)
			LookAt(pos);

		Vector3 offset = pos - cachedTransform.position;
		float step = MoveSpeed * speed * Time.deltaTime;
		cachedTransform.position += offset.magnitude <= step ? offset : offset.normalized * step;
	}

	public void GoToLastLocation()
	{
		CalculatePath(lastLocation, false);
		ChangeState(UnitState.Move);
	}

	float MoveSpeed
	{
		get { return CharInfo != null ? CharInfo[AbilityType.MoveSpeed].FinalValue : 0f; }
	}

	public void TakeDamage(Unit attacker, float rate, float damage, eAttackType attackType)
	{
		if (IsDie)
			return;

		// The meters count the hits on a unit that takes no damage too: the world boss (kept so
		// for its whole fight) is scored by the damage done to it.
		int dam = Mathf.CeilToInt(damage * rate);
		DamageMeter.AddDamagedInfo(dam);
		if (attacker != null)
			attacker.DamageMeter.AddHitInfo(dam);
		if (NotDamMode)
			return;

		CharInfo.Hp = Math.Max(0, CharInfo.Hp - dam);

		if (CharInfo.Hp <= 0)
			ChangeState(UnitState.Dying);
	}

	public void Heal(int amount)
	{
		if (!IsDie)
			CharInfo.Hp = Math.Min(CharInfo.MaxHp, CharInfo.Hp + amount);
	}

	/// <summary>
	/// Puts a buff of the buff table on the unit. A unit holds at most overLapCount buffs of one row
	/// (at least one): the oldest gives way. A heal takes effect at once; a stun holds the unit in
	/// its stun state until the buff ends.
	/// </summary>
	public void AddBuff(SkillTablesLowData.BuffInfo info, Unit caster)
	{
		if (IsDie)
			return;

		UnitBuff buff = new UnitBuff(info, caster);
		if (buff.Type == BuffType.Heal)
		{
			Heal(Mathf.CeilToInt(CharInfo.MaxHp * info.factorRate));
			return;
		}

		List<UnitBuff> same = CharInfo.Buffs.FindAll(b => b.Info.Indx == info.Indx);
		if (same.Count >= Math.Max(1, (int)info.overLapCount))
			CharInfo.Buffs.Remove(same[0]);
		CharInfo.Buffs.Add(buff);

		if (buff.Type == BuffType.Stun)
			IsStun = true;
	}

	// Each buff takes effect at its tic and is taken off when its time is up.
	void UpdateBuffs()
	{
		for (int i = CharInfo.Buffs.Count - 1; i >= 0 && i < CharInfo.Buffs.Count; i--)
		{
			UnitBuff buff = CharInfo.Buffs[i];
			if (buff.Info.tic > 0f && buff.NextTicTime <= Time.time)
			{
				buff.NextTicTime += buff.Info.tic;
				BuffTic(buff);
				if (IsDie)
					return;
			}
			if (buff.EndTime <= Time.time)
			{
				CharInfo.Buffs.RemoveAt(i);
				if (buff.Type == BuffType.Stun)
					IsStun = CharInfo.Buffs.Exists(b => b.Type == BuffType.Stun);
			}
		}
	}

	// A heal over time heals factorRate of the max HP; a damage over time deals factorRate of the
	// caster's attack.
	void BuffTic(UnitBuff buff)
	{
		switch (buff.Type)
		{
			case BuffType.HealDot:
				Heal(Mathf.CeilToInt(CharInfo.MaxHp * buff.Info.factorRate));
				break;
			case BuffType.BleedingDot:
			case BuffType.BurnDot:
			case BuffType.PoisoningDot:
			case BuffType.IceDot:
				if (buff.Caster != null && buff.Caster.CharInfo != null)
					TakeDamage(buff.Caster, 1f, buff.Caster.CharInfo.Atk * buff.Info.factorRate, eAttackType.Range);
				break;
		}
	}

	// Pushes the unit away from pusher, power units over time seconds.
	public void SetPush(uint power, GameObject pusher, float time)
	{
		if (isStatic || IsDie)
			return;

		Vector3 dir = cachedTransform.position - pusher.transform.position;
		dir.y = 0f;
		StartCoroutine(PushUpdate(dir.normalized * power, time));
	}

	IEnumerator PushUpdate(Vector3 move, float time)
	{
		float elapsed = 0f;
		while (elapsed < time)
		{
			float dt = Math.Min(Time.deltaTime, time - elapsed);
			cachedTransform.position += move * (dt / time);
			elapsed += dt;
			yield return null;
		}
	}

	// Dodges; false when the unit can't dodge now.
	public bool SetEvasion()
	{
		if (!NotChangeStateCehck_Evasion())
			return false;

		ChangeState(UnitState.Evasion);
		return true;
	}

	// Evasion is refused while dying, stunned, already evading or using a skill.
	public bool NotChangeStateCehck_Evasion()
	{
		return !IsDie && !IsStun && CurrentState != UnitState.Evasion && CurrentState != UnitState.Skill;
	}

	public void ManualAttack()
	{
		ChangeState(UnitState.ManualAttack);
	}

	public void UseSkill(int slot)
	{
		UseSkillSlot = (uint)slot;
		ChangeState(UnitState.Skill);
	}

	public void SpawnEffect(string effectName, float speed, Transform target, Transform parent = null)
	{
		Transform effect = G_GameInfo.SpawnEffect(effectName, speed, target, parent);
		if (effect != null)
			effects.Add(effect.gameObject);
	}

	public void SpawnSkillEffect(string effectName, float speed, Transform target, Transform parent, Action<Transform> callback)
	{
		Transform effect = G_GameInfo.SpawnEffect(effectName, speed, target, parent, Vector3.one, callback);
		if (effect != null)
			skillEffects.Add(effect.gameObject);
	}

	// Removes the effects this unit spawned; all = false keeps those still parented to the unit.
	public void EffectClear(bool all)
	{
		ClearEffects(effects, all);
	}

	public void SkillEffectClear(bool all)
	{
		ClearEffects(skillEffects, all);
	}

	void ClearEffects(List<GameObject> list, bool all)
	{
		for (int i = list.Count - 1; i >= 0; i--)
		{
			if (list[i] == null)
			{
				list.RemoveAt(i);
				continue;
			}
			if (!all && list[i].transform.IsChildOf(cachedTransform))
				continue;

			Destroy(list[i]);
			list.RemoveAt(i);
		}
	}

	// Resizes the unit: x is the radius, y the height.
	public void ReComputeComponents(Vector3 size)
	{
		Radius = size.x;
		Height = size.y;
		if (navAgent != null)
		{
			navAgent.radius = size.x;
			navAgent.height = size.y;
		}
	}

	// Gives the unit's models the rim shader in the unit rim colour.
	public void ChangeRimShader()
	{
		UIHelper.SetRimShaderColor(GetComponentsInChildren<SkinnedMeshRenderer>(true));
	}

	/// <summary>
	/// Plays the victory clip on a result-screen model, then loops the idle clip.
	/// </summary>
	public static IEnumerator VictoryAniUpdate(GameObject model, string victoryAni, string idleAni)
	{
		Animation animation = model != null ? model.GetComponentInChildren<Animation>() : null;
		if (animation == null)
			yield break;

		animation.CrossFade(victoryAni, 0.1f);
		while (animation != null && animation.IsPlaying(victoryAni))
			yield return null;

		if (animation != null)
			animation.CrossFade(idleAni, 0.1f);
	}
}
