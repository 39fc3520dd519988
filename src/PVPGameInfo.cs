/*
 * Runs a PvP match scene. It places each side's units, then either starts at once or plays a
 * countdown, depending on PvpType. It ticks a round timer and settles the result when a team runs
 * out of units or the time runs out. Sync data must be supplied through SetPlayerData and
 * AddEnemyData before InitManagers builds the controllers; units are then grouped by team in
 * BattleUnitDic, which the round checks prune as units die. The static flags BattleStartCheck,
 * NextRoundReady and isGameEnd gate Update and are read elsewhere, for example by PvpAI. Ending
 * goes through PrepareEndGame and then EndGame, which reports per mode and opens the matching
 * result panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TinyJSON;

public class PVPGameInfo : GameInfoBase
{
	public override GAME_MODE GameMode{get{return GAME_MODE.PVP;}}
	/// <summary>
	/// Static, so the mode set before the scene loads stays in effect; nearly every branch below
	/// depends on it.
	/// </summary>
	public static ePVPTYPE PvpType = ePVPTYPE.TRAINING;
	
	public Light SceneLight;
	/// <summary>
	/// Maps a team ID (0 and 1 in the code below) to that team's battle units; NextRoundCheck
	/// removes dead or null entries, and an empty list ends the round.
	/// </summary>
	public Dictionary<int, List<Unit>> BattleUnitDic = new Dictionary<int, List<Unit>>();
	/// <summary>
	/// Static and reset in InitDatas; once true, Update stops ticking the timer, and EndGame's
	/// TRAINING branch uses it to choose between sending a result and returning to town.
	/// </summary>
	public static bool isGameEnd;
	/// <summary>
	/// Key of the local player's sync data; InitManagers creates this controller before any other.
	/// </summary>
	private readonly int playerIndex = 0;
	private Transform team1CenterTrans;
	private Transform team2CenterTrans;
	private Transform Team1_MoveTarget;
	private Transform Team2_MoveTarget;
	private Transform MapCenter;

	public PvpGamePanel InGameHudPanel;
	public QuarryHudPanel InGameQuarryHudPanel;
	
	public Dictionary<int, PlayerSyncData> playerSyncDatas = new Dictionary<int, PlayerSyncData>();
	/// <summary>
	/// Next key for enemy sync data; it starts at 1, so it never collides with playerIndex.
	/// </summary>
	private int enemyIndex = 1;
	public int EnemeyCount{get; set;}

	/// <summary>
	/// True only while a round is live; Update runs the timer only then.
	/// </summary>
	public static bool BattleStartCheck = false;
	
	private List<SpawnWall> TeamWalls = new List<SpawnWall>();
	
	private GameObject CameraCenterObj;
	/// <summary>
	/// LimitTimeValue keeps the full round length from config, and LimitTime counts down from it.
	/// </summary>
	public float LimitTimeValue;
	public float LimitTime;
	/// <summary>
	/// True between rounds (set by WinUnitSetStartPos or a sparring timeout); it pauses the timer
	/// and makes TimeLimitEndRound return early.
	/// </summary>
	public static bool NextRoundReady = false;
	
	private bool[] LimitTimeBuff = new bool[5];
	
	/// <summary>
	/// Per-team slot counter that NextRoundUpdate uses to spread units sideways; indexed by TeamID.
	/// </summary>
	private int[] TeamSpawnCount = new int[3];
	
	/// <summary>
	/// The scene must contain the named anchor objects, or reading .transform on the Find result
	/// throws. MapCenter and the spawn walls are looked up only in FRIEND_PVP and SPARRING.
	/// </summary>
	protected override void InitDatas()
	{
		base.InitDatas();
		
		team1CenterTrans = GameObject.Find("Team1Center").transform;
		team2CenterTrans = GameObject.Find("Team2Center").transform;
		
		Team1_MoveTarget = GameObject.Find("Team1_MoveTarget").transform;
		Team2_MoveTarget = GameObject.Find("Team2_MoveTarget").transform;
		
		if(PvpType == ePVPTYPE.FRIEND_PVP || PvpType == ePVPTYPE.SPARRING)
		{
			MapCenter = GameObject.Find("MapCenter").transform;
			TeamWalls.Add(GameObject.Find("Wall_TEAM1").GetComponent<SpawnWall>());
			TeamWalls.Add(GameObject.Find("Wall_TEAM2").GetComponent<SpawnWall>());
		}
		
		// isGameEnd is static, so it is cleared here; otherwise a previous match's end state would
		// keep Update from ticking.
		G_GameInfo.GameInfo.AutoMode = true;
		isGameEnd = false;
		// Loads the countdown effect and sound ahead of PvpGameStart; this callback discards the
		// loaded object.
		AssetbundleLoader.GetEffect("Fx_battlecountdown_01", delegate(GameObject obj) {
		});
		
		SoundHelper.SetSoundLoad((uint)SOUND.UI_COUNTDOWN);
	}

	/// <summary>
	/// SetPlayerData must have run first, because indexing playerSyncDatas[playerIndex] throws
	/// KeyNotFoundException when slot 0 is missing.
	/// </summary>
	protected override void InitManagers()
	{
		base.InitManagers();
		
		CreatePlayerController(playerSyncDatas[playerIndex]);
		foreach(var data in playerSyncDatas)
		{
			if(data.Key == playerIndex)
				continue;

			CreatePlayerController(data.Value);
		}

		foreach(var controller in playerControllers)
		{
			// The slot counter restarts for each controller, so each side lays out its units on
			// its own.
			int spawnIndex = 0;
			foreach(var unit in controller.Value.Units)
			{
				// battle 모드는 팀 번호로 생성
				if(!BattleUnitDic.ContainsKey((int)unit.TeamID))
				{
					BattleUnitDic.Add((int)unit.TeamID, new List<Unit>());
				}
				
				BattleUnitDic[(int)unit.TeamID].Add(unit);
				
				// Units stay frozen with navigation off until PvpGameStart or NextRoundUpdate
				// releases them.
				unit.navAgent.enabled = false;
				unit.StopState = true;
				Transform centerTrn = null;
				// The PC controller goes to Team1Center; every other controller goes to
				// Team2Center.
				if(controller.Key == (int)TEAM_TYPE.PC)
				{
					centerTrn = team1CenterTrans;
				}
				else
				{
					centerTrn = team2CenterTrans;
				}
				unit.transform.position = centerTrn.position;
				
				// Slot 0 stays on the centre, slot 1 goes 4 units to its right, slot 2 goes 4 to
				// its left and slot 3 goes 6 to its right; a fifth or later unit stays on the
				// centre.
				if(spawnIndex == 1)
				{
					unit.transform.position += (centerTrn.right*4f);
				}
				else if(spawnIndex == 2)
				{
					unit.transform.position -= (centerTrn.right*4f);
				}
				else if(spawnIndex == 3)
				{
					unit.transform.position += (centerTrn.right*6f);
				}
				
				spawnIndex++;
			}			
		}//end of foreach(var controller in playerControllers)
	}

	//정상 시작시 호출
	protected override void CallLoadingCompleted()
	{
		base.CallLoadingCompleted();
		Time.timeScale = GameDefine.DefaultTimeScale;//배속상태에서 사이드 이펙트 방지(게이지, 인터페이스오브젝트회전 등의 이펙트)
		
		Immortal<CameraManager>.instance.RtsCamera.Distance = GameDefine.CameraDis_Pvp;
		
		// Requires team 0 to hold at least one unit, since its first unit becomes leader.
		// BattleStartCheck stays false, so the timer does not tick yet.
		ChangeLeader(BattleUnitDic[0][0], false);
		BattleStartCheck = false;
	}
	
	/// <summary>
	/// Waits until the map reports loaded and at least 1.4 seconds have passed. It then hides the
	/// loading tip, sets the screen size and starts the match 0.2 seconds later.
	/// </summary>
	protected override IEnumerator GameStartReady()
	{
		float delay = Time.time + 1.4f;
		while(true)
		{
			if(PVPGameState.IsMapLoad && delay < Time.time)
				break;

			yield return null;
		}

		Immortal<SceneManager>.instance.ShowLoadingTipPanel(false, null, SceneManager.eLoadingTipType.NONE);
		SetScreenSize();
		yield return new WaitForSeconds(0.2f);

		PvpGameStart();
	}

	private void PvpGameStart()
	{
		// GameLive is set before units are released, in both start paths.
		GameLive = true;
		Immortal<CameraManager>.instance.RtsCamera.Smoothing = true;
		// The config value is in milliseconds; for example, 90000 becomes 90 seconds.
		LimitTime = LimitTimeValue = LowDataMgr.GetConfigValue("Pvp_Round_Time")/1000f;
		
		// Mine modes start at once: every unit is unfrozen, given navigation, made a leader, and
		// the timer begins immediately.
		if(PvpType == ePVPTYPE.MINE || PvpType == ePVPTYPE.MINE_MATCH)
		{
			foreach(var data in BattleUnitDic)
			{
				for(int i=0; i < data.Value.Count; ++i)
				{
					if(data.Value[i] != null)
					{
						data.Value[i].StopState = false;
						data.Value[i].StaticState(false ,0.1f);
						data.Value[i].navAgent.enabled = true;
						data.Value[i].IsLeader = true;
					}
				}
			}
			
			BattleStartCheck = true;
		}
		else
		{
			// Other modes turn off UI input, show the countdown after the 0.5 delay, and after a
			// further 3 call NextRoundUpdate, which places both teams and sets BattleStartCheck.
			Immortal<UIMgr>.instance.UICamera.enabled = false;
			TempCoroutine.instance.FrameDelay(0.5f, delegate() {
				GameObject CreateEffect = null;
				
				AssetbundleLoader.GetEffect("Fx_battlecountdown_01", delegate(GameObject obj) {
					if(obj == null) { return; }

					CreateEffect = Instantiate(obj) as GameObject;
					CreateEffect.transform.parent = InGameHudPanel.transform;
					CreateEffect.transform.localPosition = Vector3.zero;
					CreateEffect.transform.localScale = Vector3.one*0.8f;
					NGUITools.SetLayer(CreateEffect, 8);
					
					SoundHelper.PlaySfxSound((uint)SOUND.UI_COUNTDOWN, 2f, false);
				});
				
				TempCoroutine.instance.FrameDelay(3f, delegate() {
					// Copies team 0's units and then team 1's into one list for NextRoundUpdate to
					// place.
					List<Unit> BackupList = new List<Unit>();
					for(int i=0; i < BattleUnitDic[0].Count; ++i)
					{
						BackupList.Add(BattleUnitDic[0][i]);
					}
					for(int i=0; i < BattleUnitDic[1].Count; ++i)
					{
						BackupList.Add(BattleUnitDic[1][i]);
					}
					
					StartCoroutine(NextRoundUpdate(BackupList, null, 0.5f));
					Destroy(CreateEffect);
				});
			});
		}
	}

	protected override void Update()
	{
		base.Update();
		
		if(isGameEnd)
			return;
		
		if(!BattleStartCheck)
			return;
		
		if(NextRoundReady)
			return;
		
		// The countdown runs only while LimitTime is positive, so after it is clamped to zero
		// TimeLimitEndRound is called once per round.
		if(LimitTime > 0f)
		{
			LimitTime -= Immortal<TimeMgr>.instance.DeltaTime();
			if(LimitTime <= 0f)
			{
				LimitTime = 0f;
				TimeLimitEndRound();
			}
		}
	}
	
	protected override void CameraUpdate()
	{
		// In mine modes the camera follows the average position of every usable unit on both
		// teams; a result of exactly zero leaves the follow object where it was.
		if((PvpType == ePVPTYPE.MINE_MATCH || PvpType == ePVPTYPE.MINE) && BattleUnitDic.Count != 0)
		{
			Vector3 tmpCenter = Vector3.zero;
			
			int count = 0;
			for(int i=0; i < BattleUnitDic[0].Count; ++i)
			{
				if(BattleUnitDic[0][i].Usable)
				{
					tmpCenter += BattleUnitDic[0][i].cachedTransform.position;
					count++;
				}
			}
			
			for(int i=0; i < BattleUnitDic[1].Count; ++i)
			{
				if(BattleUnitDic[1][i].Usable)
				{
					tmpCenter += BattleUnitDic[1][i].cachedTransform.position;
					count++;
				}
			}
			
			tmpCenter = tmpCenter / count;
			
			if(CameraCenterObj==null)
			{
				// Created once and handed to the RTS camera to follow; later frames only move it.
				CameraCenterObj = new GameObject();
				CameraCenterObj.name = "CameraCenterObj";
				Immortal<CameraManager>.instance.RtsCamera.Follow(CameraCenterObj, false);
			}
						
			if( CameraCenterObj != null &&
				CameraCenterObj.transform != null &&
				tmpCenter != Vector3.zero)
			{
				CameraCenterObj.transform.position = tmpCenter;
			}
			return;
		}
		
		// Other modes zoom by the distance between the two active units: 14 up to 8 apart, then 14
		// plus half the distance, capped at 20. For example, 10 apart gives 19, and 12 or more
		// gives 20.
		if(ActiveUnit_1 == null || ActiveUnit_2 == null )
			return;
		
		float dis = (ActiveUnit_1.cachedTransform.position - ActiveUnit_2.cachedTransform.position).magnitude;
		float distance = 0;
		
		if(dis <= 8f)
			distance = 14;
		else
		{
			distance = 14 + (dis * 0.5f);
			if(distance > 20f)
				distance = 20f;
		}

		rtsCamera.Distance = distance;
	}
	
	/// <summary>
	/// After the base change, every unit of the new leader's owner is re-enabled with navigation
	/// off and put into idle.
	/// </summary>
	public override Unit ChangeLeader(Unit newLeader, bool coexist = true)
	{
		Unit CheckUnit = base.ChangeLeader(newLeader, coexist);
		
		foreach(var unit in CheckUnit.Owner.Units)
		{
			unit.gameObject.SetActive(true);
			unit.navAgent.enabled = false;
			//유닛의 상태와 상관없이 강제로 IDLE 재생(경직상태의 유닛을 선택이나 리더교체로 재생시킬 경우 선입력으로 IDLE액션이  동작하지 않는것을 방지)
			if(unit.FSM.IsEnable)
				unit.PlayAnim(eAnimName.Anim_idle, false, 0.1f, false, false);
			else
				unit.FSM.Enable(UnitState.Idle);
		}
		
		return CheckUnit;
	}
	
	
	protected override void InitUI()
	{
		base.InitUI();

		// Only one HUD is opened per mode, so the other field stays null; it is used only in its
		// own modes or behind null checks.
		if(PvpType == ePVPTYPE.MINE || PvpType == ePVPTYPE.MINE_MATCH)
			InGameQuarryHudPanel = (UIMgr.Open("QuarryHudPanel")).GetComponent<QuarryHudPanel>();
		else
			InGameHudPanel = (UIMgr.Open("Pvp/PvpGamePanel")).GetComponent<PvpGamePanel>();
	}


	/// <summary>
	/// Adds or replaces slot 0, so a repeat call overwrites the local player's data.
	/// </summary>
	public void SetPlayerData(PlayerSyncData syncData)
	{
		if(!playerSyncDatas.ContainsKey(playerIndex))
			playerSyncDatas.Add(playerIndex, syncData);
		
		playerSyncDatas[playerIndex] = syncData;
	}

	/// <summary>
	/// Each call takes the next key (1, 2, ...), so enemy entries never replace one another.
	/// </summary>
	public void AddEnemyData(PlayerSyncData syncData)
	{
		playerSyncDatas.Add(enemyIndex++, syncData);
	}

	public PlayerController GetPlayerController()
	{
		return FindPlayerController((int)TEAM_TYPE.PC);
	}

	public PlayerController GetEnemyPlayerController()
	{
		return FindPlayerController((int)TEAM_TYPE.NPC);
	}

	/// <summary>
	/// Time-out handling per mode. Training and mine modes kill every living team 0 unit, so
	/// running out of time becomes team 0's loss through the normal death handling.
	/// </summary>
	private void TimeLimitEndRound()
	{
		if(NextRoundReady)
			return;

		if(PvpType == ePVPTYPE.TRAINING ||
			PvpType == ePVPTYPE.MINE ||
			PvpType == ePVPTYPE.MINE_MATCH)
		{
			List<Unit> teamUnits = characterMgr.allTeamDic[0];
			for(int i=0; i < teamUnits.Count; ++i)
			{
				if(teamUnits[i] != null && !teamUnits[i].IsDie)
				{
					teamUnits[i].CharInfo.Hp = 0;
					teamUnits[i].ChangeState(UnitState.Dying, false);
				}
			}
		}
		else if(PvpType == ePVPTYPE.SPARRING)
		{
			// Sparring ends as a loss: NextRoundReady blocks further timer work, and
			// EndGame(false) follows after the 2 delay.
			PrepareEndGame(false);
			NextRoundReady = true;
			BattleStartCheck = false;

			if(InGameHudPanel != null)
				InGameHudPanel.GameEnd();

			TempCoroutine.instance.FrameDelay(2f, delegate() {
				EndGame(false);
			});
		}
		else
		{
			// Friendly PvP kills only team 0's leader, and only if it is still usable;
			// NextRoundCheck runs before the Dying state is entered.
			Unit leader = BattleUnitDic[0][0];
			if(!leader.Usable)
				return;

			leader.CharInfo.Hp = 0;
			NextRoundCheck(leader);
			leader.ChangeState(UnitState.Dying, false);
		}
	}

	/// <summary>
	/// Clones and helpers never count toward round results, and barricades are ignored too.
	/// </summary>
	protected override void OnDieUnit(Unit deadUnit)
	{
		if(deadUnit.IsClone || deadUnit.IsHelper)
			return;

		switch(deadUnit.UnitType)
		{
		case UnitType.Unit:
			{
				NextRoundCheck(deadUnit);
			}
			break;
		case UnitType.Barricade:
			break;
		}//end of switch
	}
	
	/// <summary>
	/// Runs for each counted death and for a friendly-PvP timeout. It prunes both teams, stops the
	/// round when one is empty, and otherwise removes the unit from the HUD.
	/// </summary>
	private void NextRoundCheck(Unit deadUnit)
	{
		//다음 라운드가 없는 팀전은 전체에서 정보 삭제
		if((PvpType == ePVPTYPE.TRAINING ||
			PvpType == ePVPTYPE.FRIEND_PVP) &&
			BattleUnitDic[deadUnit.TeamID].Contains(deadUnit))
				BattleUnitDic[deadUnit.TeamID].Remove(deadUnit);
		
		// Removes null or dead entries; --i revisits the index that RemoveAt shifted into. For
		// example, removing index 1 of [a, b, c] moves c to index 1, which is checked next.
		for(int i=0; i < BattleUnitDic[0].Count; ++i)
		{
			if(BattleUnitDic[0][i] == null ||
				BattleUnitDic[0][i].IsDie)
			{
				BattleUnitDic[0].RemoveAt(i);
				--i;
			}
		}
		
		for(int i=0; i < BattleUnitDic[1].Count; ++i)
		{
			if(BattleUnitDic[1][i] == null ||
				BattleUnitDic[1][i].IsDie)
			{
				BattleUnitDic[1].RemoveAt(i);
				--i;
			}
		}
		
		#region 양측 유닛이 다 죽은 경우 -> 배틀체크 스탑후 라운드 종료 처리
		// When either team has no units left, PrepareEndGame runs with its default win of false,
		// BattleStartCheck drops and the HUD is told the game ended.
		if(0==BattleUnitDic[0].Count || 0==BattleUnitDic[1].Count)
		{
			PrepareEndGame();
			BattleStartCheck = false;
			
			if(InGameHudPanel != null)
				InGameHudPanel.GameEnd();
			
			return;
		}//end of if(0==BattleUnitDic[0].Count || 0==BattleUnitDic[1].Count)
		#endregion
		
		#region 양측 유닛이 라운드 모두 사망하지 않아 계속 진행되는 경우	-> HUD에서 사망 유닛 삭제
			if(PvpType == ePVPTYPE.MINE || PvpType == ePVPTYPE.MINE_MATCH)
				InGameQuarryHudPanel.DeleteUnit(deadUnit);
			else if(PvpType == ePVPTYPE.TRAINING || 
					PvpType == ePVPTYPE.FRIEND_PVP)
				InGameHudPanel.DeleteUnit(deadUnit);
		#endregion
	}
	
	/// <summary>
	/// When a real unit is removed, its team's controller is checked, and once that team is wiped
	/// out the match ends.
	/// </summary>
	protected override void OnRemoveUnit(Unit removedUnit)
	{
		if(null == removedUnit)
			return;
		
		//용병이나 소환유닛인 경우 체크하지 않음 - 유닛 메모리 풀에서 생성된 경우 이름이 중복됨
		if(removedUnit.IsClone || removedUnit.IsHelper)
			return;

		switch(removedUnit.UnitType)
		{
		case UnitType.Unit:
			{
				PlayerController ctlr = null;
				if(removedUnit.TeamID == 0)
					ctlr = GetPlayerController();
				else
					ctlr = GetEnemyPlayerController();

				// The result is a win unless the wiped controller's TeamID is 0; isGameEnd is set
				// first, so EndGame's TRAINING branch reports to the server.
				PlayerAllDeadCheck(removedUnit.TeamID, delegate() {
					isGameEnd = true;
					PrepareEndGame(ctlr.TeamID != 0);
					EndGame(ctlr.TeamID != 0);	
				});
			}
			break;
		case UnitType.Barricade:
			break;
		}//end of switch
	}	
	
	public override void ChangeLeader_HPLimit(Unit unit){}
	
	/// <summary>
	/// A team counts as wiped only when none of its controller's non-clone units is still in
	/// characterMgr.allUnitDic by instance ID and AliveCount is zero; an empty unit list passes the
	/// first test.
	/// </summary>
	private void PlayerAllDeadCheck(byte teamID, Action endAction)
	{
		PlayerController ctlr = null;

		if(teamID == 0)
			ctlr = GetPlayerController();
		else
			ctlr = GetEnemyPlayerController();

		bool allDie = true;
		for(int i=0; i < ctlr.Units.Count; ++i)
		{
			if(ctlr.Units[i].IsClone) continue;

			int id = ctlr.Units[i].GetInstanceID();
			if(characterMgr.allUnitDic.ContainsKey(id))
			{
				allDie = false;
				break;
			}
		}
		
		if(allDie && ctlr.AliveCount() <= 0)
			endAction();
	}
	
	//------------------------------------------------------------------------------------------------------
	IEnumerator WinUnitSetStartPos(Unit unit, Action callevent)
	{
		// Unusable units go straight to the callback. Otherwise NextRoundReady pauses the timer
		// while the unit walks toward MapCenter, which is found only in FRIEND_PVP and SPARRING,
		// replaying the move animation each frame until MoveToPath returns false.
		if(!unit.Usable)
		{
			if(callevent != null)
				callevent();
			yield break;
		}
		
		NextRoundReady = true;
		unit.navAgent.enabled = true;
		
		unit.CalculatePath(MapCenter.transform.position);
		while(unit.MoveToPath(1f))
		{
			unit.PlayAnim(eAnimName.Anim_move, true, 0.2f);
			yield return null;
		}
		unit.PlayAnim(eAnimName.Anim_idle, true, 0.1f, true);
		if(callevent != null)
			callevent();
		yield return null;
	}
		
	/// <summary>
	/// Turns off UI input while every listed unit is re-lit, made leader, moved to its team's
	/// target with a spawn effect and unfrozen; the round then starts and input is turned back on.
	/// </summary>
	IEnumerator NextRoundUpdate(List<Unit> unit, Action callevent = null, float Delay = 0)
	{
		Immortal<UIMgr>.instance.UICamera.enabled = false;
		
		for(int i=0; i < unit.Count; ++i)
		{
			//다시살아난 유닛이 이펙트 보이도록 체크
			if(unit[i].LightObj != null)
			{
				unit[i].LightObj.SetActive(true);
			}
			
			unit[i].IsLeader = true;

			// Team 0 goes to Team1_MoveTarget and any other team to Team2_MoveTarget. The team
			// counter picks the slot: 0 at the centre, 1 four units right, 2 four left, 3 or more
			// back at the centre. The counters are not reset in this method, so they carry over
			// between calls.
			Transform targetTrn  = (unit[i].TeamID == 0) ? Team1_MoveTarget : Team2_MoveTarget;
			Vector3 pos = targetTrn.position;
			
			if(TeamSpawnCount[unit[i].TeamID] == 1)
			{
				pos += (targetTrn.right*4f);
			}
			else if(TeamSpawnCount[unit[i].TeamID] == 2)
			{
				pos -= (targetTrn.right*4f);
			}
			
			unit[i].cachedTransform.position = pos;
			unit[i].StaticState(false , 0.1f);

			unit[i].StopState = false;
			TeamSpawnCount[unit[i].TeamID]++;

			G_GameInfo.SpawnEffect("Fx_Monster_Regen_04", 1f, unit[i].cachedTransform, unit[i].cachedTransform, Vector3.one);
		}
		
		if(callevent != null)
			callevent();
		
		Immortal<UIMgr>.instance.UICamera.enabled = false;
		// Clearing NextRoundReady and setting BattleStartCheck is what lets Update run the round
		// timer.
		NextRoundReady = false;
		BattleStartCheck = true;

		for(int i=0; i < LimitTimeBuff.Length; ++i)
			LimitTimeBuff[i] = false;
		
		Immortal<UIMgr>.instance.UICamera.enabled = true;
		yield return null;
	}
	//-------------------------------------------------------------------------------------------------------	
	public override void PrepareEndGame(bool win = false)
	{
		// Besides halting the round, this stops every coroutine started on this component,
		// including an unfinished NextRoundUpdate or WinUnitSetStartPos.
		base.PrepareEndGame(win);
		
		BattleStartCheck = false;
		
		StopAllCoroutines();
	}
	
	/// <summary>
	/// Hides both HUDs, blacks out the scene light, then reports or opens a result per mode before
	/// marking the game ended and turning UI input back on.
	/// </summary>
	public override void EndGame(bool isSuccess)
	{
		base.EndGame(isSuccess);
		
		BattleStartCheck = false;
		NextRoundReady = false;
		if(InGameHudPanel != null)
			InGameHudPanel.Hide();
		if(InGameQuarryHudPanel != null)
			InGameQuarryHudPanel.Hide();
		
		if(SceneLight != null)
			SceneLight.color = new Color32(0, 0, 0, 255);

		if(PvpType == ePVPTYPE.TRAINING)
		{
			// isGameEnd is true here when OnRemoveUnit ended the match; only then is the result
			// sent, otherwise the player returns to town.
			if(isGameEnd)
			{
				Singleton<WebSender>.instance.P_PVP_END(isSuccess, playingTime, delegate(Variant response) {
					// Any ecode other than "0" clears isGameEnd and opens no result panel.
					if("0" != (string)response["ecode"])
					{
						isGameEnd = false;
						return;
					}

					UIMgr.Open("PvpResultPanel", isSuccess);
				});
					
				if(isSuccess)
				{
					Immortal<MinNativeMgr>.instance.GoogleClearQuest("YOUR_PVP_ACHIEVEMENT_ID");
				}
			}
			else
			{
				Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_TOWN);
			}
		}
		else if(PvpType == ePVPTYPE.FRIEND_PVP)
		{
			Singleton<WebSender>.instance.P_FRIEND_PVPEND(isSuccess, delegate(Variant json) {
				Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_FRIEND_TOWN);
			});
		}
		else if(PvpType == ePVPTYPE.MINE_MATCH)
		{
			Singleton<WebSender>.instance.BUILD_MINE_MATCHRESULT(isSuccess, playingTime, delegate(Variant json) {
				UIMgr.Open("MineMatchRewardPanel", isSuccess);
				if(isSuccess)
				{
					Immortal<MinNativeMgr>.instance.GoogleClearQuest("YOUR_MINE_MATCH_ACHIEVEMENT_ID");
				}
			});
		}
		else if(PvpType == ePVPTYPE.SPARRING)
		{
			// Sparring makes no server call; it passes each side's first unit's Gsn and
			// DamageMeter to the result panel.
			UIMgr.Open("Sparring/SparringResultPanel", isSuccess, 
				GetPlayerController().Units[0].syncData.Gsn, 
				GetPlayerController().Units[0].DamageMeter, 
				GetEnemyPlayerController().Units[0].syncData.Gsn, 
				GetEnemyPlayerController().Units[0].DamageMeter
			);
		}
		else if(PvpType == ePVPTYPE.MINE)
		{
			Singleton<WebSender>.instance.BUILD_MINE_RESULT(isSuccess, playingTime, (json)=> {
				UIMgr.Open("MineRewardPanel", isSuccess);
			});
		}
		
		// Set after every branch, so Update stays stopped whichever mode ended.
		isGameEnd = true;
		Immortal<UIMgr>.instance.UICamera.enabled = true;
	}
}
