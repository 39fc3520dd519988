/// <summary>
/// Game info of a single (story) stage.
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
}
