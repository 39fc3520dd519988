/*
 * One row of the pending join-request list, bound to a NetData.GuildStandByData. Its three buttons
 * visit the applicant, approve the request or reject it, each by the applicant's userkey. After a
 * successful server reply, the row asks the enclosing GuildAcceptList to reload, and that rebuilds
 * every row from fresh data.
 */
using UnityEngine;

public class GuildAcceptContent : SlotBase
{
	public UIButton VisitBtn;
	public UIButton AcceptBtn;
	public UIButton DenyBtn;

	public UISprite Icon;
	public UILabel LvLbl;
	public UILabel IntroduceLbl;

	public NetData.GuildStandByData standByData;

	public override void Init (params object[] _baseData)
	{
		standByData = _baseData[0] as NetData.GuildStandByData;

		base.Init(_baseData);
	}

	protected override void InitControls ()
	{
		base.InitControls ();

		// Each button caption comes from a locale entry and is written to the button's child label
		// named Lbl.
		UIBasePanel.Find<UILabel>(this.VisitBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5555).title;
		UIBasePanel.Find<UILabel>(this.AcceptBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5568).title;
		UIBasePanel.Find<UILabel>(this.DenyBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5569).title;
		UIEventListener.Get(VisitBtn.gameObject).onClick = (GameObject sender) =>
        {
			UIHelper.FriendVisit(standByData.userkey);
		};

		UIEventListener.Get (AcceptBtn.gameObject).onClick = (GameObject sender) => {
			// Approval is refused locally only when the member count equals the configured limit
			// exactly, and this check runs before any request is sent.
			if(Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_member_cnt == LowDataMgr.GetConfigValue("Guild_JoinLimit"))
			{
				StartCoroutine(UIHelper.ErrPopup("길드원이 Max", null));
				return ;
			}

			Singleton<WebSender>.instance.P_GUILD_APPROVE(standByData.userkey, (response) => 
			{ 
				// Any ecode other than "0" ends the callback silently, so the list is left
				// unchanged.
				if((string) response["ecode"] != "0")
				{
					return ;
				}

				// The list is found by walking up from this row, so the row must sit under a
				// GuildAcceptList.
				NGUITools.FindInParents<GuildAcceptList>(gameObject).SetList();
				// 성공적으로 요청 
			});
		};

		UIEventListener.Get (DenyBtn.gameObject).onClick = (GameObject sender) => {
			Singleton<WebSender>.instance.P_GUILD_REJECT(standByData.userkey,(response) => 
			{
				if((string) response["ecode"] != "0")
				{
					return ;
				}
				
				NGUITools.FindInParents<GuildAcceptList>(gameObject).SetList();
				// 성공적으로 요청 
			});
		};
	}

	public override void FillSlot ()
	{
		base.FillSlot ();

		// The level is derived from the applicant's exp, and the nickname goes into IntroduceLbl.
		LvLbl.text = DataManager.GetAccountLevel(standByData.exp).ToString();
		IntroduceLbl.text = standByData.nickname;
		Immortal<AtlasMgr>.instance.SetUnitTex(Icon, LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeInfo(standByData.rep_pc_id).resource).icon);
	}
}
