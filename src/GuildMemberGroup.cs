/*
 * Runs the guild member tab: fetches the member list, shows it in a paged scroll view, and sets
 * two action buttons based on the player's guild position. MemberListUpdate is the entry point.
 * When the request succeeds, it runs the optional callback, then MemListSetting builds or
 * refreshes the paging. The paging calls PagingObject for each row, which reads from
 * sortedMemList. The button handlers disband the guild, leave it, or open the join-request popup,
 * and the first two return the player to the village screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TinyJSON;

public class GuildMemberGroup : MonoBehaviour
{
	public GuildPanel parentPanel;
	public GameObject OriMemListObj;
	public GameObject NBadge;
	
	enum btnT
	{
		btn_0,
		btn_1,		
	}
	public GameObject[] Btns;
	public GameObject ScrollPanel;
	public GameObject ScrollGrid;
	
	enum labelT
	{
		btn_0,
		btn_1,
		empty,
		memcnt
	}
	public UILabel[] Labels;
	
	
	GuildPanel.ViewType CurViewType;
	
	ObjectPaging paging;	
	List<NetData.GuildMemberData> sortedMemList;
	
	int guildClearHour = 24;
	void Start()
	{
		Labels[(int)labelT.btn_1].text = LowDataMgr.GetLocale(5925).title;
		Labels[(int)labelT.empty].text = string.Empty;

		// The config value is treated as seconds and turned into whole hours; 86400 gives 24. The
		// hour count is shown in the disband and leave confirmations, and it stays 24 until Start
		// runs.
		guildClearHour = (int)LowDataMgr.GetConfigValue("Guild_Join_ClearTime") / 60 / 60;
	}

	public void MemberListUpdate(GuildPanel.ViewType _viewType, Action callback = null)
	{
		// The Recommend view sends no request and leaves the list and buttons as they were, but
		// the badge below is still updated.
		if (_viewType != GuildPanel.ViewType.Recommend)
		{
			Singleton<WebSender>.instance.P_GUILD_MEMBER_LIST(delegate(Variant response)
			{
				if ((string)response["ecode"] != "0")
					return;

				// The caller's callback runs before the list is rebuilt.
				if (callback != null)
					callback();

				MemListSetting(_viewType);

				// Master gets disband and requester buttons, SubMaster gets leave and requester,
				// NormalMember gets leave only. Request leaves both buttons untouched.
				switch (NetData.MyGuildData.MyGuildMemberPos)
				{
				case GuildMemberPosition.Master:
					BtnSetting(btnT.btn_0, LowDataMgr.GetLocale(5570).title, GuildDisbandedClick);
					BtnSetting(btnT.btn_1, LowDataMgr.GetLocale(5925).title, GuildRequesterClick);
					break;
				case GuildMemberPosition.SubMaster:
					BtnSetting(btnT.btn_0, LowDataMgr.GetLocale(50031).title, GuildSecessionClick);
					BtnSetting(btnT.btn_1, LowDataMgr.GetLocale(5925).title, GuildRequesterClick);
					break;
				case GuildMemberPosition.NormalMember:
					BtnSetting(btnT.btn_0, LowDataMgr.GetLocale(50031).title, GuildSecessionClick);
					BtnSetting(btnT.btn_1, string.Empty, null);
					break;
				case GuildMemberPosition.Request:
					break;
				}
			});
		}
		NBadge.SetActive(Immortal<NetData>.instance.GuildNewJoiner);
	}

	void BtnSetting(btnT BtnT, string LabelName = "", UIEventListener.VoidDelegate EventCallback = null)
	{
		// An empty label hides the button and returns early, so its earlier click handler stays
		// attached.
		if(LabelName == string.Empty || LabelName == string.Empty)
		{
			Btns[(int)BtnT].SetActive(false);
			return;
		}
		
		Btns[(int)BtnT].SetActive(true);
		Labels[(int)BtnT].text = LabelName;
		UIEventListener.Get(Btns[(int)BtnT]).onClick = EventCallback;
		
	}
	
	public void MemListSetting(GuildPanel.ViewType _viewType)
	{
		// This keeps a reference to the NetData list, which PagingObject reads later.
		sortedMemList = Immortal<NetData>.instance.MyGuildInfoData.SortedMemberList;
		Labels[(int)labelT.empty].enabled = sortedMemList.Count == 0;
		CurViewType = _viewType;
		
		// The paging panel is created only once; later calls just rebuild it for the new member
		// count.
		if (paging == null)
			paging = ObjectPaging.CreatePagingPanel(ScrollPanel, ScrollGrid, OriMemListObj, 1, 7, sortedMemList.Count, 40, PagingObject, ObjectPaging.eScrollType.Vertical, false);
		else
			paging.NowCreate(sortedMemList.Count);
		
		MemberCountUpdate();
	}
	
	public void PagingObject(int idx, GameObject obj)
	{
		GuildMemberObject targetCtrl = obj.GetComponent<GuildMemberObject>();

		// Rows past the end of the list have their contents hidden.
		if (sortedMemList.Count > idx)
		{
			targetCtrl.SetAllObject(true);
			targetCtrl.Init(sortedMemList[idx], CurViewType, parentPanel);
		}
		else
			targetCtrl.SetAllObject(false);
	}

	void MemberCountUpdate()
	{
		// The locale title goes first, then the current count and the config limit, for example
		// "title 5/30".
		Labels[(int)labelT.memcnt].text = string.Format("{2} {0}/{1}", Immortal<NetData>.instance.MyGuildInfoData.guild_member_cnt, (int)LowDataMgr.GetConfigValue("Guild_JoinLimit"), LowDataMgr.GetLocale(5516).title);
	}
	

	///
	///	ButtonEvent
	///---
	void GuildMandate(GameObject go)
	{
		
	}
	
	void GuildDisbandedClick(GameObject go)
	{//5570 해산
		// Disbanding is allowed only when the player is the guild's only member; otherwise an
		// error popup is shown.
		if ( Immortal<NetData>.instance.MyGuildInfoData.guild_member_cnt > 1) 
		{
			StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(5926).desc));
			return;
		}
		// Confirming deletes the guild. On success an info popup is shown, and after it closes
		// guild info is fetched. That callback ignores its ecode, hides the panel and opens the
		// village menu.
		Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(5576).desc, Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_name, guildClearHour)  , delegate ()
		{
			Singleton<WebSender>.instance.P_GUILD_DELETE(delegate (Variant respons) {
				if ((string)respons["ecode"] != "0")
					return;
				Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(5927).desc, delegate () {
					Singleton<WebSender>.instance.P_GUILD_INFO(delegate (Variant res2) {
						parentPanel.Hide();
						UIMgr.Open("VillagePanel", VillagePanel.eVillage.VillageMenu);
					});
				}, false);
			});
		}, delegate ()
		{
			
		}, LowDataMgr.GetLocale(5570).title, LowDataMgr.GetLocale(1028).title, LowDataMgr.GetLocale(5570).title);
	}
	
	void GuildRequesterClick(GameObject go)
	{//5925 가입신청자
		// Opening the request list clears the new-joiner badge locally.
		UIMgr.Open("Guild/GuildRequesterPopup", parentPanel);
		NBadge.SetActive(false);
	}
	
	void GuildSecessionClick(GameObject go)
	{//50031 탈퇴하기
	    Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(5577).desc, Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_name, guildClearHour) , delegate () {
            Singleton<WebSender>.instance.P_GUILD_LEAVE(delegate (Variant res) {
                if ((string)res["ecode"] == "0") {
                    Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(5934).desc, delegate () {
                        Singleton<WebSender>.instance.P_GUILD_INFO(delegate (Variant res2) {
                            parentPanel.Hide();
                            UIMgr.Open("VillagePanel", VillagePanel.eVillage.VillageMenu);
                        });
                    }, false);
                }
                else if ((string)res["ecode"] == "E_20159") {
                    Immortal<UIMgr>.instance.OpenPopup("길드장은 탈퇴 할 수 없습니다.", delegate () {
                        parentPanel.UpdatePanel(GuildPanel.ViewType.GuildInfo);
                    }, false);
                }
            });
        }, delegate () {

        }, LowDataMgr.GetLocale(50031).title, LowDataMgr.GetLocale(1028).title, LowDataMgr.GetLocale(5577).title);
	}
}
