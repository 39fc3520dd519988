using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Team PvP battle (the arena): each side starts with its first unit on the field and the next one
/// joins every SpawnDelay seconds. While units are waiting (SpawnLive) NextSpawnTime counts to the
/// next summon; after that it counts the time left, and running out ends the game as a loss. A side
/// with no unit left loses; the end is sent to the arena and the result shown.
/// </summary>
public class TeamPvpGameInfo : GameInfoBase
{
	public override GAME_MODE GameMode{get{return GAME_MODE.PVP;}}

	public bool SpawnLive;
	public float NextSpawnTime;
	public float SpawnDelay = 10f;

	private int spawnedCount;

	// Key 0 the player, key 1 the opponent.
	private Dictionary<int, PlayerSyncData> playerSyncDatas = new Dictionary<int, PlayerSyncData>();

	public void SetPlayerData(PlayerSyncData syncData)
	{
		playerSyncDatas[0] = syncData;
	}

	public void AddEnemyData(PlayerSyncData syncData)
	{
		playerSyncDatas[1] = syncData;
	}

	// Each side stands on its team's center, its units side by side.
	protected override void InitManagers()
	{
		base.InitManagers();

		foreach (KeyValuePair<int, PlayerSyncData> data in playerSyncDatas)
		{
			PlayerController ctlr = CreatePlayerController(data.Value);
			Transform center = GameObject.Find(data.Key == 0 ? "Team1Center" : "Team2Center").transform;
			for (int i = 0; i < ctlr.Units.Count; i++)
				ctlr.Units[i].transform.position = center.position + center.right * (2f * i);
		}
	}

	protected override void InitUI()
	{
		base.InitUI();
		UIMgr.Open("TeamPvpHudPanel");
	}

	public PlayerController GetPlayerController()
	{
		return FindPlayerController((int)TEAM_TYPE.PC);
	}

	public PlayerController GetEnemyPlayerController()
	{
		return FindPlayerController((int)TEAM_TYPE.NPC);
	}

	// Both sides fight by themselves, as in PVPGameInfo.
	public override void GameStart()
	{
		base.GameStart();
		AutoMode = true;

		foreach (PlayerController ctlr in playerControllers.Values)
		{
			for (int i = 1; i < ctlr.Units.Count; i++)
				ctlr.Units[i].gameObject.SetActive(false);
		}
		spawnedCount = 1;
		SetNextTime();
	}

	protected override void Update()
	{
		base.Update();

		if (!GameLive || isEnd)
			return;

		NextSpawnTime -= Time.deltaTime;
		if (NextSpawnTime > 0f)
			return;

		if (!SpawnLive)
		{
			NextSpawnTime = 0f;
			ForcedGameEnd();
			return;
		}

		foreach (PlayerController ctlr in playerControllers.Values)
		{
			if (spawnedCount < ctlr.Units.Count)
				ctlr.Units[spawnedCount].gameObject.SetActive(true);
		}
		spawnedCount++;
		SetNextTime();
	}

	void SetNextTime()
	{
		SpawnLive = false;
		foreach (PlayerController ctlr in playerControllers.Values)
		{
			if (spawnedCount < ctlr.Units.Count)
				SpawnLive = true;
		}

		// Config is in milliseconds.
		NextSpawnTime = SpawnLive ? SpawnDelay : LowDataMgr.GetConfigValue("Pvp_Round_Time") / 1000f;
	}

	// The side whose last unit is gone loses.
	protected override void OnRemoveUnit(Unit removedUnit)
	{
		if (removedUnit == null || removedUnit.IsClone || removedUnit.IsHelper || isEnd)
			return;

		PlayerController ctlr = FindPlayerController(removedUnit.TeamID);
		if (ctlr == null || ctlr.AliveCount() > 0)
			return;

		PrepareEndGame(ctlr.TeamID != 0);
		EndGame(ctlr.TeamID != 0);
	}

	public override void EndGame(bool isSuccess)
	{
		base.EndGame(isSuccess);
		UIMgr.Close("TeamPvpHudPanel");

		Singleton<WebSender>.instance.P_ARENA_END(isSuccess, playingTime, (response) =>
		{
			if ((string)response["ecode"] != "0")
				return;

			UIMgr.Open("PvpResultPanel", isSuccess);
		});
	}
}
