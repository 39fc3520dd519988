using UnityEngine;

/// <summary>
/// Team PvP battle: each side starts with its first unit on the field and the next one joins
/// every SpawnDelay seconds. While units are waiting (SpawnLive) NextSpawnTime counts to the next
/// summon; after that it counts the time left, and running out ends the game as a loss.
/// </summary>
public class TeamPvpGameInfo : GameInfoBase
{
	public override GAME_MODE GameMode{get{return GAME_MODE.PVP;}}

	public bool SpawnLive;
	public float NextSpawnTime;
	public float SpawnDelay = 10f;

	private int spawnedCount;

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
}
