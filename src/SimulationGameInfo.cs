/// <summary>
/// Game info of the unit simulation tool scene. IsDone turns true once the game has started, so
/// the tool's setup can run; SimulationGameCheck tells the states they run inside the tool.
/// </summary>
public class SimulationGameInfo : GameInfoBase
{
	public static bool IsDone;
	public static bool SimulationGameCheck;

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

	public override void GameStart()
	{
		base.GameStart();
		IsDone = true;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		IsDone = false;
		SimulationGameCheck = false;
	}
}
