/*
 * Runs a guild-war match of up to three rounds between the local team and one enemy team.
 * InitManagers groups each team's units by the round the server data assigns them and parks them
 * in formation. PvpGameStart then either scores a forfeit when a side has no units for the round,
 * or brings that round's units onto the field through NextRoundUpdate. Deaths, removals and the
 * round timer all feed NextRoundCheck, which scores the round after a 3 s FrameDelay and then
 * starts the next round or ends the match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TinyJSON;
using DG.Tweening;

public class GuildMatchGameInfo : GameInfoBase
{
    public override GAME_MODE GameMode { get { return GAME_MODE.PVP; } }

    /// <summary>
    /// Team IDs, compared against controller keys and Unit.TeamID; TeamSpawnCount is indexed by
    /// them.
    /// </summary>
    public const int myTID = 0;
    public const int targetTID = 1;

    /// <summary>
    /// Round indices into BattleUnitDic's inner dictionary. Round3 (2) also serves as the win count
    /// that ends the match in PvpGameStart and PlayerAllDeadCheck, so the match is two wins out of
    /// three.
    /// </summary>
    public const int Round1 = 0;
    public const int Round2 = 1;
    public const int Round3 = 2;

    public int NowRound = Round1;
    /// <summary>
    /// Next key AddEnemyData uses; it starts at 1 because key 0 (playerIndex) holds the local
    /// player.
    /// </summary>
    int enemyIndex = 1;

    public int EnemeyCount { get; set; }
    /// <summary>
    /// The outer key is the controller key (team) and the inner key is the round. Each list holds
    /// that round's units still in play and shrinks as they die or are withdrawn, so a missing or
    /// empty list means that side has lost or forfeited the round.
    /// </summary>
    public Dictionary<int, Dictionary<int, List<Unit>>> BattleUnitDic = new Dictionary<int, Dictionary<int, List<Unit>>>();
    public Dictionary<int, PlayerSyncData> playerSyncDatas = new Dictionary<int, PlayerSyncData>();

    int WinCnt = 0;
    int LoseCnt = 0;

    /// <summary>
    /// Key of the local player's sync data; InitManagers creates its controller before any other.
    /// </summary>
    readonly int playerIndex = 0;

	Transform team1CenterTrans;
	Transform team2CenterTrans;

	Transform Team1_MoveTarget;
	Transform Team2_MoveTarget;

	Transform MapCenter;


	public GuildMatchPanel InGameHudPanel;
    public QuarryHudPanel InGameQuarryHudPanel;

	/// <summary>
	/// Caches four scene anchors by name, so the scene needs objects named Team1Center,
	/// Team2Center, Team1_MoveTarget and Team2_MoveTarget, or .transform on a null Find result
	/// throws. isGameEnd is static, so it is reset here rather than carried over from a previous
	/// match.
	/// </summary>
	protected override void InitDatas()
	{
		base.InitDatas();
		team1CenterTrans = GameObject.Find("Team1Center").transform;
		team2CenterTrans = GameObject.Find("Team2Center").transform;
		Team1_MoveTarget = GameObject.Find("Team1_MoveTarget").transform;
		Team2_MoveTarget = GameObject.Find("Team2_MoveTarget").transform;

		G_GameInfo.GameInfo.AutoMode = true;
		isGameEnd = false;

		// Requests the countdown effect with a callback that does nothing; PvpGameStart requests
		// the same effect again each round.
		AssetbundleLoader.GetEffect("Fx_battlecountdown_01", (obj) => {
		});

		SoundHelper.SetSoundLoad(256);
	}

    RtsCamera cam;
    /// <summary>
    /// These flags are static, so they are shared by every instance. BattleStartCheck is true only
    /// while a round is being fought and lets Update run the timer. NextRoundReady is true between
    /// StartNextRound and NextRoundUpdate, and it pauses both the timer and TimeLimitEndRound.
    /// </summary>
    public static bool BattleStartCheck;
    GameObject CameraCenterObj;
    /// <summary>
    /// LimitTimeValue holds the round length set by PvpGameStart; LimitTime counts down from it in
    /// Update.
    /// </summary>
    public float LimitTimeValue;
    public float LimitTime;
    public static bool NextRoundReady;

    /// <summary>
    /// Puts the camera in its round-start framing: position (0,0,6.5), distance 16.5, tilt 34 and
    /// rotation -180. Smoothing is off so the jump happens at once; PvpGameStart turns smoothing
    /// back on.
    /// </summary>
    void RoundStartCamSetting()
    {
        cam = Immortal<CameraManager>.instance.RtsCamera;
        cam.EndFollow();
        Vector3 CamPosition = new Vector3(0, 0, 6.5f);
        
        cam.ResetToInitialValues();

        Quaternion CamRotation = Quaternion.Euler(new Vector3(G_GameInfo.GameInfo.EndNavMeshGroup().end.rotation.eulerAngles.x, G_GameInfo.GameInfo.EndNavMeshGroup().end.rotation.eulerAngles.y - 180, G_GameInfo.GameInfo.EndNavMeshGroup().end.rotation.eulerAngles.z));

        // Fog begins at 35 units and is full at 50.
        RenderSettings.fogStartDistance = 35f;
        RenderSettings.fogEndDistance = 50f;
        cam.JumpTo(CamPosition);
        cam.Smoothing = false;
        cam.Distance = 16.5f;
        cam.LookAtHeightOffset = CamPosition.y + 0.7f;
        cam.Tilt = 34f;
        cam.Rotation = -180;
    }

    /// <summary>
    /// Set once a match result is decided; Update and the delayed round callback in NextRoundCheck
    /// stop on it.
    /// </summary>
    public static bool isGameEnd = false;
    void RoundPlayCamSetting()
    {
    }

	/// <summary>
	/// SetPlayerData must have run first, because playerSyncDatas[playerIndex] is read directly and
	/// throws if key 0 is missing. The local controller is created first, then one controller for
	/// each other entry.
	/// </summary>
	protected override void InitManagers()
	{
		base.InitManagers();
        CreatePlayerController(playerSyncDatas[playerIndex]);

        foreach (var iter in playerSyncDatas)
        {
            if (iter.Key == playerIndex)
                continue;

            CreatePlayerController(iter.Value);
        }

        foreach (var valuePair in playerControllers)
        {
			int unitCount = 0;
            int walkIndex = 0;

            // Each unit is filed under the round NetData gives it, looked up by Pc_Gsn and by
            // whether its team is the local one. It is frozen with its NavMeshAgent off until
            // NextRoundUpdate releases it.
            foreach (Unit unit in valuePair.Value.Units)
            {
                if (!BattleUnitDic.ContainsKey(valuePair.Key)) {
                    BattleUnitDic.Add(valuePair.Key, new Dictionary<int, List<Unit>>());
                }

                byte ThisRound = Immortal<NetData>.instance.GetTeamRoundNumber(valuePair.Key == myTID, unit.Pc_Gsn);
                if (!BattleUnitDic[valuePair.Key].ContainsKey(ThisRound)) {
                    BattleUnitDic[valuePair.Key].Add(ThisRound, new List<Unit>());
                }
                BattleUnitDic[valuePair.Key][ThisRound].Add(unit);

                unitCount++;

                unit.navAgent.enabled = false;
                unit.StopState = true;
				Transform YLevelTrans = null;
				
				if (valuePair.Key == myTID)
				{
					YLevelTrans = team1CenterTrans;
				}
				else
				{
					YLevelTrans = team2CenterTrans;
				}

				// Formation: walkIndex % 3 picks the column (0 centre, 1 four right, 2 four left)
				// and walkIndex / 3 picks the row (0, 4 or 8 back along forward). For example,
				// walkIndex 5 ends at centre - right*4 - forward*4. Past index 8 neither switch
				// matches, so extra units stay on the centre. walkIndex restarts for each team,
				// not for each round.
				unit.cachedTransform.position = YLevelTrans.position;

				switch (walkIndex)
				{
					case 0:
					case 3:
					case 6:
						unit.cachedTransform.position = YLevelTrans.position;
						break;
					case 1:
					case 4:
					case 7:
						unit.cachedTransform.position += YLevelTrans.right * 4;
						break;
					case 2:
					case 5:
					case 8:
						unit.cachedTransform.position -= YLevelTrans.right * 4;
						break;
				}
				switch (walkIndex)
				{
					case 0:
					case 1:
					case 2:
						break;
					case 3:
					case 4:
					case 5:
						unit.cachedTransform.position -= YLevelTrans.forward * 4;
						break;
					case 6:
					case 7:
					case 8:
						unit.cachedTransform.position -= YLevelTrans.forward * 8;
						break;
				}
				walkIndex++;
            }
        }
    }

    /// <summary>
    /// Restores the default time scale and sets the start camera. Clearing BattleStartCheck keeps
    /// Update from running the timer before the first round begins.
    /// </summary>
    protected override void CallLoadingCompleted()
    {
        base.CallLoadingCompleted();

        Time.timeScale = GameDefine.DefaultTimeScale;
        RoundStartCamSetting();
        BattleStartCheck = false;
    }

    protected override IEnumerator GameStartReady()
    {
        // Polls once per frame until the map reports it is loaded and at least 1.4 s have passed.
        var delay = Time.time + 1.4f;
        while (true)
        {
            if (PVPGameState.IsMapLoad && delay < Time.time)
            {
                break;
            }
            yield return null;
        }

        Immortal<SceneManager>.instance.ShowLoadingTipPanel(false);
        SetScreenSize();

        yield return new WaitForSeconds(0.2f);

        PvpGameStart();
    }

    /// <summary>
    /// Starts the round at NowRound. GameStartReady calls it for the first round, and
    /// StartNextRound calls it for each later one. The round length is the config value
    /// "Pvp_Round_Time" divided by 1000, so 60000 gives a LimitTime of 60.
    /// </summary>
    void PvpGameStart()
    {
        GameLive = true;
        Immortal<CameraManager>.instance.RtsCamera.Smoothing = true;

        LimitTime = LimitTimeValue = LowDataMgr.GetConfigValue("Pvp_Round_Time")/ 1000f;
        Immortal<UIMgr>.instance.UICamera.enabled = false;

        // After 0.5 s the countdown effect is shown on the HUD at 0.8 scale on layer 8 with sound
        // 256. After a further 3 s delay the round is resolved, and CreateEffect is captured so
        // either branch can remove the effect.
        TempCoroutine.instance.FrameDelay(0.5f, () => {
            GameObject CreateEffect = null;
            AssetbundleLoader.GetEffect("Fx_battlecountdown_01", (obj) => {
                if (obj == null)
                {
                    return;
                }
                CreateEffect = Instantiate(obj) as GameObject;
                CreateEffect.transform.parent = InGameHudPanel.transform;
                CreateEffect.transform.localPosition = Vector3.zero;
                CreateEffect.transform.localScale = Vector3.one * 0.8f;
                NGUITools.SetLayer(CreateEffect, 8);
                SoundHelper.PlaySfxSound(256, 2, false);
            });
            TempCoroutine.instance.FrameDelay(3f, () => {
                // A side forfeits if it has no list for NowRound or an empty one. For example, if
                // the enemy has no round-2 units, WinCnt rises without a fight; if both sides are
                // empty, both counters rise.
                bool IsMyTeamLose = !BattleUnitDic[myTID].ContainsKey(NowRound) || BattleUnitDic[myTID][NowRound].Count == 0;
                bool IsTargetTeamLose = !BattleUnitDic[targetTID].ContainsKey(NowRound) || BattleUnitDic[targetTID][NowRound].Count == 0;

                if (IsMyTeamLose || IsTargetTeamLose)
                {
                    if (IsTargetTeamLose) WinCnt++;
                    if (IsMyTeamLose) LoseCnt++;


                    InGameHudPanel.WinCountUpdate(WinCnt, LoseCnt);
                    Destroy(CreateEffect);


                    // The match ends on the last round or at 2 wins or 2 losses. Otherwise
                    // StartNextRound withdraws survivors and calls back into PvpGameStart.
                    if (NowRound == Round3 || WinCnt == Round3 || LoseCnt == Round3)
                    {
                        isGameEnd = true;
                        PrepareEndGame(WinCnt > LoseCnt);
                        BattleStartCheck = false;
                        EndGame(WinCnt > LoseCnt);
                    }
                    else
                    {
                        StartNextRound();
                    }
                    return;
                }

                // Both sides have units, so they are merged into one list and placed on the field
                // by NextRoundUpdate, which also starts the timer.
                List<Unit> NextUnits = new List<Unit>();
                for (int i = 0; i < BattleUnitDic[myTID][NowRound].Count; i++)
                {
                    NextUnits.Add(BattleUnitDic[myTID][NowRound][i]);
                }

                for (int i = 0; i < BattleUnitDic[targetTID][NowRound].Count; i++)
                {
                    NextUnits.Add(BattleUnitDic[targetTID][NowRound][i]);
                }
                StartCoroutine(NextRoundUpdate(NextUnits, null, 0.5f));
                Destroy(CreateEffect);
            });
        });

    }

    /// <summary>
    /// Counts LimitTime down only while a round is live: not after the match ended, not before
    /// NextRoundUpdate sets BattleStartCheck, and not while NextRoundReady marks a round change.
    /// LimitTime is clamped to 0, so TimeLimitEndRound runs once until PvpGameStart resets the
    /// time.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if(isGameEnd)
        {
            return;
        }

        if (!BattleStartCheck)
        {
            return;
        }

        if (NextRoundReady)
        {
            return;
        }

        if (LimitTime > 0)
        {
                LimitTime -= Immortal<TimeMgr>.instance.DeltaTime();
            if (LimitTime <= 0)
            {
                LimitTime = 0;
                TimeLimitEndRound();
            }
		}
    }

    List<SpawnWall> TeamWalls = new List<SpawnWall>();
    /// <summary>
    /// LimitTimeBuff holds five flags that NextRoundUpdate clears each round. TeamSpawnCount holds
    /// NextRoundUpdate's per-team placement counters, indexed by TeamID.
    /// </summary>
    bool[] LimitTimeBuff = new bool[5];
    int[] TeamSpawnCount = new int[3];

    protected override void CameraUpdate()
    {
    }
    public override Unit ChangeLeader(Unit newLeader, bool coexist = true)
    {
        return null;
    }
    protected override void InitUI()
    {
        base.InitUI();
        InGameHudPanel = UIMgr.Open("Pvp/GuildMatchPanel_N").GetComponent<GuildMatchPanel>();
    }

    /// <summary>
    /// Stores the local player's data under key 0, replacing any earlier value.
    /// </summary>
    public void SetPlayerData(PlayerSyncData syncData)
    {
        if (!playerSyncDatas.ContainsKey(playerIndex))
        {
            playerSyncDatas.Add(playerIndex, syncData);
        }
        playerSyncDatas[playerIndex] = syncData;
    }

    /// <summary>
    /// Each call adds its data under the next key from 1 upward, so the keys follow the order the
    /// enemies were added.
    /// </summary>
    public void AddEnemyData(PlayerSyncData syncData)
    {
        playerSyncDatas.Add(enemyIndex++, syncData);
    }

    public PlayerController GetPlayerController()
    {
        return FindPlayerController(myTID);
    }

    public PlayerController GetEnemyPlayerController()
    {
        return FindPlayerController(targetTID);
    }

    /// <summary>
    /// When time runs out, the local team loses the round. Each living local unit of the round is
    /// set to 0 HP, put into Dying and passed to NextRoundCheck. The list is copied first because
    /// NextRoundCheck removes entries from BattleUnitDic during the loop, and the Contains test
    /// skips units that are already removed.
    /// </summary>
    void TimeLimitEndRound()
    {
        if (NextRoundReady)
        {
            return;
        }

        var BattleUnits = new List<Unit>(BattleUnitDic[myTID][NowRound]);
        var ServerUnits = characterMgr.allTeamDic[myTID];

        for (int i = 0; i < BattleUnits.Count; i++)
        {
            if (BattleUnits[i] == null)
            {
                continue;
            }

            for (int j = 0; j < ServerUnits.Count; j++)
            {
                if(ServerUnits[j] != null && BattleUnitDic[myTID][NowRound].Contains(ServerUnits[j]) && !ServerUnits[j].IsDie && BattleUnits[i] == ServerUnits[j])
                {
                    ServerUnits[j].CharInfo.Hp = 0;
                    ServerUnits[j].ChangeState(UnitState.Dying, false);

                    NextRoundCheck(ServerUnits[j]);

                }
            }
        }
    }

    /// <summary>
    /// Only real units count toward round results; clones and helpers are ignored.
    /// </summary>
    protected override void OnDieUnit(Unit deadUnit)
    {
        if(deadUnit.IsClone || deadUnit.IsHelper)
        {
            return;
        }
        switch (deadUnit.UnitType)
        {
            case UnitType.Unit:
                NextRoundCheck(deadUnit);
            break;
		}
    }

    /// <summary>
    /// With returnedUnit set, the whole round list is withdrawn: each unit is frozen, shown with a
    /// regen-end effect, deactivated and removed. Otherwise only null or dead entries are dropped.
    /// The i-- after RemoveAt keeps the index on the element that slid into that place.
    /// </summary>
    void tempCheck(int Tid, int Round, bool returnedUnit = false)
    {
        for (int i = 0; i < BattleUnitDic[Tid][Round].Count; i++)
        {
            if (returnedUnit)
            {
                BattleUnitDic[Tid][Round][i].StaticState(true, 0.1f);
                BattleUnitDic[Tid][Round][i].StopState = true;
                G_GameInfo.SpawnEffect("Fx_Monster_RegenEnd_01", BattleUnitDic[Tid][Round][i].cachedTransform.position, Quaternion.identity);
                BattleUnitDic[Tid][Round][i].gameObject.SetActive(false);
                BattleUnitDic[Tid][Round].RemoveAt(i);
                i--;

            }
            else if(BattleUnitDic[Tid][Round][i] == null || BattleUnitDic[Tid][Round][i].IsDie)
            {
                BattleUnitDic[Tid][Round].RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// The Contains guard counts each unit once, so a unit reported again, for example by
    /// TimeLimitEndRound and then OnDieUnit, returns early. After dead entries are pruned on both
    /// sides, an empty side schedules the round result.
    /// </summary>
    void NextRoundCheck(Unit deadUnit)
    {
	    if (BattleUnitDic[(int)deadUnit.TeamID][NowRound].Contains(deadUnit))
	    {
		    BattleUnitDic[(int) deadUnit.TeamID][NowRound].Remove(deadUnit);
	    }
	    else
	    {
		    return;
	    }

        // Captures the round at scheduling time. Several deaths can schedule callbacks for the
        // same round, and only the first one still finds NowRound unchanged.
        int DeadRound = NowRound;
        PlayerController targetPlayerController = null;
        if (deadUnit.TeamID == myTID)
        {
            targetPlayerController = GetPlayerController();
        }
        else
        {
            targetPlayerController = GetEnemyPlayerController();
        }

        tempCheck(myTID, NowRound);
        tempCheck(targetTID, NowRound);


        bool IsMyTeamLose = BattleUnitDic[myTID][NowRound].Count == 0;
        bool IsTargetTeamLose = BattleUnitDic[targetTID][NowRound].Count == 0;

        if (IsMyTeamLose || IsTargetTeamLose)
        {
            NextRoundReady = false;
            TempCoroutine.instance.FrameDelay(3f, () => {

                // A match that already ended (its last side wiped out) starts no further round.
                if (DeadRound != NowRound || isGameEnd)
                {
                    return;
                }
                if (IsTargetTeamLose) WinCnt++;
                if (IsMyTeamLose) LoseCnt++;


                InGameHudPanel.WinCountUpdate(WinCnt, LoseCnt);

                // Same end rule as in PvpGameStart, written with the literal 2 instead of Round3.
                if (NowRound == Round3 || WinCnt == 2 || LoseCnt == 2)
                {
                    BattleStartCheck = false;
                    isGameEnd = true;
                    PrepareEndGame(WinCnt > LoseCnt);
                    EndGame(WinCnt > LoseCnt);
                }
                else
                {
                    StartNextRound();
                }
            });
        }
    }

    /// <summary>
    /// Survivors of the finished round are withdrawn (a side with no units in it has none) before
    /// the round index moves on and the next round starts.
    /// </summary>
    void StartNextRound()
    {
        if (BattleUnitDic[myTID].ContainsKey(NowRound)) tempCheck(myTID, NowRound, true);
        if (BattleUnitDic[targetTID].ContainsKey(NowRound)) tempCheck(targetTID, NowRound, true);

        NowRound++;
        NextRoundReady = true;

        PvpGameStart();
    }

    /// <summary>
    /// When a real unit is removed from play, PlayerAllDeadCheck may end the match at once instead
    /// of waiting for the round flow.
    /// </summary>
    protected override void OnRemoveUnit(Unit removedUnit)
    {
        if (null == removedUnit)
        {
            return;
        }

        if(removedUnit.IsClone || removedUnit.IsHelper)
        {
            return;
        }

        switch (removedUnit.UnitType)
        {
            case UnitType.Unit:
                PlayerController controller = null;
                if (removedUnit.TeamID == myTID)
                {
                    controller = GetPlayerController();
                }
                else
                {
                    controller = GetEnemyPlayerController();
                }
                PlayerAllDeadCheck(removedUnit.TeamID,() => {
                    // The wiped side's last round is counted here: NextRoundCheck counts it 3 s after the fall,
                    // when this end has come first.
                    if (removedUnit.TeamID == myTID) LoseCnt++; else WinCnt++;
                    isGameEnd = true;
                    PrepareEndGame(WinCnt > LoseCnt);
                    EndGame(WinCnt > LoseCnt);
                });
                break;
        }
    }

    public override void ChangeLeader_HPLimit(Unit unit)
    {
        return;
    }

    /// <summary>
    /// A team counts as dead when none of its non-clone units is still in characterMgr.allUnitDic
    /// and AliveCount is at most 0. Because &amp;&amp; binds tighter than ||, endAction also runs
    /// whenever either count has reached 2, whichever team is checked.
    /// </summary>
    void PlayerAllDeadCheck(byte teamID, System.Action endAction)
    {
        PlayerController controller = null;
        if (teamID == myTID)
        {
            controller = GetPlayerController();
        }
        else
        {
            controller = GetEnemyPlayerController();
        }

        bool dead = true;
        for (int i = 0; i < controller.Units.Count; i++)
        {
            if (controller.Units[i].IsClone)
            {
                continue;
            }
            int id = controller.Units[i].GetInstanceID();
            if (characterMgr.allUnitDic.ContainsKey(id))
            {
                dead = false;
                break;
            }
        }

        if (dead && controller.AliveCount() <= 0 || WinCnt == Round3 || LoseCnt == Round3)
        {
            endAction();
        }
    }

    /// <summary>
    /// Walks a usable unit along a NavMesh path to MapCenter, playing the move animation each
    /// frame, then sets it to idle and runs callevent. An unusable unit runs callevent at once.
    /// Setting NextRoundReady pauses the round timer.
    /// </summary>
    IEnumerator WinUnitSetStartPos(Unit unit, System.Action callevent)
    {
        if(!unit.Usable)
        {
            if (callevent != null)
            {
                callevent();
            }

            yield break;
        }
        NextRoundReady = true;
        unit.navAgent.enabled = true;
        unit.CalculatePath(MapCenter.transform.position);
        while (unit.MoveToPath())
        {
            unit.PlayAnim(eAnimName.Anim_move, true, 0.2f);
            yield return null;
        }
        unit.PlayAnim(eAnimName.Anim_idle, true, 0.1f, true);

        if(callevent != null)
        {
            callevent();
        }

        yield return null;

    }


	/// <summary>
	/// Places each unit at its team's move target. A team's first unit goes on the target, its
	/// second 4 units to the right and its third 4 to the left; a fourth or later falls back to the
	/// target. The counters are reset after the loop so the next round starts from 0.
	/// </summary>
	IEnumerator NextRoundUpdate(List<Unit> unit, System.Action callevent = null, float Delay = 0)
	{

		Immortal<UIMgr>.instance.UICamera.enabled = false;

		for (int i = 0; i < unit.Count; i++)
		{
			if (unit[i] == null) 
				continue;

			if (unit[i].LightObj != null)
			{
				unit[i].LightObj.SetActive(true);
			}

			unit[i].IsLeader = true;
			
			var targetTrn = unit[i].TeamID == myTID ? Team1_MoveTarget : Team2_MoveTarget;
			var pos = targetTrn.position;
			if(TeamSpawnCount[(int)unit[i].TeamID] == 1)
			{
				pos += targetTrn.right * 4;
			}
			else if (TeamSpawnCount[(int)unit[i].TeamID] == 2)
			{
				pos -= targetTrn.right * 4;
			}
			unit[i].cachedTransform.position = pos;
			unit[i].StaticState(false, 0.1f);
			unit[i].StopState = false;

			TeamSpawnCount[(int)unit[i].TeamID]++;
			G_GameInfo.SpawnEffect("Fx_Monster_Regen_04", 1f, unit[i].cachedTransform, unit[i].cachedTransform);
		}
		TeamSpawnCount[myTID] = TeamSpawnCount[targetTID] = 0;

		if (callevent != null)
		{
			callevent();
		}

		Immortal<UIMgr>.instance.UICamera.enabled = false;
		// Clearing NextRoundReady and setting BattleStartCheck is what starts the Update timer for
		// this round.
		NextRoundReady = false;
		BattleStartCheck = true;

		for (int i = 0 ; i < LimitTimeBuff.Length ; i++)
			LimitTimeBuff[i] = false;
        Immortal<UIMgr>.instance.UICamera.enabled = true;
        yield return null;

	}

    /// <summary>
    /// StopAllCoroutines halts any NextRoundUpdate or WinUnitSetStartPos still running on this
    /// component.
    /// </summary>
    public override void PrepareEndGame(bool win = false)
    {
        base.PrepareEndGame(win);
        BattleStartCheck = false;
        StopAllCoroutines();
     }

    /// <summary>
    /// When isGameEnd is set, the result goes to the server through P_GUILD_WAR_END. A nonzero
    /// ecode clears PVPGameInfo.isGameEnd, and for E_20171 or E_20096 a popup sends the player to
    /// town. On success a win runs the quest check, and the result panel opens with isSuccess.
    /// Without isGameEnd, the game returns straight to the guild-war lobby.
    /// </summary>
    public override void EndGame(bool isSuccess)
    {
        base.EndGame(isSuccess);
        BattleStartCheck = false;
        NextRoundReady = false;

        if (InGameHudPanel != null)
        {
            InGameHudPanel.Hide();
        }
        if(isGameEnd)
        {
            Singleton<WebSender>.instance.P_GUILD_WAR_END(isSuccess, (result) =>
            {
                if (result["ecode"] != "0")
                {
                    PVPGameInfo.isGameEnd = false;

                    if(result["ecode"] == "E_20171")
                    {
                        Immortal<UIMgr>.instance.OpenPopup("이미 다른 길드원이 점령하였습니다", () =>
                        {
                            Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_TOWN);
                        });
                    }
                    if(result["ecode"] == "E_20096")
                    {
                        Immortal<UIMgr>.instance.OpenPopup("전투시간이 초과되어 마을로 돌아갑니다.", () =>
                        {
                            Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_TOWN);
                        });
                    }
                    return;
                }

                if(isSuccess == true)
                {
                    MissionManager.GuildWarWinQuestCheck();
                }
                Immortal<UIMgr>.instance.UICamera.enabled = true;
                UIMgr.Open("Guild/GuildWarResultPanel", new object[]
                {
                        isSuccess
                });

            });
        }
        else
        {
            Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_GUILDWAR);
        }
        isGameEnd = true;
        Immortal<UIMgr>.instance.UICamera.enabled = true;
    }


}
