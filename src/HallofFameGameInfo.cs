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

	float RoundTime()
	{
		// Config is in milliseconds.
		return LowDataMgr.GetConfigValue("Pvp_Round_Time") / 1000f;
	}
}
