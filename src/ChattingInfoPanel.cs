/*
 * Shows another player's profile popup for a chat entry, with visit, friend request and block
 * actions. Init wires the buttons, and LateInit reads the entry from parameters, lays out the
 * buttons by whether the town is active, and fills the labels. The button handlers rely on the
 * chatInfo that LateInit sets.
 */
using UnityEngine;

public class ChattingInfoPanel : UIBasePanel 
{
	public UIButton CloseBtn;
	public UIButton VisitBtn;
	public UIButton ViewDeffenseBtn;
	public UIButton FriendRequestBtn;	
	public UIButton DenyBtn;

	public UILabel NickLbl;
	public UILabel LvLbl;
	public UILabel PvpPointLbl;
	public UILabel GuildNameLbi;
	public UISprite UnitPic;


	/// <summary>
	/// Set by LateInit from parameters[0]; every handler except Close reads its userkey.
	/// </summary>
	ChatData.ChatDataInfo chatInfo;


	public override void Init ()
	{
		base.Init();

		UIEventListener.Get(CloseBtn.gameObject).onClick = delegate(GameObject sender) 
		{
			Close();
		};

		// Hides the chat panel if it is found, starts the visit, then closes this popup.
		UIEventListener.Get(VisitBtn.gameObject).onClick = delegate(GameObject sender) 
		{
			GameObject root = UIMgr.GetUI("Chatting/ChattingPanel");			
			if(root != null)
			{
				root.SetActive(false);
			}
			
			UIHelper.FriendVisit(chatInfo.userkey);			
			
			Close();
		};

		UIEventListener.Get(FriendRequestBtn.gameObject).onClick = delegate(GameObject sender) 
		{
			// Refused once pending requests reach the configured limit: with a limit of 20, having
			// 20 requests already outstanding blocks a new one.
			if(LowDataMgr.GetConfigValue("Friend_Request_Count") <= Immortal<UIMgr>.instance.GetRequestFriendCnt())				
			{
				Immortal<UIMgr>.instance.OpenToastPanel(string.Format(LowDataMgr.GetLocale(1825).title, LowDataMgr.GetConfigValue("Friend_Request_Count")));
				return;
			}
			
			// An existing friend-list entry ends the request with a toast chosen by
			// relation_state; zero and nonzero get different locale texts.
			NetData.FriendData fdata = Immortal<NetData>.instance.friendList.Find(data=>data.userkey == chatInfo.userkey);			
			if(fdata != null)
			{
				if (fdata.relation_state == 0)
				{
					Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(1828).title);
				}
				else
				{
					Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(1826).title);
				}				
				return;
			}			
			
			Singleton<WebSender>.instance.P_FRIEND_REQUEST(chatInfo.userkey, (response)=>{
				// The friend list is refreshed only when ecode is "0", and the toast appears after
				// the refreshed list arrives.
				if((string)response["ecode"] != "0" || (string)response["ecode"] == "E_20216" || (string)response["ecode"] == "E_20206")
				{
					return;
				}
				
				Singleton<WebSender>.instance.P_FRIEND_LIST((json)=> {
					Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(1829).title);
				});
			});
		};

		UIEventListener.Get(DenyBtn.gameObject).onClick = delegate(GameObject sender) 
		{
			// Refuses a user already on the list by userkey. Otherwise it adds the entry and saves
			// the whole list as JSON in PlayerPrefs, under a key built from the account's platform
			// id.
			NetData.ChatBlackListInfo data = ChatData.ChatBlackList.Find(u=>u.userkey == chatInfo.userkey);
			if (data != null)
			{
				Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(1826).title);
				return;
			}
			Immortal<UIMgr>.instance.OpenToastPanel("차단 리스트 추가 완료");
			NetData.ChatBlackListInfo blacklist = new NetData.ChatBlackListInfo();
			blacklist.userkey = chatInfo.userkey;
			blacklist.nickname = chatInfo.nickname;
			ChatData.ChatBlackList.Add(blacklist);
			string blacklist_json = TinyJSON.JSON.Dump(ChatData.ChatBlackList);					
			PlayerPrefs.SetString("ChatInfo_"+Immortal<NetData>.instance.accountinfo.platform_id, blacklist_json);//플렛폼
		};
	}

	public override void LateInit ()
	{
		base.LateInit();

		// Without parameters the labels stay unfilled and chatInfo keeps its previous value.
		if(parameters == null || parameters.Length == 0)
		{
			return;
		}		

		// Outside town the visit button is hidden and the remaining buttons sit at y -85; in town
		// they sit at y -48 with the visit button shown.
		if(!TownState.TownActive)
		{
			FriendRequestBtn.transform.localPosition = new Vector3(FriendRequestBtn.transform.localPosition.x,-85, FriendRequestBtn.transform.localPosition.z);
			DenyBtn.transform.localPosition = new Vector3(DenyBtn.transform.localPosition.x,-85, DenyBtn.transform.localPosition.z);

			ViewDeffenseBtn.gameObject.SetActive(false);
			VisitBtn.gameObject.SetActive(false);
		}
		else
		{
			FriendRequestBtn.transform.localPosition = new Vector3(FriendRequestBtn.transform.localPosition.x,-48, FriendRequestBtn.transform.localPosition.z);
			DenyBtn.transform.localPosition = new Vector3(DenyBtn.transform.localPosition.x,-48, DenyBtn.transform.localPosition.z);

			ViewDeffenseBtn.gameObject.SetActive(false);
			VisitBtn.gameObject.SetActive(true);
		}

		chatInfo = parameters[0] as ChatData.ChatDataInfo;
		// The portrait icon is resolved from the leader unit's pc_id through its grade info to its
		// resource entry.
		Immortal<AtlasMgr>.instance.SetUnitTex(UnitPic, LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeInfo(chatInfo.LeaderUnitData.pc_id).resource).icon);
		NickLbl.text = chatInfo.nickname;
		LvLbl.text = "Lv."+DataManager.GetAccountLevel(chatInfo.AccountExp);
		if(chatInfo.DeffenseData != null)
		{
			PvpPointLbl.text = chatInfo.DeffenseData.pvp_point.ToString();
		}
		else
		{
			// Without defense data, the PvP point label shows a fixed 1000.
			PvpPointLbl.text = "1000";
		}
		GuildNameLbi.text = chatInfo.guildName;
	}
}
