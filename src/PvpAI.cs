/*
 * Drives a dodge for team 1's lead unit in PvP. It listens for the player's skill and attack
 * events and rolls a chance to react that grows with each miss. A reaction runs a coroutine that
 * waits out any skill in progress and then steps aside. The side is chosen by probing a navmesh
 * point to the unit's right and to its left and taking the one farther from team 0's leader. The
 * running coroutine is kept in OnEvasionTask, so skill reactions do not stack, while attack
 * reactions replace it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


public class PvpAI : MonoBehaviour {
	/// <summary>
	/// The handlers read both teams' unit lists through this cast.
	/// </summary>
	private PVPGameInfo pvpInfo;
	private Task OnEvasionTask;
	private GameObject _target;
	private int UseSkillCount;
	private int AttackCount;
	#region Init.

	/// <summary>
	/// The three handlers registered here are removed again in OnDestroy.
	/// </summary>
	void Awake()
	{
		pvpInfo = G_GameInfo.GameInfo as PVPGameInfo;
		Singleton<EventListner>.instance.RegisterListner("PC_USE_SKILL", PcUseSkill);
		Singleton<EventListner>.instance.RegisterListner("PC_USE_ATTACK", PcUseAttack);
		Singleton<EventListner>.instance.RegisterListner("PC_USE_EVASION", PcUseEvasion);
		CreateTarget();
	}
	
	private void CreateTarget()
	{
		// Hidden marker with its collider and renderer off; GetEvasionDis moves it to each probed
		// point.
		_target = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		_target.transform.parent = gameObject.transform;
		_target.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		_target.renderer.material.color = Color.green;
		Collider mcollider = _target.GetComponent<Collider>();
		if(mcollider != null)
		{
			mcollider.enabled = false;
		}
		
		MeshRenderer meshRenderer = _target.GetComponent<MeshRenderer>();
		meshRenderer.enabled = false;
		
		
		_target.name = "PvpAITarget";
	}
	#endregion Init.
	
	void OnDestroy()
	{
		Singleton<EventListner>.instance.RemoveEvent(PcUseSkill);
		Singleton<EventListner>.instance.RemoveEvent(PcUseAttack);
		Singleton<EventListner>.instance.RemoveEvent(PcUseEvasion);
	}	
	
	void PcUseSkill(object obj)
	{
		if(pvpInfo.BattleUnitDic[1].Count <= 0)
		{
			return;
		}
		
		bool CanUse = false;
		
		// The chance runs 30, 40, 50, then 60 percent; a miss on the fourth roll raises the
		// counter to 4, which forces the reaction, so the fourth event always triggers.
		int rand = UnityEngine.Random.Range(0, 100);
		if(rand < (30 + (UseSkillCount * 10)))
		{
			CanUse = true;
		}
		else
		{
			UseSkillCount += 1;
			if(UseSkillCount >= 4)
			{
				CanUse = true;
			}
		}
		
		if(CanUse == true)
		{
			UseSkillCount = 0;
			// A dodge already running is left alone, though the counter is still reset.
			if(OnEvasionTask != null)
			{
				return;
			}
			
			OnEvasionTask = new Task(OnEvasion(false),true);
		}
	}
	
	void PcUseAttack(object obj)
	{
		if(pvpInfo.BattleUnitDic[1].Count <= 0)
		{
			return;
		}
		
		bool CanUse = false;
		
		int rand = UnityEngine.Random.Range(0, 100);
		// 10 percent plus 5 per miss, with no forced cap; after 18 misses the threshold reaches
		// 100, and Random.Range(0, 100) then always passes.
		if(rand < (10 + (AttackCount * 5)))
		{
			CanUse = true;
		}
		else
		{
			AttackCount += 1;
		}
		
		if(CanUse == true)
		{
			AttackCount = 0;
			// Attack reactions cancel any pending dodge and start a fresh one.
			if(OnEvasionTask != null)
			{
				OnEvasionTask.Stop();
			}
			
			OnEvasionTask = new Task(OnEvasion(true),true);
		}
	}
	
	void PcUseEvasion(object obj)
	{	
	}

	/// <summary>
	/// Waits 0.8 seconds, gives up if either team's first unit is gone, then waits out team 1's
	/// current skill before picking a side and calling SetEvasion.
	/// </summary>
	IEnumerator OnEvasion(bool normal = false)
	{
		yield return new WaitForSeconds( 0.8f );
		if(pvpInfo.BattleUnitDic[0].Count == 0 || pvpInfo.BattleUnitDic[0][0] == null ||
			pvpInfo.BattleUnitDic[1].Count == 0 || pvpInfo.BattleUnitDic[1][0] == null)
		{
			yield break;
		}
		
		while (true)
		{
			if(pvpInfo.BattleUnitDic[1].Count == 0 || pvpInfo.BattleUnitDic[1][0] == null)
			{
				yield break; 
			}
			
			if(pvpInfo.BattleUnitDic[1][0].CurrentState != UnitState.Skill)
			{
				break; 
			}
			
			yield return null;
		}
		
		//회피거리 내림차순 정렬
		List<EvasionDisInfo> EvasionDisInfoList = new List<EvasionDisInfo>();
		EvasionDisInfoList.Add(new EvasionDisInfo(pvpInfo.BattleUnitDic[1][0].cachedTransform.right, GetEvasionDis(pvpInfo.BattleUnitDic[1][0].cachedTransform.right)));
		EvasionDisInfoList.Add(new EvasionDisInfo(-pvpInfo.BattleUnitDic[1][0].cachedTransform.right, GetEvasionDis(-pvpInfo.BattleUnitDic[1][0].cachedTransform.right)));
		// Sorts descending by Dis, so index 0 is the side whose point is farthest from team 0's
		// leader; a float.MaxValue distance sorts first.
		EvasionDisInfoList.Sort(delegate(EvasionDisInfo tmp1, EvasionDisInfo tmp2) {
			return tmp1.Dis.CompareTo(tmp2.Dis) * -1;
		});
		
		// Faces a point 3 units toward the chosen side, so SetEvasion starts from that heading.
		Vector3 TargetPos = pvpInfo.BattleUnitDic[1][0].cachedTransform.position + EvasionDisInfoList[0].Look * 3f;
		
		pvpInfo.BattleUnitDic[1][0].cachedTransform.LookAt(TargetPos);
		
		if(pvpInfo.BattleUnitDic[1][0] != null)
		{
			pvpInfo.BattleUnitDic[1][0].SetEvasion();
		}
		
		// Cleared so a later skill event can start a new dodge.
		OnEvasionTask = null;
	}
	
	/// <summary>
	/// Probes 8 units along look from team 1's leader, clamps x to the range -9 to 10, snaps to a
	/// navmesh point found within the distance to team 0's leader, and returns the distance from
	/// team 0's leader to that point. For example, a leader at x 5 looking along +x probes x 13,
	/// which is clamped to 10. If sampling fails, the clamped probe is used; with no team 0 unit
	/// the result is float.MaxValue.
	/// </summary>
	float GetEvasionDis(Vector3 look)
	{
		if(pvpInfo.BattleUnitDic[0].Count == 0)
		{
			return float.MaxValue;
		}
		
		Vector3 look_pos = pvpInfo.BattleUnitDic[1][0].cachedTransform.position + look * 8f;
		if (look_pos.x > 10f)
		{
			look_pos.x = 10f;
		}
		else if (look_pos.x < -9f)
		{
			look_pos.x = -9f;
		}
		
		Vector3 NavPos = look_pos;
		NavMeshHit navHit;
		if (NavMesh.SamplePosition(look_pos, out navHit, Vector3.Distance(look_pos, pvpInfo.BattleUnitDic[0][0].cachedTransform.position), 9))
		{
			NavPos = navHit.position;
		}
		
		_target.transform.position = NavPos;
		float Dis = Vector3.Distance(pvpInfo.BattleUnitDic[0][0].cachedTransform.position, NavPos);
		
		return Dis;
	}
	
	void Update () {
		
	
	}
	
}
