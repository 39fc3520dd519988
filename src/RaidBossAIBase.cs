using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of a raid boss's pattern AI, a component next to the boss. On start it loads its data
/// (SetGameData), registers its patterns (SetPatternData) and runs their timers (RePlayUpdate).
/// Patterns that wait for the boss are queued and run when it is free to act.
/// </summary>
public class RaidBossAIBase : MonoBehaviour
{
	// True while a pattern runs; other AIs hold their actions meanwhile.
	public static bool ActionLive;

	public Unit RaidBoss;

	// Set while the boss is not to be targeted (during a pattern that covers the field).
	public bool NotTargeting;

	protected List<PatternData> RePlayLists = new List<PatternData>();
	protected Queue<PatternData> ActiveQueue = new Queue<PatternData>();

	private List<GameObject> useEffects = new List<GameObject>();

	// Adds the AI of the area's boss: area 10 is the world boss.
	public static void SetRaidBossAI(int areaType, Unit boss)
	{
		ActionLive = false;

		RaidBossAIBase ai = null;
		switch (areaType)
		{
			case 10:
				ai = boss.gameObject.AddComponent<WorldBossAI_1>();
				break;
		}

		if (ai != null)
			ai.RaidBoss = boss;
	}

	protected virtual void Start()
	{
		SetGameData();
		SetPatternData();
		StartCoroutine(RePlayUpdate());
	}

	protected virtual void Update()
	{
		if (ActionLive || ActiveQueue.Count == 0 || RaidBoss == null || RaidBoss.IsDie)
			return;
		if (RaidBoss.CurrentState == UnitState.Skill || RaidBoss.CurrentState == UnitState.Evnet)
			return;

		PatternData pattern = ActiveQueue.Dequeue();
		pattern.CB(pattern);
	}

	protected virtual void OnDestroy()
	{
		ActionLive = false;
		for (int i = 0; i < useEffects.Count; i++)
		{
			if (useEffects[i] != null)
				Destroy(useEffects[i]);
		}
	}

	public virtual void SetGameData()
	{
	}

	public virtual void SetPatternData()
	{
	}

	public void AddPattern(PatternData pattern)
	{
		RePlayLists.Add(pattern);
	}

	public virtual void ActivePattern(PatternData pattern)
	{
	}

	public virtual void ActiveRandomPattern(PatternData pattern)
	{
	}

	// Ticks the pattern timers while no pattern runs and the game goes on.
	public virtual IEnumerator RePlayUpdate()
	{
		while (true)
		{
			yield return null;

			if (ActionLive || G_GameInfo._GameInfo.isEnd || RaidBoss == null)
				continue;

			float hpRatio = (float)RaidBoss.hp / RaidBoss.CharInfo.MaxHp;
			for (int i = RePlayLists.Count - 1; i >= 0; --i)
			{
				PatternData pattern = RePlayLists[i];
				if (hpRatio > pattern.HpRate)
					continue;

				pattern.TimeValue -= Time.deltaTime;
				if (pattern.TimeValue > 0f)
					continue;

				pattern.TimeValue = pattern.SaveTimeValue;
				if (pattern.Once)
					RePlayLists.RemoveAt(i);

				if (pattern.BossStatusCheck)
					ActiveQueue.Enqueue(pattern);
				else
					pattern.CB(pattern);
			}
		}
	}

	// Spawns a pattern effect (at target, under parent); callback gets it once it is out.
	public void SpawnEffect(string effectName, Transform target, Transform parent, Action<Transform> callback)
	{
		G_GameInfo.SpawnEffect(effectName, 1f, target, parent, Vector3.one, delegate(Transform effect)
		{
			if (effect == null)
				return;

			useEffects.Add(effect.gameObject);
			if (callback != null)
				callback(effect);
		});
	}

	// Puts a pattern effect away.
	public void UseEffectClear(GameObject effect)
	{
		useEffects.Remove(effect);
		if (G_GameInfo.EffectPool != null && G_GameInfo.EffectPool.IsSpawned(effect.transform))
			G_GameInfo.EffectPool.Despawn(effect.transform, G_GameInfo.EffectPool.group);
		else
			Destroy(effect);
	}

	public void PlayerTakeDamage(Unit target, float damage)
	{
		if (target != null && !target.IsDie)
			target.TakeDamage(RaidBoss, 1f, damage, eAttackType.Range);
	}

	// Every living unit of the player's team within radius of center takes the damage.
	public void AllPlayerTakeDamage(float damage, GameObject center, float radius)
	{
		List<Unit> units = G_GameInfo.CharacterMgr.AliveList(eTeamType.Team1);
		for (int i = 0; i < units.Count; i++)
		{
			if (Vector3.Distance(units[i].transform.position, center.transform.position) <= radius)
				PlayerTakeDamage(units[i], damage);
		}
	}
}
