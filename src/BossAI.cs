/*
 * Runs table-driven boss behavior on a unit. SetAI reads the unit's ability record and attaches
 * this component only when some AI id is nonzero. It then starts one BehaviorAiUpdate coroutine
 * per behavior entry. Each coroutine polls every UpdateTime seconds and calls SetAction once hp
 * drops to its threshold. SetAction repeats a skill, spawns enemies at a matching spawner, or
 * raises the Annihilation flag; the "Revive" event resets that flag and the spawn list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossAI : MonoBehaviour {
	public Unit parent;
	bool Annihilation;
	float UpdateTime = 0.2f;
	/// <summary>
	/// Each spawned unit is added here with the Time.time it appeared; only Revive empties the
	/// list.
	/// </summary>
	List<SpawnEnemyInfo> SpawnEnemyList = new List<SpawnEnemyInfo>();
	class SpawnEnemyInfo {
		public Unit unit;
		public float SpawnTime;
	}
	public static void SetAI(Unit _parent, uint unitID) {
		UnitLowData.AbilityInfo enemyInfo = LowDataMgr.GetUnitAbilityData(unitID);
		if(enemyInfo == null) {
			Debug.Log("enemyinfo == null " + unitID);
			return; 
		}
		// Returning before AddComponent means a unit with all three AI ids at zero never gets a
		// BossAI.
		if(enemyInfo.behaviorAi == 0 && enemyInfo.annihilationAi == 0 && enemyInfo.passiveAi == 0) 
			return;	
		
		BossAI unitAI = _parent.gameObject.AddComponent<BossAI>();
		unitAI.parent = _parent;
        // Only behaviorAi starts coroutines here; the other ids only decide whether the component
        // is added.
        if (enemyInfo.behaviorAi != 0)
        {
            unitAI.Setup(LowDataMgr.GetBehaviorAiInfo(enemyInfo.behaviorAi));
        }		
	}
	void Start() {
		Singleton<EventListner>.instance.RegisterListner("Revive",Revive);
	}
	void OnDestroy() {		
		Singleton<EventListner>.instance.RemoveEvent("Revive",Revive);
	}
	void Update() {
		if(parent == null) {
			// Removes only this component, not the unit's GameObject.
			GameObject.Destroy(this);
		}
	}
	void Revive(object obj) {
		Annihilation = false;
		SpawnEnemyList.Clear();
	}
	void Setup(List<AILowData.BehaviorAiInfo> data) {
		for(int i=0;i<data.Count;++i) {	
			StartCoroutine(BehaviorAiUpdate(data[i]));
		}
	}
	void SetAction(uint id) {
		AILowData.ActionInfo actionInfo = LowDataMgr.GetAIActionInfo(id);
		if(actionInfo == null) return;
		switch(actionInfo.valueType) {
			case 1001:	// skill	
				// The coroutine is stopped by name before restarting, so a new skill action
				// replaces one still running.
				StopCoroutine("UseSkillUpdate");					
				StartCoroutine("UseSkillUpdate", actionInfo);			
			break;
			case 1002:	// SpawnEnemy	
				StartCoroutine("SpawnEnemyUpdate", actionInfo);			
			break;
			case 1003:	// Annihilation
				// Once set, the flag blocks further annihilation actions until Revive clears it.
				if(Annihilation) return;
				Annihilation = true;										
			break;			
		}
	}
	IEnumerator UseSkillUpdate(AILowData.ActionInfo action)  {		
		while(parent.CurrentState == UnitState.Skill) {
			yield return null;
		}
		// value02 is the cast count, checked after each attempt, so 0 or 1 still casts once; with
		// 3 it casts, waits value03 seconds plus any skill in progress, and repeats until three
		// attempts are made.
		int UseSkillCount = (int)action.value02;
		while(true) {
			if(parent.IsDie) {
				yield break;
			}
			// value01 is a 1-based slot, so 2 selects slot 1.
			parent.UseSkillSlot = (uint)((int)action.value01-1);
			if(parent.SkillCtlr.IsAbleSkill((int)parent.UseSkillSlot)) {					
				parent.ChangeState(UnitState.Skill, false);
			} else {
				Debug.Log("BossAI 스킬 사용 불가");	
			}
			UseSkillCount--;
			if(UseSkillCount <= 0) {
				break;
			}
			yield return new WaitForSeconds(action.value03);
			while(parent.CurrentState == UnitState.Skill) {
				yield return null;
			}
		}
		yield return null;
	}
	IEnumerator SpawnEnemyUpdate(AILowData.ActionInfo action) {			
		Vector3 pos = Vector3.zero;		
		ISpawner spawner = null;
		// Finds the first spawner whose UnitNum equals value01. The outer loop stops only once pos
		// is nonzero; if nothing matches, pos stays at the origin and spawner stays null.
		for(int a = 0;a < G_GameInfo._GameInfo.spawnGroup.Count; ++a) {
			for(int b = 0;b < G_GameInfo._GameInfo.spawnGroup[a].spawnerList.Count;++b) {
				if(((NPCSpawner)G_GameInfo._GameInfo.spawnGroup[a].spawnerList[b]).UnitNum == (int)action.value01) {
					spawner = G_GameInfo._GameInfo.spawnGroup[a].spawnerList[b];
					pos = ((NPCSpawner)G_GameInfo._GameInfo.spawnGroup[a].spawnerList[b]).transform.position;
					break;
				}
			}			
			if(pos != Vector3.zero) 
				break;
		}
		// Spawns value04 copies of NPC id value02, spaced value03 seconds apart.
		int CreateCount = (int)action.value04;
		while(true) {
			GameObject npcGo = G_GameInfo.GameInfo.SpawnNpc((uint)action.value02,eTeamType.Team2,0,pos,parent.transform.rotation, false ,false);
			npcGo.GetComponent<Npc>().CharInfo.SetLevel(1);
			npcGo.GetComponent<Npc>().spawnner = spawner;
			npcGo.GetComponent<Unit>().StaticState(false,0.1f);
			npcGo.GetComponent<Unit>().SetTarget(G_GameInfo._GameInfo.FindOwnerPlayerController().Leader.GetInstanceID());
			npcGo.GetComponent<Unit>().ChangeState(UnitState.Attack, false);
			SpawnEnemyInfo spawnData = new SpawnEnemyInfo();
			spawnData.unit = npcGo.GetComponent<Unit>();
			spawnData.SpawnTime = Time.time;
			SpawnEnemyList.Add(spawnData);
			CreateCount--;
			if(CreateCount <= 0) {
				break;		
			}
			yield return new WaitForSeconds(action.value03);
		}		
		yield return null;
	}
	IEnumerator BehaviorAiUpdate(AILowData.BehaviorAiInfo data)  {
		// value02 limits how often this behavior fires: 1 ends the coroutine after one firing, and
		// 0 or less never counts down to 1, so there is no limit.
		int ActiveActionCount = (int)data.value02;
		float Delay = 0;
		WaitForSeconds wait = new WaitForSeconds (UpdateTime);
		while(true) {
			// Holds while a raid boss action is live.
			if(RaidBossAIBase.ActionLive) {
				while(true) {
					if(RaidBossAIBase.ActionLive == false) break;
					yield return null;
				}
			}
			if(parent != null && parent.Usable && G_GameInfo._GameInfo.isEnd == false && parent.hp > 0) {
				if(data.valueType == 101) {
					// value01 is an hp fraction; with 0.5, hp 400 of 1000 gives 0.4 and triggers.
					if((float)parent.hp / (float)parent.CharInfo.MaxHp <= data.value01) {
						if(Delay <= 0) {
							SetAction(data.actionId);
							// value03 is a cooldown in seconds, reduced by UpdateTime per tick; 1
							// second lasts about five ticks.
							Delay = data.value03;
							if(ActiveActionCount == 1) break;
							ActiveActionCount--;
						}
					}
				}
				// Delay only counts down while the unit is usable, so the cooldown pauses
				// otherwise.
				yield return wait; 
				Delay -= UpdateTime;
			} else {
				yield return wait;
			}
		}
	}
}
