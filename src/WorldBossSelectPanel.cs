/// <summary>
/// Lists the world bosses; choosing one closes the panel and opens the ready screen for it. The
/// account's ranks (by best and by total damage, of all ranked players) are read from the server
/// when it opens.
/// </summary>
public class WorldBossSelectPanel : UIBasePanel
{
	public WorldBossSelectList SelectList;
	public UILabel BestLbl;
	public UILabel TotalLbl;

	public override void LateInit()
	{
		base.LateInit();
		UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.WorldBoss).GetComponent<AssetInfoPanel>().SetTitleName(LowDataMgr.GetLocale(24601).title);
		SelectList.ShowList(0);

		BestLbl.text = TotalLbl.text = string.Empty;
		System.Collections.Generic.List<WorldBossLowData.DataInfo> bosses = LowDataMgr.GetWorldBossDataList();
		if (bosses.Count == 0)
			return;

		Singleton<WebSender>.instance.P_WORLDBOSS_INFO(bosses[0].worldbossStageId, delegate(TinyJSON.Variant json)
		{
			if ((string)json["ecode"] != "0")
				return;

			NetData.WorldBossUserInfo info = Immortal<NetData>.instance.worldBossUserInfo;
			BestLbl.text = string.Format("{0}/{1}", info.BestMyRank, info.BestTotal);
			TotalLbl.text = string.Format("{0}/{1}", info.SumMyRank, info.SumTotal);
		});
	}

	public void callbackClose(uint stageId)
	{
		Close();
		UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.WorldBoss, stageId);
	}
}
