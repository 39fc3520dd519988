using System.Collections;
using UnityEngine;

/// <summary>
/// Game info of the unit simulation tool scene. It loads the data tables when the scene starts
/// without the game's start, puts the target npc of team 1 on the field, and then starts the game:
/// IsDone turns true, so the tool's setup can run; SimulationGameCheck tells the states they run
/// inside the tool.
/// </summary>
public class SimulationGameInfo : GameInfoBase
{
	public static bool IsDone;
	public static bool SimulationGameCheck;

	// The enemy table's unit that stands as the target.
	const uint TargetNpcId = 9002;

	private bool tablesLoaded;

	public override GAME_MODE GameMode
	{
		get { return GAME_MODE.SKILLTOOL; }
	}

	protected override void Awake()
	{
		base.Awake();
		IsDone = false;
		SimulationGameCheck = true;
	}

	protected override void InitDatas()
	{
		base.InitDatas();

		// The tables load once per run: entered from a running game they are there already.
		tablesLoaded = Singleton<JsonLoader>.instance.isLoad;
		if (tablesLoaded)
			return;

		Immortal<NativeManager>.instance.SetInformation();
		Immortal<LowDataMgr>.instance.NotAssetLoad = true;
		Immortal<LowDataMgr>.instance.LowdataLoadEndCB = () =>
		{
			tablesLoaded = true;
		};
		Singleton<JsonLoader>.instance.StartLoader();
	}

	protected override IEnumerator GameStartReady()
	{
		while (!tablesLoaded)
			yield return null;

		SpawnNpc(TargetNpcId, eTeamType.Team2, 0, new Vector3(0f, 0f, 24f), Quaternion.Euler(0f, 180f, 0f));
		yield return null;

		GameStart();
	}

	public override void GameStart()
	{
		base.GameStart();
		IsDone = true;
	}

	// The tool's game never ends: a unit loaded while the game is held (the tool's ModelCreate) fights
	// on from the next frame.
	protected override void Update()
	{
		if (IsDone)
			GameLive = true;
		base.Update();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		IsDone = false;
		SimulationGameCheck = false;
	}
}
