/*
 * Shows one guild in the join or search lists and handles its three buttons. Joining checks the
 * guild's join_type and the rejoin wait after the player's last withdrawal, then on success stores
 * the guild as the player's own in NetData. A guild with join_type 0 then opens the player's guild
 * panel and closes this one; any other join_type refreshes whichever parent list is active. Cancel
 * clears the same NetData fields and refreshes the list the same way.
 */
using UnityEngine;

public class JoinMenuContent : SlotBase 
{
	public UILabel LvLbl;
	public UILabel GuildNameLbl;
	public UILabel IntroduceLbl;
	public UILabel GuildCountLbl;
	public UILabel JoinLimiteLbl;
	public UIButton RequestBtn;
	public UIButton InfoBtn;
	public UIButton CancelBtn;

	NetData.GuildData guildData;

	public override void Init( params object[] _baseData )
	{
		guildData = _baseData [0] as NetData.GuildData;
		base.Init( _baseData );
	}
	
	
	protected override void InitControls( )
	{
		base.InitControls();
		UIBasePanel.Find<UILabel>(RequestBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5519).title;
		UIBasePanel.Find<UILabel>(CancelBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5521).title;
		UIBasePanel.Find<UILabel>(InfoBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5520).title;

		UIEventListener.Get (RequestBtn.gameObject).onClick = (sender)=>{

			// join_type 2 refuses every request, and join_type 0 is handled as an immediate join
			// below.
			if(guildData.join_type == 2)
			{
				StartCoroutine(UIHelper.ErrPopup("가입불가 길드"));
				return;
			}

			var curTime = UIMgr.UnixTimeToDateTime( (ulong)NetData.GameTimeSec );
	 		// last_guild_withdraw_dt is in milliseconds, so it is divided by 1000 to match the
	 		// seconds of GameTimeSec.
	 		var withDrawTime = UIMgr.UnixTimeToDateTime( Immortal<NetData>.instance.userBasic.last_guild_withdraw_dt/1000 );
			
			withDrawTime = withDrawTime.AddSeconds( LowDataMgr.GetConfigValue( "Guild_Join_ClearTime" ) ).ToLocalTime();

			// While the wait is still running, the remaining time shows as unpadded hours:minutes,
			// e.g. 1 hour 5 minutes gives 1:5.
			if( withDrawTime > curTime )
			{
				var diffTime = withDrawTime.Subtract( curTime);
				StartCoroutine(UIHelper.ErrPopup(string.Format( LowDataMgr.GetLocale(5531).desc, (diffTime.Hours+":"+diffTime.Minutes) ) ) );
				return;
			}

			Singleton<WebSender>.instance.P_GUILD_JOIN ( guildData.guild_gsn , 
				                                              (response)=>
				                                              {
					if((string)response["ecode"] != "0") return;
					
					NetData.MyGuildData myGuildData = new NetData.MyGuildData();

					myGuildData.guild_gsn = guildData.guild_gsn;
					// Position 3 for an immediate join, 0 otherwise.
					myGuildData.guild_position = guildData.join_type == 0? (ushort)3 : (ushort)0;
					myGuildData.donation_amount = 0;
					myGuildData.contribution_point = 0;
					// Stored in milliseconds, the same unit that last_guild_withdraw_dt is read in
					// above.
					myGuildData.guild_join_dt = (ulong)(NetData.GameTimeSec*1000);
					
					// The cached guild state is set before any panel opens or list refreshes,
					// because FillSlot compares join_guild_gsn to choose between Request and
					// Cancel.
					Immortal<NetData>.instance.MyGuildInfoData.guildData = guildData;
					Immortal<NetData>.instance.MyGuildInfoData.myGuildData = myGuildData;
					Immortal<NetData>.instance.userInfo.join_guild_gsn = guildData.guild_gsn;

					if(guildData.join_type == 0)
					{
						StartCoroutine(UIHelper.ErrPopup("길드가입완료"));
						UIMgr.Open("Guild/MyGuildPanel");
						NGUITools.FindInParents<UIBasePanel>(gameObject).Close();
					}
					else
					{
						// Only the first active parent found is refreshed, checking the join menu
						// before the search menu; if neither is active, nothing is redrawn.
						GuildJoinMenu parent = NGUITools.FindInParents<GuildJoinMenu>(gameObject);
						
						if(parent != null && parent.gameObject.activeSelf)
						{
							parent.SetList();
							parent.grid.Reposition();
							parent.transform.GetComponentInChildren<UIScrollView> ().ResetPosition ();
							return;
						}
						
						GuildSearchMenu parent2 = NGUITools.FindInParents<GuildSearchMenu>(gameObject);
						
						if(parent2 != null && parent2.gameObject.activeSelf)
						{
							parent2.SetList();
							return;
						}
					}
				});
		};

		UIEventListener.Get (InfoBtn.gameObject).onClick = (sender) =>
		{
			UIMgr.Open("Guild/GuildMemberInfoPanel", guildData);
		};


		UIEventListener.Get (CancelBtn.gameObject).onClick = (sender)=>{
			Singleton<WebSender>.instance.P_GUILD_CANCEL ( (response)=>{
				if((string)response["ecode"] != "0") return;

				// Clearing join_guild_gsn to 0 makes FillSlot show Request again after the
				// refresh.
				Immortal<NetData>.instance.MyGuildInfoData.guildData = null;
				Immortal<NetData>.instance.MyGuildInfoData.myGuildData = null;
				Immortal<NetData>.instance.userInfo.join_guild_gsn = 0;

				GuildJoinMenu parent = NGUITools.FindInParents<GuildJoinMenu>(gameObject);
				
				if(parent != null && parent.gameObject.activeSelf)
				{
					parent.SetList();
					parent.grid.Reposition();
					parent.transform.GetComponentInChildren<UIScrollView> ().ResetPosition ();
					return;
				}
				
				GuildSearchMenu parent2 = NGUITools.FindInParents<GuildSearchMenu>(gameObject);
				
				if(parent2 != null && parent2.gameObject.activeSelf)
				{
					parent2.SetList();
					return;
				}

			});
		};	
	}
	
	public override void FillSlot( )
	{
		base.FillSlot();
		RequestBtn.gameObject.SetActive(guildData.guild_gsn != Immortal<NetData>.instance.userInfo.join_guild_gsn);
		CancelBtn.gameObject.SetActive (guildData.guild_gsn == Immortal<NetData>.instance.userInfo.join_guild_gsn);
		
		LvLbl.text = "Lv" + DataManager.GetGuildLevel( guildData.guild_exp );
		GuildNameLbl.text = guildData.guild_name;
		IntroduceLbl.text = guildData.guild_introduce;

		// Shows the member count over the Guild_JoinLimit config value, e.g. 12/30.
		GuildCountLbl.text = guildData.guild_member_cnt + "/" + LowDataMgr.GetConfigValue("Guild_JoinLimit");
	
		string str =  guildData.join_type == 0? "즉시가입" : "가입신청";
		
		ushort joinLimite = guildData.join_accept_level;
		
		JoinLimiteLbl.text = joinLimite + "\n" + str;

		// The player's account level is compared with join_accept_level; a level equal to it is
		// enough.
		uint myLv = DataManager.GetAccountLevel( Immortal<NetData>.instance.userInfo.account_exp );

		// When the level is too low, the button is disabled whatever the join_type.
		if(myLv >= joinLimite)
		{
			RequestBtn.SetState( UIButtonColor.State.Normal, true );
			RequestBtn.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			RequestBtn.SetState( UIButtonColor.State.Disabled, true );
			RequestBtn.GetComponent<BoxCollider>().enabled = false;
		}
	}
}
