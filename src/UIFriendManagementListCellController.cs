using UnityEngine;

/// <summary>
/// A row of the friend management list: a friend, a request, a recommended or found user, a
/// ranking line or a showdown of the history. Only the buttons that fit the row's relation are shown; each sends its friend call
/// and has the panel show its list again.
/// </summary>
public class UIFriendManagementListCellController : MonoBehaviour
{
	// A friend's relation_state: 0 a request sent, 1 friends, 2 a request received.
	public enum RELATION_STATE
	{
		SENT = 0,
		ALREADY = 1,
		RECEIVED = 2,
	}

	// A user the account has no relation with (recommended, found, ranked).
	public const int NONE = -1;

	public UILabel NickLbl;
	public UILabel LevelLbl;
	public UILabel StateLbl;

	public GameObject RequestBtn;
	public GameObject CancelBtn;
	public GameObject AcceptBtn;
	public GameObject RejectBtn;
	public GameObject DeleteBtn;
	public GameObject VisitBtn;

	FriendManagementPanel parent;
	string userkey;

	public void Set(FriendManagementPanel _parent, string _userkey, string nickname, uint accountExp, int relationState, bool request)
	{
		parent = _parent;
		userkey = _userkey;

		NickLbl.text = nickname;
		LevelLbl.text = "Lv." + DataManager.GetAccountLevel(accountExp);
		StateLbl.text = relationState == NONE ? string.Empty : ((RELATION_STATE)relationState).ToString();

		RequestBtn.SetActive(request);
		CancelBtn.SetActive(relationState == (int)RELATION_STATE.SENT);
		AcceptBtn.SetActive(relationState == (int)RELATION_STATE.RECEIVED);
		RejectBtn.SetActive(relationState == (int)RELATION_STATE.RECEIVED);
		DeleteBtn.SetActive(relationState == (int)RELATION_STATE.ALREADY);
		VisitBtn.SetActive(relationState == (int)RELATION_STATE.ALREADY);

		UIEventListener.Get(RequestBtn).onClick = (sender) => { Singleton<WebSender>.instance.P_FRIEND_REQUEST(userkey, parent.OnFriendChanged); };
		UIEventListener.Get(CancelBtn).onClick = (sender) => { Singleton<WebSender>.instance.P_FRIEND_REQUEST_CANCEL(userkey, parent.OnFriendChanged); };
		UIEventListener.Get(AcceptBtn).onClick = (sender) => { Singleton<WebSender>.instance.P_FRIEND_ACCEPT(userkey, parent.OnFriendChanged); };
		UIEventListener.Get(RejectBtn).onClick = (sender) => { Singleton<WebSender>.instance.P_FRIEND_REJECT(userkey, parent.OnFriendChanged); };
		UIEventListener.Get(DeleteBtn).onClick = (sender) => { Singleton<WebSender>.instance.P_FRIEND_DELETE(userkey, parent.OnFriendChanged); };
		UIEventListener.Get(VisitBtn).onClick = (sender) =>
		{
			parent.Hide();
			UIHelper.FriendVisit(userkey);
		};
	}

	// A showdown of the history: the friend fought and whether the player won, no buttons.
	public void SetHistory(string nickname, bool win)
	{
		Set(null, null, nickname, 0, NONE, false);
		LevelLbl.text = string.Empty;
		StateLbl.text = win ? "WIN" : "LOSE";
	}

	// A ranking line: place, nickname and exp, no buttons.
	public void SetRank(int rank, string nickname, int score)
	{
		Set(null, null, rank + ". " + nickname, 0, NONE, false);
		LevelLbl.text = score.ToString("N0");
	}
}
