using System.Collections.Generic;
using UnityEngine;
using TinyJSON;

/// <summary>
/// The friend screen (UIMgr.GoToFriendPanel): the friend list with the requests sent and received,
/// recommended users, a search by nickname, hearts to every friend, and the week's account exp
/// ranking. Closing it goes back to the screen before (the town's).
/// </summary>
public class FriendManagementPanel : UIBasePanel
{
	public enum eTab
	{
		List,
		Recommend,
		Search,
		Rank,
		History,
	}

	public GameObject CloseBtn;
	public GameObject ListTabBtn;
	public GameObject RecommendTabBtn;
	public GameObject RankTabBtn;
	public GameObject HistoryTabBtn;
	public GameObject HeartBtn;
	public UIInput SearchInput;
	public GameObject SearchBtn;
	public UILabel CountLbl;

	public UIGrid Grid;
	public UIFriendManagementListCellController CellPrefab;

	eTab curTab = eTab.List;

	public override void Init()
	{
		base.Init();

		CellPrefab.gameObject.SetActive(false);

		UIEventListener.Get(CloseBtn).onClick = (sender) => { Immortal<UIMgr>.instance.Prev(1); };
		UIEventListener.Get(ListTabBtn).onClick = (sender) => { ShowTab(eTab.List); };
		UIEventListener.Get(RecommendTabBtn).onClick = (sender) => { ShowTab(eTab.Recommend); };
		UIEventListener.Get(SearchBtn).onClick = (sender) => { ShowTab(eTab.Search); };
		UIEventListener.Get(RankTabBtn).onClick = (sender) => { ShowTab(eTab.Rank); };
		UIEventListener.Get(HistoryTabBtn).onClick = (sender) => { ShowTab(eTab.History); };

		// Hearts go to every friend at once; the heart mission counts it.
		UIEventListener.Get(HeartBtn).onClick = (sender) =>
		{
			Singleton<WebSender>.instance.P_FRIEND_SEND_ALLHEART((Variant response) =>
			{
				if ((string)response["ecode"] != "0")
					return;
				MissionManager.SendHeartQuestCheck();
			});
		};
	}

	public override void LateInit()
	{
		base.LateInit();
		ShowTab(eTab.List);
	}

	// Asks the server for the tab's list and shows it.
	void ShowTab(eTab tab)
	{
		curTab = tab;
		switch (tab)
		{
		case eTab.List:
			Singleton<WebSender>.instance.P_FRIEND_LIST(OnList);
			break;
		case eTab.Recommend:
			Singleton<WebSender>.instance.P_FRIEND_RECOMMAND(OnList);
			break;
		case eTab.Search:
			Singleton<WebSender>.instance.P_FRIEND_SEARCH(SearchInput.value, OnList);
			break;
		case eTab.Rank:
			Singleton<WebSender>.instance.P_RANK_WEEK(OnList);
			break;
		case eTab.History:
			Singleton<WebSender>.instance.P_FRIEND_PVPHISTORY(OnList);
			break;
		}
	}

	// A request, cancel, accept, reject or delete went through: the friend list is fetched again
	// and the tab shown anew.
	public void OnFriendChanged(Variant response)
	{
		if ((string)response["ecode"] != "0")
			return;
		Singleton<WebSender>.instance.P_FRIEND_LIST((json) => { ShowTab(curTab); });
	}

	void OnList(Variant response)
	{
		if ((string)response["ecode"] != "0")
			return;

		Grid.transform.DestroyChildren(true);
		NetData netData = Immortal<NetData>.instance;
		switch (curTab)
		{
		case eTab.List:
			foreach (NetData.FriendData data in netData.friendList)
				AddCell().Set(this, data.userkey, data.nickname, data.account_exp, data.relation_state, false);
			break;
		case eTab.Recommend:
			foreach (NetData.RecommandFriendData data in netData.recommandFriendList)
				AddCell().Set(this, data.userkey, data.nickname, data.account_exp, UIFriendManagementListCellController.NONE, true);
			break;
		case eTab.Search:
			foreach (NetData.RecommandFriendData data in netData.SearchFriendList)
				AddCell().Set(this, data.userkey, data.nickname, data.account_exp, UIFriendManagementListCellController.NONE, true);
			break;
		case eTab.Rank:
			foreach (NetData.PvpRankInfo data in response["ranks"].Make<List<NetData.PvpRankInfo>>())
				AddCell().SetRank(data.rank, data.nickname, data.score);
			break;
		case eTab.History:
			foreach (NetData.FriendPvpvData data in netData.FriendPvpHistorys)
				AddCell().SetHistory(data.nickname, data.is_win);
			break;
		}
		Grid.Reposition();

		CountLbl.text = string.Format("{0} / {1}", Immortal<UIMgr>.instance.GetHaveFriendCnt(), Immortal<UIMgr>.instance.GetRequestFriendCnt());
	}

	UIFriendManagementListCellController AddCell()
	{
		GameObject row = Instantiate(CellPrefab.gameObject) as GameObject;
		row.transform.parent = Grid.transform;
		row.transform.localScale = Vector3.one;
		row.SetActive(true);
		row.name = "Cell" + Grid.transform.childCount;
		return row.GetComponent<UIFriendManagementListCellController>();
	}
}
