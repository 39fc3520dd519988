using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// The game info of a battle: the base of every game mode. It owns the character manager and the
/// player controllers, runs the start sequence (data, managers, UI, loading done, GameStartReady)
/// and keeps the live/end flags and the playing time.
/// </summary>
public class GameInfoBase : MonoBehaviour
{
	// Pauses the in-game cool time countdowns.
	public static bool NotTimeUpdate;

	// The quest id of the unit-death hint the revive panel shows.
	public static uint UnitDieQuestId;

	private GAME_MODE gameMode;
	public virtual GAME_MODE GameMode
	{
		get { return gameMode; }
		set { gameMode = value; }
	}

	public bool AutoMode;
	public bool EnemyAutoMode = true;
	public bool SkillAutoMode;

	// Set for tool scenes that use a game info without playing a game.
	public bool NotInGame;

	public bool GameLive;
	public bool PrepareEnd;
	public bool isEnd;
	public bool UserEndGame;

	public float CameraDisValue;
	public float LoadingDelay;
	public float ChangeLeaderDelay;

	public float startTime;
	private float endTime;

	public CharacterMgr characterMgr;
	public SpawnPool effectPool;
	public Dictionary<int, PlayerController> playerControllers = new Dictionary<int, PlayerController>();

	public SpawnController spawnCtlr;
	public List<SpawnGroup> spawnGroup = new List<SpawnGroup>();

	public InGameHUDPanel HudPanel;

	// Decides the dodges of every unit in the game.
	public UnitAI unitAI;

	// The panel the units' boards (names, HP bars) sit on.
	public UIPanel BoardPanel;

	// Seconds since the game started; fixed once it ended.
	public float playingTime
	{
		get { return (isEnd ? endTime : Time.time) - startTime; }
	}

	// The leaders of team 0 and team 1, the two units the camera frames.
	protected Unit ActiveUnit_1
	{
		get { return LeaderOf(0); }
	}

	protected Unit ActiveUnit_2
	{
		get { return LeaderOf(1); }
	}

	Unit LeaderOf(int teamId)
	{
		PlayerController ctlr = FindPlayerController(teamId);
		return ctlr != null ? ctlr.Leader : null;
	}

	public RtsCamera rtsCamera
	{
		get { return Immortal<CameraManager>.instance.RtsCamera; }
	}

	protected virtual void Awake()
	{
		G_GameInfo._GameInfo = this;

		characterMgr = new GameObject("CharacterMgr").AddComponent<CharacterMgr>();
		characterMgr.onDieUnit = OnDieUnit;
		characterMgr.onRemoveUnit = OnRemoveUnit;

		effectPool = PoolManager.Pools.Create("Effect");

		BoardPanel = new GameObject("BoardPanel").AddComponent<UIPanel>();
		unitAI = gameObject.AddComponent<UnitAI>();
	}

	protected virtual void Start()
	{
		if (NotInGame)
			return;

		InitDatas();
		InitManagers();
		InitUI();
		CallLoadingCompleted();
		StartCoroutine(GameStartReady());
	}

	protected virtual void Update()
	{
		if (GameLive && !isEnd)
			CameraUpdate();
	}

	protected virtual void OnDestroy()
	{
		if (G_GameInfo._GameInfo == this)
			G_GameInfo._GameInfo = null;

		if (effectPool != null)
			PoolManager.Pools.Destroy("Effect");

		// The boards' panel goes with the game that made it (a throw-away one, as the collection's hero detail makes).
		if (BoardPanel != null)
			Destroy(BoardPanel.gameObject);
	}

	protected virtual void InitDatas()
	{
		GameLive = false;
		PrepareEnd = false;
		isEnd = false;
		UserEndGame = false;
	}

	protected virtual void InitManagers()
	{
	}

	protected virtual void InitUI()
	{
	}

	protected virtual void CallLoadingCompleted()
	{
	}

	protected virtual IEnumerator GameStartReady()
	{
		yield return null;
		GameStart();
	}

	public virtual void GameStart()
	{
		GameLive = true;
		startTime = Time.time;
	}

	// The camera follows the player's leader.
	protected virtual void CameraUpdate()
	{
		PlayerController owner = FindOwnerPlayerController();
		if (owner != null && owner.Leader != null)
			rtsCamera.Follow(owner.Leader.cachedTransform, false);
	}

	// The last stretch of the map's path (null on a map without one).
	public NavMeshGroup EndNavMeshGroup()
	{
		NavMeshGroup[] groups = FindObjectsOfType<NavMeshGroup>();
		return groups.Length > 0 ? groups[groups.Length - 1] : null;
	}

	// The screen of this host keeps the size the player set up.
	public void SetScreenSize()
	{
	}

	public PlayerController CreatePlayerController(PlayerSyncData data)
	{
		PlayerController ctlr = new GameObject("PlayerController_" + data.TeamID).AddComponent<PlayerController>();
		playerControllers[data.TeamID] = ctlr;
		ctlr.Init(data);
		return ctlr;
	}

	public PlayerController FindPlayerController(int teamId)
	{
		return playerControllers.GetValueOrDefault(teamId);
	}

	// The local player's controller (team 0).
	public PlayerController FindOwnerPlayerController()
	{
		return FindPlayerController(0);
	}

	public void RemovePlayerController(PlayerController ctlr)
	{
		playerControllers.Remove(ctlr.TeamID);
		for (int i = 0; i < ctlr.Units.Count; i++)
		{
			if (ctlr.Units[i] != null)
				characterMgr.RemoveUnit(ctlr.Units[i]);
		}
	}

	public void AllRemovePlayerController()
	{
		foreach (PlayerController ctlr in new List<PlayerController>(playerControllers.Values))
		{
			RemovePlayerController(ctlr);
			Destroy(ctlr.gameObject);
		}
	}

	/// <summary>
	/// Makes newLeader its controller's leader. With coexist the old leader stays on the field,
	/// otherwise it is taken off. Returns the new leader.
	/// </summary>
	public virtual Unit ChangeLeader(Unit newLeader, bool coexist = true)
	{
		PlayerController owner = newLeader.Owner;
		Unit prev = owner.Leader;
		if (prev != null && prev != newLeader)
		{
			prev.IsLeader = false;
			if (!coexist)
				prev.gameObject.SetActive(false);
		}

		owner.Leader = newLeader;
		newLeader.IsLeader = true;
		newLeader.gameObject.SetActive(true);
		return newLeader;
	}

	// When the leader's HP runs out, the first living unit of its side takes over, and the HUD's leader slot shows it.
	public virtual void ChangeLeader_HPLimit(Unit unit)
	{
		if (unit.Owner == null || !unit.IsLeader || !unit.IsDie)
			return;

		Pc next = unit.Owner.Units.Find(pc => pc != null && pc != unit && !pc.IsDie);
		if (next != null && ChangeLeader(next, true) != null && HudPanel != null && unit.Owner == FindOwnerPlayerController())
			HudPanel.PartyInfo.ChangeUnitUI(unit, next);
	}

	protected virtual void OnDieUnit(Unit deadUnit)
	{
		ChangeLeader_HPLimit(deadUnit);
	}

	protected virtual void OnRemoveUnit(Unit removedUnit)
	{
	}

	// Brings the player's units back with full HP.
	public void RevivePlayer()
	{
		PlayerController owner = FindOwnerPlayerController();
		if (owner == null)
			return;

		for (int i = 0; i < owner.Units.Count; i++)
		{
			Pc pc = owner.Units[i];
			pc.gameObject.SetActive(true);
			pc.CharInfo.Hp = pc.CharInfo.MaxHp;
			pc.ChangeState(UnitState.Idle, true);
			characterMgr.AddUnit(pc);
		}
		Singleton<EventListner>.instance.TriggerEvent("Revive", null);
	}

	/// <summary>
	/// Spawns npc npcId for team at pos; a boss gets the Boss component.
	/// </summary>
	public GameObject SpawnNpc(uint npcId, eTeamType team, int groupNo, Vector3 pos, Quaternion rot = default(Quaternion), bool isBoss = false, bool regenEffect = false)
	{
		GameObject go = new GameObject("Npc_" + npcId);
		go.transform.position = pos;
		go.transform.rotation = rot;

		Npc npc = isBoss ? go.AddComponent<Boss>() : go.AddComponent<Npc>();
		npc.Init(new object[] { groupNo, (byte)team, 1, npcId });

		if (regenEffect)
			G_GameInfo.SpawnEffect("Fx_Monster_Regen_04", 1f, go.transform, null);
		return go;
	}

	public GameObject SpawnProp(uint propId, eTeamType team, int groupNo, Vector3 pos, Quaternion rot)
	{
		GameObject go = new GameObject("Prop_" + propId);
		go.transform.position = pos;
		go.transform.rotation = rot;

		Prop prop = go.AddComponent<Prop>();
		prop.Init(new object[] { groupNo, (byte)team, 1, propId });
		return go;
	}

	// Spawns count copies of the effect into pool and puts them back, so later spawns reuse them.
	public void FillSpawnPool(SpawnPool pool, string effectName, int count)
	{
		GameObject prefab = null;
		AssetbundleLoader.GetEffect(effectName, delegate(GameObject obj) { prefab = obj; });
		if (prefab == null || pool == null)
			return;

		List<Transform> spawned = new List<Transform>();
		for (int i = 0; i < count; i++)
			spawned.Add(pool.Spawn(prefab.transform, Vector3.zero, Quaternion.identity, pool.group));
		for (int i = 0; i < spawned.Count; i++)
			pool.Despawn(spawned[i], pool.group);
	}

	public virtual void PrepareEndGame(bool win = false)
	{
		PrepareEnd = true;
	}

	// GameLive stays set: the raid and world boss infos read GameLive false as a game still
	// loading, and send their play action again when it loads too long.
	public virtual void EndGame(bool isSuccess)
	{
		isEnd = true;
		endTime = Time.time;
	}

	// Ends the game as a loss (the player gave up or could not revive).
	public void ForcedGameEnd()
	{
		PrepareEndGame(false);
		EndGame(false);
	}
}
