/// <summary>
/// Lists the world bosses; choosing one closes the panel and opens the ready screen for it.
/// </summary>
public class WorldBossSelectPanel : UIBasePanel
{
	public WorldBossSelectList SelectList;

	public override void LateInit()
	{
		base.LateInit();
		SelectList.ShowList(0);
	}

	public void callbackClose(uint stageId)
	{
		Close();
		UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.WorldBoss, stageId);
	}
}
