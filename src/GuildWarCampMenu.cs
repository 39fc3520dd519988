/*
 * Builds one clickable slot per camp of the parent panel's territory and checks the guild daily
 * entry count before a click enters a camp. A camp with defender data is readied on the server and
 * opens the defense info panel. An empty camp is cleared after confirmation, and the win is
 * written into the shared NetData rank list, received info and daily ticket before the parent
 * panel is shown again. UpdateCamp re-inits only the slot of the camp that an update names.
 */
using UnityEngine;

public class GuildWarCampMenu : ListBase<GuildWarCampPanel> 
{
	public UIGrid grid;
	public GameObject preFab;

	protected override void Init()
	{
		base.Init ();
	}

	public override void ShowList(int type, params object[] args)
	{
		ClearContents ();
		GuildLowData.LandDataInfo landInfo = LowDataMgr.GetGuildLandData ( (uint)parentPanel.terrid );
		for (int i = 0; i < landInfo.camp; i++)
		{
			GameObject obj = AddContents ( preFab , grid.transform);
			GuildWarCampContent content = obj.GetComponent<GuildWarCampContent>();
			// Slot i holds camp i+1, the same mapping UpdateCamp uses.
			content.Init( parentPanel.terrid, (uint)i+1 );
			UIEventListener.Get (obj).onClick = OnclickCamp;
		}

		grid.Reposition ();
	}

	void OnclickCamp(GameObject sender)
	{
		var content = sender.GetComponent<GuildWarCampContent>();

		// Held as a delegate so entry can run now or later from the popup's confirm lambda.
		System.Action<GuildWarCampContent> callback = GotoGuildWar;

		NetData.DailyTicket dailyTicket = Immortal<NetData>.instance.GetDailyTicket (DailyTicketType.Guild);

		// With no guild ticket record the limit check is skipped and entry runs at once.
		if(dailyTicket != null)
		{
			int maxCnt = (int)LowDataMgr.GetConfigValue ("Guild_War_EnterCount");
			int addCnt = (int)LowDataMgr.GetConfigValue ("Guild_War_EnterAddCount");

			// With maxCnt 3 and addCnt 2, a count of 5 stops here, 3 or 4 reaches the ruby prompt
			// below, and 0 to 2 enters directly.
			if(dailyTicket.daily_ticket_cnt == maxCnt + addCnt)
			{
				StartCoroutine( UIHelper.ErrPopup( "길드전 이용횟수 초과", null ) );
				return;
			}
			else if(dailyTicket.daily_ticket_cnt >= maxCnt)
			{
				int rubyCost = (int)LowDataMgr.GetConfigValue ("Guild_War_EnterRuby");
				StartCoroutine( UIHelper.ErrPopup( "길드전 이용횟수를 초과했습니다 \n" + rubyCost + "루비를 사용해서 입장하시겠습니까?", 
				                                  ()=>
				                  {
					callback( content );
				}, null ) );
				return;
			}
		}

		callback( content );
	}

	public void UpdateCamp(NetData.GuildReceveData data)
	{
		if(data.terrId == parentPanel.terrid)
		{
			GuildLowData.LandDataInfo landInfo = LowDataMgr.GetGuildLandData ( parentPanel.terrid );

			for (int i = 0; i < landInfo.camp; i++)
			{
				// E.g. campId 3 rebuilds only the slot at index 2.
				if(i+1 == data.campId)
				{
					GameObject c = SetContents (i, null);
					GuildWarCampContent content = c.GetComponent<GuildWarCampContent>();
					content.Init( parentPanel.terrid, (uint)i+1 );
				}
			}
		}
	}

	private void GotoGuildWar(GuildWarCampContent content)
	{
		NetData.GuildWarAttackerCampData attdata = Immortal<NetData>.instance.GuildWarAtkCampList.Find((NetData.GuildWarAttackerCampData u)=>{
			return u.camp_id == content.campid;
		} );


		// An attacker entry for this camp blocks entry until a whole day separates its occupation
		// start, converted from milliseconds, from the current game time.
		if(attdata != null)
		{
			System.DateTime endTime = UIMgr.UnixTimeToDateTime ( attdata.occupation_start_dt/1000 );
			System.DateTime curTime = UIMgr.UnixTimeToDateTime ( (ulong)NetData.GameTimeSec );

			// TimeSpan.Days truncates, so a 23-hour gap still gives 0 and returns.
			if(curTime.Subtract(endTime).Days == 0)
			{
				return;
			}
		}

		if(content.defCampData != null)
		{
			Singleton<WebSender>.instance.P_GUILD_WAR_READY (parentPanel.terrid, content.campid, 
			                                                 ( response ) =>
			 {
				if ((string)response["ecode"] != "0")
					return;

				Immortal<NetData>.instance.GuildReceveInfo.Clear();
				Immortal<NetData>.instance.GuildReceveInfo.terrId = parentPanel.terrid;
				Immortal<NetData>.instance.GuildReceveInfo.campId = content.campid;

				NetData.GuildDefenseTerritoryData list = Immortal<NetData>.instance.GuildWarDefenseList.Find((NetData.GuildDefenseTerritoryData u)=>{
					return u.territory_id == parentPanel.terrid && 
						u.guild_gsn == Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_gsn;
				} );

				// True when the player's guild holds no defense entry for this territory.
				bool IsDefense = list == null? true : false;

				UIMgr.Open("Guild/GuildDefenseInfoPanel", parentPanel.terrid, content.campid, Immortal<NetData>.instance.pvpDeffenseDeckInfo, IsDefense);
			 });
		}
		else
		{		
			NetData.GuildDefenseTerritoryData emptydata = Immortal<NetData>.instance.GuildWarDefenseList.Find((NetData.GuildDefenseTerritoryData u)=>{
				return u.territory_id == parentPanel.terrid && 
					u.guild_gsn == Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_gsn;
			} );

			// A guild that already defends this territory is not offered the empty-camp clear.
			if (emptydata != null)
				return;
			
			StartCoroutine(UIHelper.ErrPopup("빈영지 입니다. 클리어 하시겠습니까?", ()=>
			                                 {
				NetData.GuildDefenseTerritoryData data = Immortal<NetData>.instance.GuildWarDefenseList.Find((NetData.GuildDefenseTerritoryData u)=>{
					return u.territory_id == parentPanel.terrid;
				} );

				// Stays 0 when no guild defends the territory; otherwise the defender's guild_gsn
				// is sent with the clear request.
				uint guildId = 0;

				if(data != null)
				{
					guildId = data.guild_gsn;
				}

				Singleton<WebSender>.instance.P_GUILD_WAR_START_EMPTY (parentPanel.terrid, content.campid, guildId, 
				                                                       ( response ) =>
				 {
					if ((string)response["ecode"] != "0")
						return;

					StartCoroutine(UIHelper.ErrPopup("승리하였습니다", ()=>
					{
						float points = LowDataMgr.GetConfigValue("Guild_WarReward_WinCamp_GuildPoint");
						float exp = LowDataMgr.GetConfigValue("Guild_WarReward_WinCamp_GuildExp");
						string str = "사파이어 : "+points+"획득\n"+"길드경험치 : "+exp+"획득";
						
						StartCoroutine(UIHelper.ErrPopup(str, null));
					}));

					// Mirrors the win locally: the player's guild score rises by one, or a new
					// entry with score 1 is added.
					NetData.GuildWarRankData item = Immortal<NetData>.instance.GuildWarRankList.Find((NetData.GuildWarRankData u)=>{
						return u.guild_gsn == Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_gsn;
					} );

					if(item != null)
					{
						item.score++;
					}
					else
					{
						NetData.GuildWarRankData item2 = new NetData.GuildWarRankData();
						item2.guild_gsn = Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_gsn;
						item2.guild_name = Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_name;
						item2.score = 1;
						Immortal<NetData>.instance.GuildWarRankList.Add(item2);
					}
					
					Immortal<NetData>.instance.GuildReceveInfo.Clear();
					Immortal<NetData>.instance.GuildReceveInfo.terrId = parentPanel.terrid;
					Immortal<NetData>.instance.GuildReceveInfo.campId = content.campid;

					NetData.DailyTicket dailyTicket = Immortal<NetData>.instance.GetDailyTicket (DailyTicketType.Guild);

					if(dailyTicket != null)
					{
						// Raised only from 0 to 1; a higher count is left unchanged.
						if(dailyTicket.daily_ticket_cnt == 0)
						{
							dailyTicket.daily_ticket_cnt += 1;
						}
					}

					// Called only after all the shared state above has been updated.
					parentPanel.Show();
				} );
			}, null));
		}
	}
}
