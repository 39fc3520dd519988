using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Decides and runs dodges, with a separate cooldown for each unit it has checked.
/// </summary>
public class UnitAI : MonoBehaviour {
	private GameObject _target = null;	// AI 목표지점
	private float GlobalDelay = 0; // 전역 딜레이. 회피 타입 Npc의 경우 일정시간 이후부터 회피가 가능하게 변경.
    private Dictionary<Unit, float> UnitEvasionDelay = new Dictionary<Unit, float>();  // 유닛별 회피 딜레이

    /// <summary>
    /// Shared by all instances and read from config only while it is still 0.
    /// </summary>
    static int NpcLimitValue = 0;

	private void Awake() {
		// 목표 지점 생성
		this._target = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		this._target.transform.parent = this.gameObject.transform;
		this._target.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		this._target.renderer.material.color = Color.green;
		// Hidden marker with no collider, so it never blocks anything; GetEvasionDis moves it to
		// each sampled point.
		Collider targetCollider = this._target.GetComponent<Collider>();
		if( targetCollider != null )
			targetCollider.enabled = false;
		MeshRenderer meshRenderer = this._target.GetComponent<MeshRenderer>();
		meshRenderer.enabled = false;
		
		this._target.name = "AITarget";

		this.GlobalDelay = 0;

		if (NpcLimitValue == 0) //회피 확률 초기값에서 고정값
		{
			NpcLimitValue = (int)LowDataMgr.GetConfigValue("Unit_Dodge_RateStageMonster");
		}		
	}

    /// <summary>
    /// 회피 체크 [ Dodge <-> Equation_Dodge  ]
    /// 기사: 100% Dodge, 70%
    /// 몬스터: 0% Dodge, (0% + {Unit_Dodge_RateStageMonster(Default: 1000) / 1000}%)
    /// 몬스터의 경우 (Default) 0 ~ 1000000 (0.0% ~ 100.0%)
    /// </summary>
	/// <param name="Owner">회피하고자하는 유닛</param>
	/// <returns>회피 결과</returns>
	public bool SetEvasion(Unit Owner, Unit Attacker) {
		// 어택커 상태가 해당될경우
		if (null == Attacker || null == Owner )
		{
			return false;
		}

        if (Owner.UnitType == UnitType.Boss) // 보스인 경우 회피X
        {
            return false;
        }

        if (Owner.UnitType == UnitType.Prop) // 구조물인 경우 회피X
        {
            return false;
        }

		// Player-team units dodge only in auto mode.
		if( Owner.UnitType == UnitType.Unit && Owner.TeamID == 0 ) // 인게임 회피 로직 건드림
		{
			if( null == G_GameInfo._GameInfo || false == G_GameInfo._GameInfo.AutoMode )
			{
				return false;
			}
		}

        if (Owner.UnitType == UnitType.Npc && GlobalDelay > Time.time)
        {
            return false;
        }

        if (!Owner.NotChangeStateCehck_Evasion()) // 구르기/넉백 중 회피 체크 제외.
        {
            return false;
        }
        
        // A unit seen for the first time starts at 0, so its first check always passes the
        // cooldown.
        if (!UnitEvasionDelay.ContainsKey(Owner))
        {
            UnitEvasionDelay.Add(Owner, 0);
        }

        if (UnitEvasionDelay[Owner] > Time.time)
        {
            return false;
        }

        //회피 확률 조건 검사
        int resultValue = UnityEngine.Random.Range(0, 1000000);
        // Range excludes the max, so rolls are 0 to 999999 and a dodge needs a roll above the
        // limit. 700000 gives about 30%; NpcLimitValue 1000 gives 999000, about 0.1%. Skill
        // attacks are never dodged.
        int limitValue = Owner.UnitType == UnitType.Unit ? 700000 : 1000000 - NpcLimitValue;
        if (resultValue > limitValue && Attacker.CurrentState != UnitState.Skill)
        {
			// A HUD refusal returns before the unit cooldown is set, and a pass resets the HUD
			// timer.
			if( Owner.UnitType == UnitType.Unit && Owner.isLeader && Owner.TeamID == 0 ) // 주인공 대상 회피기에 대해서 시간 순 쿨 타임 구현.
			{
				// 회피 기술 사용 불가 영역.
				if( null != G_GameInfo._GameInfo.HudPanel ) // 시나리오
				{
					if (!G_GameInfo._GameInfo.HudPanel.OnEvasionCheck())
					{
						return false;
					}
					G_GameInfo._GameInfo.HudPanel.EvasionTime = 0;
				}
				else if( G_GameInfo.GameMode == GAME_MODE.PVP && G_GameInfo._GameInfo is PVPGameInfo && null != (G_GameInfo._GameInfo as PVPGameInfo).InGameHudPanel )
				{
					if (!(G_GameInfo._GameInfo as PVPGameInfo).InGameHudPanel.OnEvasionCheck())
					{
						return false;
					}
					(G_GameInfo._GameInfo as PVPGameInfo).InGameHudPanel.EvasionTime = 0;
				}
			}

            if( G_GameInfo.GameMode == GAME_MODE.PVP ) // PVP 모드일 경우에는 회피 대기 시간 3초 ~ 7초 사이로 변경
            {
                // Int arguments exclude the max, so the cooldown is 3 to 6 whole seconds.
                UnitEvasionDelay[Owner] = Time.time + UnityEngine.Random.Range(3, 7);  
            }
            else
            {
                UnitEvasionDelay[Owner] = Time.time + 5; // 다른 모드일 경우 기존 회피 대기 시간인 5초 유지
            }
                       
            StartCoroutine(OnEvasion(Owner, Attacker));
            return true;
        }

		return false;
	}

	/// <summary>
	/// After the descending sort, index 0 is the side farther from the attacker, and the unit turns
	/// toward a point 3 units that way.
	/// </summary>
	IEnumerator OnEvasion(Unit Owner, Unit Attacker) {
		List<EvasionDisInfo> EvasionDisInfoList = new List<EvasionDisInfo>();
        EvasionDisInfoList.Add(new EvasionDisInfo(Owner.cachedTransform.right, GetEvasionDis(Owner, Owner.cachedTransform.right, Attacker)));
        EvasionDisInfoList.Add(new EvasionDisInfo(-Owner.cachedTransform.right, GetEvasionDis(Owner, -Owner.cachedTransform.right, Attacker)));

		EvasionDisInfoList.Sort(delegate(EvasionDisInfo tmp1, EvasionDisInfo tmp2) {
			return tmp1.Dis.CompareTo(tmp2.Dis) * -1;
		});

		Vector3 TargetPos = Owner.cachedTransform.position + EvasionDisInfoList[0].Look * 3 ;
		Owner.cachedTransform.LookAt(TargetPos);

		if( null != Owner )
		{
			Owner.SetEvasion();
		}

		yield return null;
	}

	/// <summary>
	/// Takes the point 8 units from the owner along look, clamps x to -9..10, snaps it to the nav
	/// mesh within the attacker distance, and returns its distance from the attacker.
	/// </summary>
	float GetEvasionDis(Unit Owner, Vector3 look, Unit Attacker) {
		Vector3 FindPos = Owner.cachedTransform.position + look * 8 ;

		if( 10 < FindPos.x ) {
			FindPos.x = 10 ;
		}
		else if( -9 > FindPos.x ) {
			FindPos.x = -9 ;
		}

		Vector3 FixedPos = FindPos ;
		NavMeshHit navHit ;
		if( NavMesh.SamplePosition(FindPos, out navHit, Vector3.Distance(FindPos, Attacker.cachedTransform.position), 9) ) {
			FixedPos = navHit.position ;
		}

		_target.transform.position = FixedPos ;

		// 3. 대상하고의 거리를 측정.
		float PathDis = Vector3.Distance(Attacker.cachedTransform.position, FixedPos);
		return PathDis ;
	}
}
