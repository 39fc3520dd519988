/// <summary>
/// Stage list of one map, opened by MapSelectPanel. SingleLevelCallback lets the map list redraw
/// when the difficulty changes here.
/// </summary>
public class SelStagePanel : UIBasePanel
{
	public System.Action SingleLevelCallback;
}
