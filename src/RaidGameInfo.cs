/*
 * Runs one raid stage, either a base or a secret raid. InitDatas reads the area type, rank time
 * and level for StageID and loads that area's cut scene. InitManagers builds the player
 * controller, the spawn controller and the boss. GameStartReady waits for the map, starts the game
 * and has SetMapData park the boss, which is cut-scene target 0, and open a wall. The InGameStart
 * event plays the cut scene, and its finish callback SetStartOption releases the boss and attaches
 * its AI. The boss's death calls EndGame, which reports the result to the server and shows the
 * result panel.
 */
using System.Collections;
using UnityEngine;
using TinyJSON;

public class RaidGameInfo : GameInfoBase
{
    /// <summary>
    /// Key into the raid, secret raid and raid boss tables. InitDatas, SpawnRaidBoss,
    /// SetStartOption and a winning EndGame all read it, so it must be set before InitDatas runs.
    /// </summary>
    public uint StageID { get; set; }
    public AutoStagePanel _AutoStagePanel;

    /// <summary>
    /// Set in InitDatas. Values 1 to 5 choose the cut scene, the SetMapData and SetStartOption
    /// staging, the kill quest and the area boss AI. Any other value skips all the per-area
    /// staging.
    /// </summary>
    public byte areaType;
    public uint stageString;
    /// <summary>
    /// Compared with playingTime in ResultAction to pick the rank shown on a win.
    /// </summary>
    public uint rankTime;
    public uint maplevel;

    /// <summary>
    /// BossUnit and bossUnit both end up holding the same Boss built in SpawnRaidBoss. OnDieUnit
    /// compares deaths against BossUnit, and SetStartOption hands BossUnit to the AI.
    /// </summary>
    private Unit BossUnit;
    private Unit bossUnit;
    /// <summary>
    /// First holds the NavMesh-sampled spawn point. For areas 1, 3 and 4, SetMapData overwrites it
    /// with the boss's position just before moving the boss aside, and SetStartOption moves the
    /// boss back to it.
    /// </summary>
    private Vector3 BossSpawnPosition;

    private WallObject _WallObject;
    /// <summary>
    /// Scene object named CloseObject. It is hidden while the boss spawns and shown again when the
    /// cut scene ends.
    /// </summary>
    private GameObject CloseObject;

    /// <summary>
    /// Turned on only in SetStartOption, once the opening cut scene has finished.
    /// </summary>
    public bool RaidGameLive = false;

    public static bool AutoStartActive;
    public static bool AutoEnergyBuyActive;

    /// <summary>
    /// Time scale saved when the cut scene starts, so that SetStartOption can put it back.
    /// </summary>
    private float DefaultTimeScale;

    public override GAME_MODE GameMode
    {
        get
        {
            return GAME_MODE.RAID;
        }
    }

	protected override void Start()
	{
		base.Start();
        // StartSceneEvent runs whenever InGameStart is triggered. OnDestroy removes the listener
        // again.
        Singleton<EventListner>.instance.RegisterListner("InGameStart", new System.Action<object>(StartSceneEvent));
	}

	// Update is called once per frame
	void Update ()
    {
        base.Update();

        // Until GameLive is true, LoadingDelay counts down by frame time. When it drops below
        // zero, the UI camera is enabled and PLAY_RAID is sent. Resetting the delay to
        // float.MaxValue keeps this from firing a second time.
        if(GameLive == false)
        {
            LoadingDelay -= Time.deltaTime;
            if(LoadingDelay < 0.0f)
            {
                Immortal<UIMgr>.instance.UICamera.enabled = true;
                Immortal<SceneManager>.instance.ActionEvent(_ACTION.PLAY_RAID);

                LoadingDelay = float.MaxValue;
            }
        }
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
        Singleton<EventListner>.instance.RemoveEvent("InGameStart", new System.Action<object>(StartSceneEvent));
	}

    protected override void InitDatas()
	{
		base.InitDatas();

        // Base and secret raids fill the same four fields from different tables. Any other raid
        // type leaves them unchanged, so no cut scene is chosen below unless areaType already
        // holds 1 to 5.
        if (Immortal<NetData>.instance.curRaidType == eRaidType.Base)
        {
            RaidLowData.DataInfo _RaidDataInfo = LowDataMgr.GetRaidData(StageID);
    
            areaType = _RaidDataInfo.areaType;
            stageString = _RaidDataInfo.stageString;
            rankTime = _RaidDataInfo.rankTime;

            maplevel = _RaidDataInfo.level;

        }
        else if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
        {
            RaidLowData.SecretDataInfo _SecretDataInfo = LowDataMgr.GetSecretRaidData(StageID);

            areaType = _SecretDataInfo.areaType;
            stageString = _SecretDataInfo.stageString;
            rankTime = _SecretDataInfo.rankTime;

            maplevel = _SecretDataInfo.level;
        }
        // Each area type from 1 to 5 loads its own cut scene sequence. SpawnRaidBoss later
        // registers the boss as that cut scene's target 0.
        if (areaType == 1)
            CutSceneMgr.LoadCutScene("CutScene/RaidCutScene/Forest/Sequence");
        else if (areaType == 2)
            CutSceneMgr.LoadCutScene("CutScene/RaidCutScene/poison/Sequence");
        else if(areaType == 3)
            CutSceneMgr.LoadCutScene("CutScene/RaidCutScene/ice/Sequence");
        else if (areaType == 4)
            CutSceneMgr.LoadCutScene("CutScene/RaidCutScene/remains/Sequence");
        else if (areaType == 5)
            CutSceneMgr.LoadCutScene("CutScene/RaidCutScene/Volcano/Sequence");
    }

	protected override void InitManagers()
	{
		base.InitManagers();

        // The player controller is created first because InitSpawnCtlr binds the spawn controller
        // to the owner controller's Leader.
        CreatePlayerController(Immortal<NetData>.instance.PlayerSyncData);
        InitSpawnCtlr();
        SpawnRaidBoss();
	}

	protected override void InitUI()
	{
		base.InitUI();


        HudPanel = UIMgr.Open("InGame/InGameHUDPanel").GetComponent<InGameHUDPanel>();

        _AutoStagePanel = UIMgr.Open("AutoStagePanel").GetComponent<AutoStagePanel>();

        // The auto-stage panel stays loaded in _AutoStagePanel but is hidden 0.2 after opening.
        TempCoroutine.instance.FrameDelay(0.2f, delegate
        {
            _AutoStagePanel.Hide();
        });
	}

    void InitSpawnCtlr()
    {
        // Reuses the first SpawnController already in the scene. If there is none, one is
        // instantiated from MapComponent/SpawnController.
        SpawnController[] list = FindObjectsOfType<SpawnController>();
        if (list == null || list.Length == 0) 
        {
            spawnCtlr = ResourceMgr.InstAndGetComponent<SpawnController>("MapComponent/SpawnController");
        }
        else spawnCtlr = list[0];

        spawnCtlr.Init(FindOwnerPlayerController().Leader.gameObject);
        spawnGroup = spawnCtlr.GetList<SpawnGroup>();
    }

    void SpawnRaidBoss()
    {
        Transform targetPos = GameObject.Find("BossSpawnPosition").transform;
        if (null == targetPos)
        {
            Debug.LogError("보스 위치용 Transform이 존재하지 않습니다. : [Transform]BossSpawnPosition 필요");
        }

        CloseObject = GameObject.Find("CloseObject");
        if (CloseObject != null)
            CloseObject.SetActive(false);

        Vector3 sampledPosition;
        NavMeshHit hit;
        // Snaps the BossSpawnPosition marker to the nearest NavMesh point within 100 units, so the
        // boss stands on walkable ground. If no point is found, the marker's own position is used.
        if (NavMesh.SamplePosition(targetPos.position, out hit, 100, NavMesh.AllAreas))
        {
            sampledPosition = hit.position;
        }
        else
        {
            sampledPosition = targetPos.position;
        }

        BossSpawnPosition = sampledPosition;

        // Init arguments for the boss: Team2 and the unit id from the raid boss table for StageID,
        // with the other values passed as they stand.
        object[] parameters = new object[] { -1, eTeamType.Team2, 4, LowDataMgr.GetRaidBossData(StageID).unitId, 2000 };
        GameObject NewObject = new GameObject("RAID_BOSS");

        bossUnit = NewObject.AddComponent<Boss>();
        bossUnit.transform.position = sampledPosition;
        bossUnit.transform.rotation = targetPos.rotation;
        bossUnit.Init(parameters);
        BossUnit = bossUnit;

        // The HUD is given the first unit listed under UnitType.Boss in CharacterMgr.
        Singleton<EventListner>.instance.TriggerEvent("HUD_SHOWBOSS", true, G_GameInfo.CharacterMgr.allTypeDic[UnitType.Boss][0]);

        // Target index 0 is how SetMapData and SetStartOption reach this boss later.
        CutSceneMgr.AddCutSceneEventTarget(NewObject, 0);
    }

	protected override IEnumerator GameStartReady()
	{	
		// Polls every frame until RaidGameState.IsMapLoad is true. It then waits another 1.4
		// seconds of game time before hiding the loading tip and setting the screen size.
		while (true)
		{
			if (RaidGameState.IsMapLoad)
				break;

			yield return null;
		}

		float delay = 1.4f + Time.time;
		while (true)
		{
			if (delay < Time.time)
				break;

			yield return null;
		}

		Immortal<SceneManager>.instance.ShowLoadingTipPanel(false);
		
		SetScreenSize();

        yield return new WaitForSeconds(0.2f);

        // SetMapData runs after GameStart and depends on cut-scene target 0, which SpawnRaidBoss
        // registered during InitManagers.
        GameStart();
		SetMapData();
	}
	
    // The boss's fall wins the raid; when the player's units are all down the revive panel offers
    // a revive or giving up.
    protected override void OnDieUnit(Unit deadUnit)
    {
        base.OnDieUnit(deadUnit);

        // Once the end is being prepared or is done, further deaths are ignored, so the boss's
        // death can end the game only once.
        if (PrepareEnd || isEnd)
            return;

        // The boss's death is a win. Any other death only matters if it is a Team1 unit and leaves
        // the owner controller with no living units; then the revive panel opens.
        if (deadUnit == BossUnit)
        {
            PrepareEndGame(true);
            EndGame(true);
        }
        else if (deadUnit.TeamID == (byte)eTeamType.Team1 && FindOwnerPlayerController().AliveCount() == 0)
            UIMgr.Open("InGame/InGameRevivePanel");
    }

	public override void EndGame(bool isSuccess)
	{
		base.EndGame(isSuccess);

		// The HUD is hidden for every outcome, win or loss.
		HudPanel.Hide();



        if(isSuccess == true)
        {
            // On a win, adds a score of 1 to a leaderboard through MinNativeMgr.
            Immortal<MinNativeMgr>.instance.GoogleAddLeaderboardsScore("YOUR_LEADERBOARD_ID", 1);
        }

        // Both raid types send the success flag, play time, start time, current time and
        // UserEndGame. When the reply's success flag is true, ResultAction shows the star panel
        // for a win or the result panel for a loss.
        if (Immortal<NetData>.instance.curRaidType == eRaidType.Base)
        {
            Singleton<WebSender>.instance.P_PLAY_RAID_END(isSuccess, (ulong)playingTime, startTime, Time.time, UserEndGame,
                delegate(Variant json)
                {
                    if ((bool)json["success"] == true)
                    {
                        string str = (isSuccess == true) ? "StageStarViewPanel" : "RaidResultPanel";
                        StartCoroutine(ResultAction(str, isSuccess));
                    }

                    // The stage is marked cleared on a win whatever the reply's success flag says.
                    // Only base raids also run the boss kill quest check for the area.
                    if (isSuccess == true)
                    {
                        Immortal<NetData>.instance.SetRaidClearStage(StageID);
                        MissionManager.RaidBossKillQuestCheck((byte)areaType);
                    }

                });
        }
        else if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
        {
            Singleton<WebSender>.instance.P_PLAY_RAID_SECRET_END(isSuccess, (ulong)playingTime, startTime, Time.time, UserEndGame,
                            delegate(Variant json)
                            {
                                if ((bool)json["success"] == true)
                                {
                                    string str = (isSuccess == true) ? "StageStarViewPanel" : "RaidResultPanel";
                                    StartCoroutine(ResultAction(str, isSuccess));
                                }

                                // Secret raids mark the stage cleared on a win but run no area
                                // kill quest check here.
                                if (isSuccess == true)
                                {
                                    Immortal<NetData>.instance.SetRaidClearStage(StageID);
                                }
                            });
        }

        //mission logic
        if(isSuccess == true)
        {
            // Runs right after the request is sent, without waiting for the reply. Areas 1 to 5
            // map to KILL_BOSS1 to KILL_BOSS5, each with the map level, and other area types
            // record nothing.
            switch(areaType)
            {
                case 1:
                    MissionManager.RaidBossTypeKillQuestCheck(eQuestType.KILL_BOSS1, maplevel);
                    break;
                case 2:
                    MissionManager.RaidBossTypeKillQuestCheck(eQuestType.KILL_BOSS2, maplevel);
                    break;
                case 3:
                    MissionManager.RaidBossTypeKillQuestCheck(eQuestType.KILL_BOSS3, maplevel);
                    break;
                case 4:
                    MissionManager.RaidBossTypeKillQuestCheck(eQuestType.KILL_BOSS4, maplevel);
                    break;
                case 5:
                    MissionManager.RaidBossTypeKillQuestCheck(eQuestType.KILL_BOSS5, maplevel);
                    break;
            }
        }
	}

    /// <summary>
    /// Started from EndGame's server reply. On a win, the rank passed is 2 when playingTime exceeds
    /// rankTime and 3 otherwise. For example, with rankTime 120, a playingTime of 150 gives 2,
    /// while 100 or exactly 120 gives 3.
    /// </summary>
    IEnumerator ResultAction(string resultUIPath, bool issuccess)
    {
        // Waits one second after the reply before enabling the UI camera and opening the panel.
        yield return new WaitForSeconds(1.0f);
        Immortal<UIMgr>.instance.UICamera.enabled = true;
        yield return null;

        // The success panel gets the rank (3, one off past the raid's rank time), StageID and a new
        // TotalGachaData. The failure panel gets only the flag.
        if (issuccess == true)
            UIMgr.Open(resultUIPath, playingTime > rankTime ? 2u : 3u, StageID, new TotalGachaData());
        else
            UIMgr.Open(resultUIPath, issuccess);
        
        yield return null;

        // Once the panel is open, every registered unit is deactivated. The loop walks a copied
        // array of the dictionary's values rather than the dictionary itself.
        Unit[] allUnits = new Unit[characterMgr.allUnitDic.Values.Count];
        characterMgr.allUnitDic.Values.CopyTo(allUnits, 0);

        foreach (Unit unit in allUnits)
        {
            unit.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// For each area type, freezes the boss and opens a wall placed at a fixed spot. Areas 1, 3 and
    /// 4 first save the boss's position into BossSpawnPosition and then move it aside. Other area
    /// types get no staging at all.
    /// </summary>
    void SetMapData()
    {
        switch(areaType)
        {
            case 1:
                BossSpawnPosition = CutSceneMgr.CutSceneEventDic[0].transform.position;
                CutSceneMgr.CutSceneEventDic[0].GetComponent<Unit>().StaticState(true, 0.1f);
                // Moves the boss to x -64, keeping its y and z, and hides its shadow.
                // SetStartOption reverses both.
                CutSceneMgr.CutSceneEventDic[0].transform.position = new Vector3(-64, CutSceneMgr.CutSceneEventDic[0].transform.position.y, CutSceneMgr.CutSceneEventDic[0].transform.position.z);
                CutSceneMgr.CutSceneEventDic[0].GetComponent<Unit>().shadowGO.SetActive(false);
                _WallObject = WallObject.CreateWallObject(new Vector3(-20.5f, 0, 1), new Vector3(0, 90, 0), Vector3.one);
                _WallObject.Open();
				break;
            case 2:
                CutSceneMgr.CutSceneEventDic[0].GetComponent<Unit>().StaticState(true, 0.1f);
                // The poison door becomes target 1, which SetStartOption deactivates when the cut
                // scene ends.
                CutSceneMgr.AddCutSceneEventTarget(GameObject.Find("Poison_Raid_Door"), 1);

                _WallObject = WallObject.CreateWallObject(new Vector3(-19, 0, 0.3f), new Vector3(0, 90, 0), Vector3.one);
                _WallObject.Open();
                break;
            case 3:
                BossSpawnPosition = CutSceneMgr.CutSceneEventDic[0].transform.position;
                // Area 3 lowers the boss model by 3.2, moves the boss to x -103 and deactivates
                // it. SetStartOption undoes each of these steps.
                CutSceneMgr.CutSceneEventDic[0].GetComponent<Unit>().Model.Main.transform.localPosition = new Vector3(0, -3.2f, 0);
				CutSceneMgr.CutSceneEventDic[0].GetComponent<Unit>().StaticState(true, 0.1f);
                CutSceneMgr.CutSceneEventDic[0].transform.position = new Vector3(-103, CutSceneMgr.CutSceneEventDic[0].transform.position.y, CutSceneMgr.CutSceneEventDic[0].transform.position.z);
                CutSceneMgr.CutSceneEventDic[0].SetActive(false);
                // Loads an extra model asynchronously and, only once the load finishes, registers
                // it as target 1. It is placed at (-58, 3, 3), turned 90 degrees on y, and given
                // the default NPC animations for 9030102.
                AssetbundleLoader.AssetLoad(AssetbundleLoader.CreateSuffixForPlatform("biche_01"), delegate(GameObject prefabObj)
                {
                    GameObject modelGO = Instantiate(prefabObj) as GameObject;

                    modelGO.transform.position = new Vector3(-58, 3, 3);
                    modelGO.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                    modelGO.animation.cullingType = AnimationCullingType.AlwaysAnimate;
                    modelGO.animation.playAutomatically = false;
                    modelGO.AddComponent<AniEvent>();
                    ResourceLowData.AniInfo[] animDatas;
                    UnitDataFactory.SetupDefaultAnimForNpc(9030102, out animDatas);
                    AssetbundleLoader.AddAnimationClips(modelGO.animation, animDatas, delegate()
                    {
                        // Playing clip 22 and stopping right away leaves the model still at that
                        // clip instead of auto-playing.
                        modelGO.animation.Play(animDatas[22].aniName);
                        modelGO.animation.Stop();
                    });

                    CutSceneMgr.AddCutSceneEventTarget(modelGO, 1);
                });

                _WallObject = WallObject.CreateWallObject(new Vector3(-19, 3, -0.8f), new Vector3(0, 90, 0), Vector3.one);
                _WallObject.Open();
                break;
            case 4:
                BossSpawnPosition = CutSceneMgr.CutSceneEventDic[0].transform.position;
                CutSceneMgr.CutSceneEventDic[0].GetComponent<Unit>().StaticState(true, 0.1f);
                // Area 4 sets an absolute position of (-72.4, 0, 0) rather than keeping the boss's
                // y and z.
                CutSceneMgr.CutSceneEventDic[0].transform.position = new Vector3(-72.4f, 0, 0);

                _WallObject = WallObject.CreateWallObject(new Vector3(-27f, 3f, 0.3f), new Vector3(0, 90f, 0), Vector3.one * 0.7f);
                _WallObject.Open();
                break;
            case 5:
                CutSceneMgr.CutSceneEventDic[0].GetComponent<Unit>().StaticState(true, 0.1f);

                _WallObject = WallObject.CreateWallObject(new Vector3(-15f, 0, -0.3f), new Vector3(0, 90, 0), Vector3.one * 0.9f);
                _WallObject.Open();
                break;
        }
    }

    void StartSceneEvent(object obj)
    {
        // The time scale is saved before the cut scene plays, so SetStartOption can restore it
        // afterwards.
        DefaultTimeScale = Time.timeScale;
        CutSceneMgr.StartCutScene(SetStartOption);
    }

    /// <summary>
    /// Finish callback of the cut scene. It marks the raid live, stamps startTime for EndGame's
    /// report, then undoes SetMapData's staging for the area and unfreezes the boss.
    /// </summary>
    void SetStartOption()
    {
        Time.timeScale = DefaultTimeScale;
        RaidGameLive = true;
        startTime = Time.time;
        switch (areaType)
        {
            case 1:
                CutSceneMgr.CutSceneEventDic[0].transform.position = BossSpawnPosition;
                CutSceneMgr.CutSceneEventDic[0].GetComponent<Unit>().StaticState(false, 0.1f);
                CutSceneMgr.CutSceneEventDic[0].GetComponent<Unit>().shadowGO.SetActive(true);

                break;
            case 2:
                CutSceneMgr.CutSceneEventDic[0].SetActive(true);
                CutSceneMgr.CutSceneEventDic[0].GetComponent<Unit>().StaticState(false, 0.1f);
                // Area 2 places the boss at a fixed (-54, 0, 0) instead of a saved position, and
                // hides the door (target 1).
                CutSceneMgr.CutSceneEventDic[0].transform.position = new Vector3(-54, 0, 0);
                CutSceneMgr.CutSceneEventDic[1].SetActive(false);

                break;
            case 3:
                CutSceneMgr.CutSceneEventDic[0].SetActive(true);
                CutSceneMgr.CutSceneEventDic[0].GetComponent<Unit>().Model.Main.transform.localPosition = Vector3.zero;
                CutSceneMgr.CutSceneEventDic[0].transform.position = BossSpawnPosition;
                CutSceneMgr.CutSceneEventDic[0].GetComponent<Unit>().StaticState(false, 0.1f);
                CutSceneMgr.CutSceneEventDic[1].SetActive(false);

                break;
            case 4:
                CutSceneMgr.CutSceneEventDic[0].transform.position = BossSpawnPosition;
                CutSceneMgr.CutSceneEventDic[0].GetComponent<Unit>().StaticState(false, 0.1f);
                break;
            case 5:
                CutSceneMgr.CutSceneEventDic[0].GetComponent<Unit>().StaticState(false, 0.1f);
                break;
        }

        // The boss gets its AI only at this point, first from the raid boss table's unit id and
        // then by area type through RaidBossAIBase.
        BossAI.SetAI(BossUnit, LowDataMgr.GetRaidBossData(StageID).unitId);
        RaidBossAIBase.SetRaidBossAI(areaType, BossUnit);

        // Shows CloseObject again after SpawnRaidBoss hid it.
        if(CloseObject != null)
            CloseObject.SetActive(true);
    }
}
