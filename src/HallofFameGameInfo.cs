using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hall of fame battle: the two sides fight one unit against one, round by round. NowRound picks
/// the fighters from BattleUnitDic (key 0 the player, 1 the opponent); a round ends when one of them
/// dies or LimitTime runs out (a loss), and the side with more round wins takes the game.
/// </summary>
public class HallofFameGameInfo : GameInfoBase
{
	public override GAME_MODE GameMode{get{return GAME_MODE.PVP;}}

	public static bool isGameEnd;
	public static bool BattleStartCheck;
	// True between rounds; LimitTimeValue then counts down to the next round.
	public static bool NextRoundReady;

	public Dictionary<int, List<Unit>> BattleUnitDic = new Dictionary<int, List<Unit>>();
	public int NowRound;
	public int WinCnt;
	public int LoseCnt;

	public float LimitTime;
	public float LimitTimeValue;

	// Seconds between two rounds.
	public float RoundReadyTime = 3f;

	public FameGamePanel FamePanel;

	// Team 0's data first, then the opponent's.
	List<PlayerSyncData> syncDatas = new List<PlayerSyncData>();

	public void SetPlayerData(PlayerSyncData syncData)
	{
		syncDatas.Insert(0, syncData);
	}

	public void AddEnemyData(PlayerSyncData syncData)
	{
		syncDatas.Add(syncData);
	}

	protected override void InitDatas()
	{
		base.InitDatas();
		AutoMode = true;
		isGameEnd = false;
		BattleStartCheck = false;
	}

	// Each side stands at its team's center; only the round's fighter is out, the others wait.
	protected override void InitManagers()
	{
		base.InitManagers();
		foreach (PlayerSyncData data in syncDatas)
			CreatePlayerController(data);

		foreach (PlayerController controller in playerControllers.Values)
		{
			Transform center = GameObject.Find(controller.TeamID == 0 ? "Team1Center" : "Team2Center").transform;
			for (int i = 0; i < controller.Units.Count; i++)
			{
				controller.Units[i].transform.position = center.position;
				controller.Units[i].gameObject.SetActive(i == 0);
			}
		}
	}

	protected override void InitUI()
	{
		base.InitUI();
		FamePanel = UIMgr.Open("Pvp/FameGamePanel").GetComponent<FameGamePanel>();
	}

	protected override IEnumerator GameStartReady()
	{
		// The map and the HUD first (the HUD reads the fighters on its start).
		while (!PVPGameState.IsMapLoad || !FamePanel.LateInitLode)
			yield return null;

		Immortal<SceneManager>.instance.ShowLoadingTipPanel(false, null, SceneManager.eLoadingTipType.NONE);
		GameStart();
		FamePanel.GameStart();
	}

	public PlayerController GetPlayerController()
	{
		return FindPlayerController((int)TEAM_TYPE.PC);
	}

	public PlayerController GetEnemyPlayerController()
	{
		return FindPlayerController((int)TEAM_TYPE.NPC);
	}

	public override void GameStart()
	{
		base.GameStart();

		BattleUnitDic[0] = new List<Unit>(GetPlayerController().Units.ToArray());
		BattleUnitDic[1] = new List<Unit>(GetEnemyPlayerController().Units.ToArray());

		NowRound = 0;
		WinCnt = 0;
		LoseCnt = 0;
		LimitTime = RoundTime();
		isGameEnd = false;
		NextRoundReady = false;
		BattleStartCheck = true;
	}

	protected override void Update()
	{
		base.Update();

		if (isGameEnd || !BattleStartCheck)
			return;

		if (NextRoundReady)
		{
			LimitTimeValue -= Time.deltaTime;
			if (LimitTimeValue <= 0f)
			{
				NextRoundReady = false;
				LimitTime = RoundTime();
				BattleUnitDic[0][NowRound].gameObject.SetActive(true);
				BattleUnitDic[1][NowRound].gameObject.SetActive(true);
				StartLookAndControl(BattleUnitDic[0][NowRound]);
			}
			return;
		}

		LimitTime -= Time.deltaTime;
		if (BattleUnitDic[1][NowRound].IsDie)
			EndRound(true);
		else if (BattleUnitDic[0][NowRound].IsDie || LimitTime <= 0f)
			EndRound(false);
	}

	// The unit becomes its side's leader and the camera follows it.
	public void StartLookAndControl(Unit unit)
	{
		ChangeLeader(unit, false);
		Immortal<CameraManager>.instance.Follow(unit.transform, false);
	}

	void EndRound(bool win)
	{
		// The round's fighters leave the ring; the HUD moves on to the next pair.
		BattleUnitDic[0][NowRound].gameObject.SetActive(false);
		BattleUnitDic[1][NowRound].gameObject.SetActive(false);
		FamePanel.DeleteUnit(BattleUnitDic[0][NowRound]);
		if (win)
			WinCnt++;
		else
			LoseCnt++;
		NowRound++;

		int rounds = System.Math.Min(BattleUnitDic[0].Count, BattleUnitDic[1].Count);
		if (NowRound >= rounds || WinCnt * 2 > rounds || LoseCnt * 2 > rounds)
		{
			isGameEnd = true;
			BattleStartCheck = false;
			EndGame(WinCnt > LoseCnt);
			return;
		}

		NextRoundReady = true;
		LimitTimeValue = RoundReadyTime;
	}

	// The result goes to the server with both ranks, then the result screen shows it.
	public override void EndGame(bool isSuccess)
	{
		base.EndGame(isSuccess);
		FamePanel.GameEnd();
		NetData netData = Immortal<NetData>.instance;
		Singleton<WebSender>.instance.P_FAME_RESULT(isSuccess, (int)playingTime, netData.honorMainInfo.my_rank, netData.targetHonorInfo.rank, (res) =>
		{
			if ((string)res["ecode"] == "0")
				UIMgr.Open("PvpResultPanel", isSuccess);
		});
	}

	float RoundTime()
	{
		// Config is in milliseconds.
		return LowDataMgr.GetConfigValue("Pvp_Round_Time") / 1000f;
	}
}
