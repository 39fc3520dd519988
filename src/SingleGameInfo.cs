using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TinyJSON;

/// <summary>
/// Game info of a single (story) stage: the player's deck against the stage's npcs (its posting
/// rows), fought by the units' own AI. The stage is won when every npc has fallen; when the
/// player's units have all fallen the revive panel offers revive, retry or give up; the stage's
/// time limit running out loses it. The end is sent with P_PLAY_STAGE_END and the result shown.
/// </summary>
public class SingleGameInfo : GameInfoBase
{
	// The next stage starts by itself after a clear.
	public static bool AutoStartActive;

	public uint StageID { get; set; }

	public StageLowData.DataInfo StageInfo
	{
		get { return LowDataMgr.GetStage(StageID); }
	}

	public override GAME_MODE GameMode
	{
		get { return GAME_MODE.SINGLE; }
	}

	// Set while every unit of the player is down.
	private bool waitRevive;
	private bool anyUnitDied;

	protected override void InitManagers()
	{
		base.InitManagers();

		CreatePlayerController(Immortal<NetData>.instance.PlayerSyncData);
		SpawnNpcs();
	}

	protected override void InitUI()
	{
		base.InitUI();

		HudPanel = UIMgr.Open("InGame/InGameHUDPanel").GetComponent<InGameHUDPanel>();
	}

	// The stage's boss intro row (null for a stage without a boss).
	StageLowData.BossIntroInfo BossIntro
	{
		get { return LowDataMgr.GetStageBossInfoDic().GetValueOrDefault(StageID); }
	}

	/// <summary>
	/// Each posting row puts unitNum npcs of unitId in a line across the field, its group 8 units
	/// further on than the one before, facing the player's side. The boss of the intro row is
	/// spawned as a boss.
	/// </summary>
	void SpawnNpcs()
	{
		StageLowData.BossIntroInfo bossIntro = BossIntro;
		List<StageLowData.NpcPostingInfo> rows = LowDataMgr.GetStageNpcPostingList(StageID);
		for (int i = 0; i < rows.Count; i++)
		{
			for (int n = 0; n < rows[i].unitNum; n++)
			{
				Vector3 pos = new Vector3(n * 2f - (rows[i].unitNum - 1), 0f, 8f * (rows[i].groupNo + 1));
				SpawnNpc(rows[i].unitId, eTeamType.Team2, (int)rows[i].groupNo, pos, Quaternion.Euler(0f, 180f, 0f), bossIntro != null && rows[i].unitId == bossIntro.bossEnemyId);
			}
		}
	}

	protected override IEnumerator GameStartReady()
	{
		while (!SingleGameState.IsMapLoad)
			yield return null;

		Immortal<SceneManager>.instance.ShowLoadingTipPanel(false);
		yield return null;

		GameStart();
	}

	public override void GameStart()
	{
		base.GameStart();

		// The player's side fights by itself (the joystick and skill buttons are not drawn here).
		AutoMode = true;
		foreach (Unit unit in characterMgr.allUnitDic.Values)
		{
			unit.skill_AI = unit.gameObject.AddComponent<Skill_AI>();
			unit.skill_AI.Setup(unit);
		}
		// The boss's banner shows for two seconds.
		if (BossIntro != null)
			UIMgr.Open("BossCutscenePanel", 2f);
	}

	protected override void Update()
	{
		base.Update();

		if (!GameLive || isEnd || PrepareEnd)
			return;

		int timeLeft = (int)(StageInfo.limitTime - playingTime);
		HudPanel.TimeUpdate(timeLeft);

		if (characterMgr.AliveList(eTeamType.Team2).Count == 0)
			EndGame(true);
		else if (timeLeft <= 0)
			EndGame(false);
		else
		{
			// The panel opens once each time the last unit falls; a revive brings them back.
			bool allDown = FindOwnerPlayerController().AliveCount() == 0;
			if (allDown && !waitRevive)
				UIMgr.Open("InGame/InGameRevivePanel");
			waitRevive = allDown;
		}
	}

	protected override void OnDieUnit(Unit deadUnit)
	{
		base.OnDieUnit(deadUnit);

		if (deadUnit.TeamID == 0)
			anyUnitDied = true;
	}

	/// <summary>
	/// Clear rank: 3 stars, one off when the clear took longer than the stage's rank time and one
	/// off when a unit fell; 0 for a loss.
	/// </summary>
	public uint ClearRank(bool isSuccess)
	{
		if (!isSuccess)
			return 0;

		uint rank = 3;
		if (playingTime > StageInfo.rankTime)
			rank--;
		if (anyUnitDied)
			rank--;
		return rank;
	}

	public override void EndGame(bool isSuccess)
	{
		base.EndGame(isSuccess);

		HudPanel.Hide();

		uint rank = ClearRank(isSuccess);
		List<uint> units = new List<uint>();
		foreach (Pc pc in FindOwnerPlayerController().Units)
			units.Add(pc.syncData.Gsn);

		NetData.HotTimeMainData hotTime = Immortal<NetData>.instance.hot_time_ver;
		Singleton<WebSender>.instance.P_PLAY_STAGE_END(rank, (ulong)playingTime, units.ToArray(), 0, UserEndGame, new uint[0], hotTime != null ? (int)hotTime.hot_time_id : 0, new int[] { 0 }, (Variant json) =>
		{
			if ((string)json["ecode"] != "0")
				return;

			UIMgr.Open("StageStarViewPanel", rank, StageID, new TotalGachaData());
		});
	}
}
