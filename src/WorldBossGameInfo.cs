/*
 * Runs a world boss stage. Start subscribes to the "InGameStart" and "CallGameStart" events, and
 * the overridden init hooks load the stage data, spawn the player controller and the boss, and
 * open the HUD. GameStartReady waits for the map to load, starts the game and places the gate and
 * wall objects. "InGameStart" plays the intro cutscene while walking the leader forward, and
 * SetStartOption snaps every actor to its end pose. "CallGameStart" unfreezes the boss, starts its
 * AI, the optional berserk buffs and the time limit, which Update counts down until EndGame
 * reports the total boss damage to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Kpro;

public class WorldBossGameInfo : GameInfoBase
{
	public override GAME_MODE GameMode { get { return GAME_MODE.WORLDBOSS; } }

	public uint StageID { get; set; }

	float StageLimitTime;

	protected override void Start()
	{
		base.Start();
		// Both handlers are removed in OnDestroy using the same method groups, so the
		// subscriptions last only as long as this object.
		Singleton<EventListner>.instance.RegisterListner("InGameStart", StartSceneEvent);
		Singleton<EventListner>.instance.RegisterListner("CallGameStart", CallGameStart);
	}

	private void Update()
	{
		base.Update();

		// While ending, ended or not yet live, the countdown is skipped. Before going live,
		// LoadingDelay ticks down. Once it drops below zero, the UI camera is re-enabled and the
		// world boss play action fires. LoadingDelay is then parked at float.MaxValue so the
		// action fires only once.
		if(PrepareEnd || isEnd || !GameLive){

			if( !GameLive )
			{
				LoadingDelay -= Time.deltaTime;
				if(LoadingDelay < 0)
				{
					Immortal<UIMgr>.instance.UICamera.enabled = true;
					Immortal<SceneManager>.instance.ActionEvent(_ACTION.PLAY_WORLDBOSS);

					LoadingDelay = float.MaxValue;
				}
			}

			return;
		}

		// The countdown runs only while the limit is positive, using TimeMgr's delta. Reaching
		// zero ends the match as a failure. The HUD shows whole seconds, so 12.7 displays as 12.
		if(StageLimitTime > 0){
			StageLimitTime -= Immortal<TimeMgr>.instance.DeltaTime();
			if(StageLimitTime <= 0)
			{
				PrepareEndGame(false);
				EndGame(false);
			}
			HudPanel.TimeUpdate((int)StageLimitTime);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		Singleton<EventListner>.instance.RemoveEvent("InGameStart", StartSceneEvent);
		Singleton<EventListner>.instance.RemoveEvent("CallGameStart", CallGameStart);
	}

	protected override void InitDatas()
	{
		base.InitDatas();

		_WorldBossLowData = LowDataMgr.GetWorldBossData(StageID);

		CutSceneMgr.LoadCutScene("CutScene/WorldBossCutScene/1/Sequence");

		CameraDisValue = 20.0f;
	}

	protected override void InitManagers()
	{
		base.InitManagers();

		CreatePlayerController(Immortal<NetData>.instance.PlayerSyncData);
		SpawnRaidBoss();
	}

	protected override void InitUI()
	{
		base.InitUI();
		HudPanel = UIMgr.Open("InGame/InGameHUDPanel").GetComponent<InGameHUDPanel>();
	}
	
	void SpawnRaidBoss(){
		
		Transform BossSpawnTransform = GameObject.Find("BossSpawnPosition").transform;

		if(null == BossSpawnTransform){
			Debug.LogError("보스 위치용 Transform이 존재하지 않습니다. : [Transform]BossSpawnPosition 필요");
		}

		Vector3 spawnPos;
		NavMeshHit navHit;
		// Snaps the spawn marker to the nav mesh within 10 units over all areas (mask -1). If no
		// point is found, the marker position is used as is.
		if (NavMesh.SamplePosition(BossSpawnTransform.position, out navHit, 10.0f, -1))
		{
			spawnPos = navHit.position;
		}
		else
		{
			spawnPos = BossSpawnTransform.position;
		}
		BossSpawnPosition = spawnPos;

		var unitinfo = new object[]{-1,(byte)1, 4, 8010101u, 2000};

		var bossobj = new GameObject("WORLD_BOSS");
		bossUnit = bossobj.AddComponent<Boss>();
		bossUnit.transform.position = spawnPos ; // Start 위치에 맞춰서 옮겨주자.
		bossUnit.transform.rotation = BossSpawnTransform.rotation ;
		bossUnit.Init(unitinfo);
		BossUnit = bossUnit;
		
		BossUnit.NotDamMode = true; // 컷씬을 위해 무적 유닛으로 해놓자.

		// Index 0 of the Boss list must already exist here, otherwise this lookup throws.
		Singleton<EventListner>.instance.TriggerEvent("HUD_SHOWBOSS", true, G_GameInfo.CharacterMgr.allTypeDic[UnitType.Boss][0]);

		CutSceneMgr.AddCutSceneEventTarget(bossobj, (int)CutSceneObjType.Boss); // 캐릭터는 이런식으로 컷씬 이벤트에 추가해주자.
	}

	Unit bossUnit;

	Vector3 BossSpawnPosition;

	Unit BossUnit;
	
	/// <summary>
	/// SetMapData adds the scene wall here, and SetStartOption later hides index 0, so SetMapData
	/// must run first.
	/// </summary>
	List<GameObject> SceneObjects = new List<GameObject>();
		
	/// <summary>
	/// Polls every frame until the map is loaded, then waits 1.4 seconds. It then hides the loading
	/// tip, sizes the screen, waits 0.2 seconds more, and only after that starts the game and sets
	/// up map objects.
	/// </summary>
	protected override IEnumerator GameStartReady(){

		while(true)
		{
			if (WorldBossGameState.IsMapLoad)
			{
				break;
			}

			yield return null;
		}

		float delay = Time.time + 1.4f;
		while (true)
		{			
			if (delay < Time.time)
			{
				break;
			}
			yield return null;
		}

		Immortal<SceneManager>.instance.ShowLoadingTipPanel(false);
		SetScreenSize();


		yield return new WaitForSeconds(0.2f);
		GameStart();
		SetMapData();
	}

	/// <summary>
	/// The server reply decides the follow-up. Code "0" opens the result panel with the damage and
	/// stage. "E_20250" shows a popup that returns to town. Any other code gets no UI response.
	/// </summary>
	public override void EndGame(bool isSuccess = false)
	{
		base.EndGame(isSuccess);

		HudPanel.Hide();

		float TotalDamaged = TotalDamage();
		Singleton<WebSender>.instance.P_WORLDBOSS_END((ulong)TotalDamaged, (int)playingTime
		, (variant) =>
		{
			if ((string)variant["ecode"] == "0")
			{
				UIMgr.Open("WorldBoss/WorldBossResultPanel", TotalDamaged ,StageID);
			}
			else if ((string)variant["ecode"] == "E_20250") //중복체크(결과 확인 전 다음 게임 시작)
			{
				Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(24953).title, () => { Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_TOWN); }, false);
			}
		});
	}

	/// <summary>
	/// After one second, re-enables the UI camera and opens the result panel, passing reward
	/// arguments on success or just the flag on failure. It then deactivates every unit, working on
	/// an array snapshot of the dictionary values.
	/// </summary>
	IEnumerator ResultAction(string resultUIPath, bool issuccess){

		yield return new WaitForSeconds(1.0f);
		Immortal<UIMgr>.instance.UICamera.enabled = true;
		
        yield return null;
        if (issuccess)
        {
            UIMgr.Open(resultUIPath, 3u, StageID, new TotalGachaData());
        }
        else
        {
            UIMgr.Open(resultUIPath, issuccess);
        }
        yield return null;

		Unit[] allUnits = new Unit[characterMgr.allUnitDic.Values.Count];
		characterMgr.allUnitDic.Values.CopyTo(allUnits, 0);
		foreach(Unit unit in allUnits){
			unit.gameObject.SetActive(false);
		}
	}
	
	void SetMapData(){
		
		// 보스는 초기에 최기화 상태.
		bossUnit.StaticState(true);

		// The gate bundle loads asynchronously and becomes the cutscene's wall target. The four
		// intro effects below are requested with empty callbacks.
		AssetbundleLoader.AssetLoad(AssetbundleLoader.CreateSuffixForPlatform("zeus_hugegate_001", ".assetbundle"), (arg) =>
		{
			var wall = Object.Instantiate(arg) as GameObject;
			wall.transform.position = new Vector3(-99.25f,0,0);
			CutSceneMgr.AddCutSceneEventTarget(wall, (int)CutSceneObjType.Wall); // 벽 생성 연출.
		}, 0u, false, false);

		AssetbundleLoader.GetEffect("Fx_zeus_intro_bridge", (arg) =>
		{
		});

		AssetbundleLoader.GetEffect("Fx_zeus_intro_bridge_01", (arg) =>
		{
		});

		AssetbundleLoader.GetEffect("Fx_zeus_intro_01", (arg) =>
		{
		});

		AssetbundleLoader.GetEffect("Fx_zeus_intro_02", (arg) =>
		{
		});

		// Opens a wall object at a fixed position, rotated 90 degrees about y, and records the
		// scene's existing wall so SetStartOption can hide it.
		_WallObject = WallObject.CreateWallObject(new Vector3(-100.77f, 0.58f, 0.0f), new Vector3(0, 90, 0), Vector3.one);
		_WallObject.Open();
		SceneObjects.Add(GameObject.Find("Zeus_wall_002_001"));
	}
	
	float DefaultTimeScale = 0;

	WallObject _WallObject ;
	
	void StartSceneEvent(object obj){

		// The time scale is saved here and restored in SetStartOption.
		DefaultTimeScale = Time.timeScale;

		CutSceneMgr.StartCutScene(SetStartOption);
		bossUnit.transform.position = new Vector3(-115.63f, 0.2f, -28.0f);

		// Started by name so that SetStartOption can stop it with StopCoroutine using the same
		// string.
		StartCoroutine("CutSceneUpdate");
	}
	
	/// <summary>
	/// After two frames, walks the leader toward (-91, 0, 0) at 5 units per second. It restarts the
	/// move animation whenever it stops and switches to idle once within 1 unit.
	/// </summary>
	IEnumerator CutSceneUpdate(){

		yield return null;
		yield return null;

		Unit LeaderUnit = playerControllers[0].Leader;

        LeaderUnit.PlayAnim(eAnimName.Anim_move);

		Vector3 TargetPos = new Vector3(-91, 0, 0);

		while(true){
			if( false == LeaderUnit.Animator.Animation.IsPlaying(LeaderUnit.Animator.GetAnimName(eAnimName.Anim_move)) ){
                LeaderUnit.PlayAnim(eAnimName.Anim_move);
			}

			Vector3 Look = TargetPos - LeaderUnit.transform.position;
			LeaderUnit.transform.position += Look.normalized * (5.0f * Time.deltaTime);

			if(Look.magnitude < 1){
                LeaderUnit.PlayAnim(eAnimName.Anim_idle);
				break;
			}
			
			yield return null;
		}

		yield return null;
	}
	
	/// <summary>
	/// 원래는 컷씬 재생 방식인데 서식스에서 문제가 발생..
	/// 방어적 코딩으로 해당 부분을 갈아엎어주자.
	/// </summary>
	void SetStartOption()
    {
        // Restores the saved time scale and resets startTime, so match timing counts from the end
        // of the intro.
        Time.timeScale = DefaultTimeScale;
        this.startTime = Time.time;

		CameraDisValue = 28.0f;
		Immortal<CameraManager>.instance.RtsCamera.MaxDistance = 50.0f;

		G_GameInfo.SpawnEffect("Fx_zeus_intro_bridge_01", 1, null, null, Vector3.one, (effect) =>
		{
			effect.transform.position = new Vector3(-31f, -0.2f, 0);
			effect.transform.rotation = Quaternion.Euler( new Vector3(0, 180, 0) );
		});

		// zeus_hugegate_001 컷씬 이벤트 타겟으로 잡아둔 놈들을 마무리로 실행시켜주자.
		// 컷씬이 진행되기전 터지는 경우도 있어서 방어적으로 코딩함.
		if(CutSceneMgr.CutSceneEventDic.ContainsKey((int)CutSceneObjType.Wall)){
			GameObject wall = CutSceneMgr.CutSceneEventDic[(int)CutSceneObjType.Wall];
			Animation anim = wall.GetComponent<Animation>();
			// Plays the wall animation and then jumps every state to its length, so the wall shows
			// its final frame at once.
			anim.Play();
			foreach(AnimationState state in anim){
				state.time = state.length;
			}
		}

		// 컷씬 코루틴용 Wait 코루틴 정지
		StopCoroutine("CutSceneUpdate"); // 어차피 끝으로 던져버릴거니까 정지

		// 유닛 마무리 동작.
        Unit LeaderUnit = playerControllers[0].Leader;
        // This is the same point CutSceneUpdate walks toward, so a stopped walk still ends in the
        // expected spot.
        LeaderUnit.transform.position = new Vector3(-91f, 0f, 0f);
        LeaderUnit.PlayAnim(eAnimName.Anim_idle);

        // 무덤 컷씬을 위해 잠시 숨겨놓은 보스 호출 & 마무리 동작.
        bossUnit.PlayAnim(eAnimName.Anim_idle, false, 0f, true, false);
        bossUnit.transform.position = new Vector3(-145.54f, 0f, 0f);
        bossUnit.ReComputeComponents(new Vector3(bossUnit.Radius, bossUnit.Height, bossUnit.Radius));
        SceneObjects[0].SetActive(false);

        // Freezes the boss again one frame later, after the idle animation and position set above.
        TempCoroutine.instance.NextFrame(() => bossUnit.StaticState(true));
	}
	
	void CallGameStart(object obj)
	{
		// Reverses the freeze from SetMapData and SetStartOption so the boss can act. The berserk
		// loop starts only when berserkType is 1, and limitTime arms the Update countdown.
		bossUnit.StaticState(false);
		RaidGameLive = true;

		RaidBossAIBase.SetRaidBossAI(10, BossUnit);
		if( 1 == _WorldBossLowData.berserkType )
		{
			StartCoroutine(BossBerserkUpdate());
		}

		StageLimitTime = _WorldBossLowData.limitTime;
		
		HudPanel.TimeUpdate((int)StageLimitTime);
	}

	public bool RaidGameLive = false;
	public WorldBossLowData.DataInfo _WorldBossLowData;

    IEnumerator BossBerserkUpdate()
    {
        // On each tick, while the boss exists and is usable, a multiplicative attribute is added
        // to both attack and defence rate and a HUD message is posted. The config value is divided
        // by 1,000,000, so 100000 becomes 0.1. The loop has no exit of its own.
        WaitForSeconds _wait = new WaitForSeconds(LowDataMgr.GetConfigValue("WorldBossBerserkTic"));
        
        float WorldBossBerserkValue = LowDataMgr.GetConfigValue("WorldBossBerserkValue") / 1000000.0f;
        while ( true)
        {
            yield return _wait;
            if(null != bossUnit && bossUnit.Usable )
            {
                bossUnit.CharInfo.Stats[AbilityType.AttackRate].Add(new Kpro.BaseAttribute(WorldBossBerserkValue, 0, "WorldBoss_Berserk", (int)OpCode.MUL));
                bossUnit.CharInfo.Stats[AbilityType.DefenceRate].Add(new Kpro.BaseAttribute(WorldBossBerserkValue, 0, "WorldBoss_Berserk", (int)OpCode.MUL));

                Singleton<EventListner>.instance.TriggerEvent("HUD_RAIDMSG", LowDataMgr.GetLocale(24959).desc);
            }
        }
    }
	
	public float TotalDamage()
	{
        // Returns zero when there is no character manager or no Boss unit. Otherwise it returns
        // the first Boss's damage meter total.
        if (null == characterMgr || false == characterMgr.allTypeDic.ContainsKey(UnitType.Boss) || characterMgr.allTypeDic[UnitType.Boss].Count <= 0)
		{
			return 0;
		}
	
		return (float)characterMgr.allTypeDic[UnitType.Boss][0].DamageMeter.TotalDamaged();
	}
}
