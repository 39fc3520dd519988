using System.Collections;
using UnityEngine;

/// <summary>
/// Game mode for a floor of the infinite tower. The map's InfiniteSpawnGroups are the floor's
/// waves: the first spawns at the start and each one's last death (NextWave) spawns the next.
/// Clearing the last wave wins the floor; the floor's time running out loses it, and so does
/// giving up in the revive panel that opens when the player's side has fallen. The end is sent with P_INFINITE_END and the result shown in the ranking
/// screen.
/// </summary>
public class InfiniteGameInfo : GameInfoBase
{
	public override GAME_MODE GameMode
	{
		get { return GAME_MODE.INFINITE; }
	}

	InfiniteLowData.DataInfo stageData;
	float StageLimitTime;
	int waveIdx;

	protected override void InitDatas()
	{
		base.InitDatas();

		stageData = InfiniteGameState.curStageLowData;
		StageLimitTime = stageData.limitTime;
		waveIdx = 0;
	}

	protected override void InitManagers()
	{
		base.InitManagers();

		CreatePlayerController(Immortal<NetData>.instance.PlayerSyncData);

		SpawnController[] list = FindObjectsOfType<SpawnController>();
		spawnCtlr = list.Length > 0 ? list[0] : ResourceMgr.InstAndGetComponent<SpawnController>("MapComponent/SpawnController");
		spawnCtlr.Init(FindOwnerPlayerController().Leader.gameObject);
		spawnGroup = spawnCtlr.GetList<SpawnGroup>();
	}

	protected override void InitUI()
	{
		base.InitUI();
		HudPanel = UIMgr.Open("InGame/InGameHUDPanel").GetComponent<InGameHUDPanel>();
		HudPanel.TimeUpdate((int)StageLimitTime);
	}

	protected override IEnumerator GameStartReady()
	{
		while (!InfiniteGameState.IsMapLoad)
			yield return null;

		Immortal<SceneManager>.instance.ShowLoadingTipPanel(false);
		SetScreenSize();

		yield return new WaitForSeconds(0.2f);

		GameStart();
		SpawnWave();
	}

	protected override void Update()
	{
		base.Update();

		if (!GameLive || PrepareEnd || isEnd)
			return;

		StageLimitTime -= Time.deltaTime;
		HudPanel.TimeUpdate((int)StageLimitTime);
		if (StageLimitTime <= 0)
		{
			PrepareEndGame(false);
			EndGame(false);
		}
	}

	void SpawnWave()
	{
		InfiniteSpawnGroup group = spawnGroup[waveIdx] as InfiniteSpawnGroup;
		group.SpawnNpcs();
	}

	// Sent by the wave whose units are all dead.
	void NextWave()
	{
		if (PrepareEnd || isEnd)
			return;

		waveIdx++;
		if (waveIdx < spawnGroup.Count)
		{
			SpawnWave();
			return;
		}

		PrepareEndGame(true);
		EndGame(true);
	}

	protected override void OnDieUnit(Unit deadUnit)
	{
		base.OnDieUnit(deadUnit);

		// The npc's spawner tells its wave (InfiniteSpawnGroup), which sends NextWave when all fell.
		Npc npc = deadUnit as Npc;
		if (npc != null && npc.spawnner != null)
			npc.spawnner.SendEvent((int)SpawnGroup.eEvent.Dead);

		// The tower has no revive: the panel offers giving up (a loss) or retrying.
		if (!PrepareEnd && !isEnd && deadUnit.TeamID == (byte)eTeamType.Team1 && FindOwnerPlayerController().AliveCount() == 0)
			UIMgr.Open("InGame/InGameRevivePanel");
	}

	public override void EndGame(bool isSuccess)
	{
		base.EndGame(isSuccess);

		HudPanel.Hide();

		Singleton<WebSender>.instance.P_INFINITE_END(isSuccess, (ulong)playingTime, (ulong)startTime, (ulong)Time.time, UserEndGame, delegate(TinyJSON.Variant json)
		{
			if ((string)json["ecode"] == "0")
				UIMgr.Open("InfiniteTop/InfiniteRankingPanel", isSuccess, stageData.id);
		});
	}
}
