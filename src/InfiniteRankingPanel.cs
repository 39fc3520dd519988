using UnityEngine;

/// <summary>
/// The infinite tower's ranking screen, shown when a floor ends (parameters: cleared, floor id):
/// the floor's result, the account's last cleared floor and rank of the difficulty and the
/// difficulty's ranking, read again from the server, and the town button.
/// </summary>
public class InfiniteRankingPanel : UIBasePanel
{
	public GameObject ClearObj;
	public GameObject FailObj;
	public UILabel FloorLbl;
	public UILabel RankLbl;
	public InfiniteRankingList RankList;
	public GameObject TownBtn;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(TownBtn).onClick = delegate(GameObject go)
		{
			Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_NEXT);
		};
	}

	public override void LateInit()
	{
		base.LateInit();
		if (parameters == null || parameters.Length == 0)
			return;

		bool clear = (bool)parameters[0];
		InfiniteLowData.DataInfo data = LowDataMgr.GetInfiniteStageData((uint)parameters[1]);
		ClearObj.SetActive(clear);
		FailObj.SetActive(!clear);

		Singleton<WebSender>.instance.P_INFINITE_MAIN(delegate(TinyJSON.Variant json)
		{
			if ((string)json["ecode"] != "0")
				return;

			NetData.InfiniteMainInfo info = Immortal<NetData>.instance.infiniteMainInfo;
			FloorLbl.text = string.Format(LowDataMgr.GetLocale(3315).title, Immortal<NetData>.instance.LastFloor(data.mapLevel));
			RankLbl.text = (data.mapLevel == 1 ? info.normal_rank : info.hard_rank).ToString();
			RankList.ShowList(data.mapLevel);
		});
	}
}
