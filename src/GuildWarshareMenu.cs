/*
 * Lists one share slot for each entry of the shared GuildWarRankList, in list order. UpdateCamp
 * re-inits each slot in place when an update is for the parent panel's territory. A slot click
 * requests that guild's occupancy for the territory and, when ecode is "0", opens the occupancy
 * popup with the slot's rank data.
 */
using UnityEngine;

public class GuildWarshareMenu : ListBase<GuildWarCampPanel> 
{
	public GameObject preFab;
	public UIGrid grid;

	protected override void Init()
	{
		base.Init ();
	}

	public override void ShowList(int type, params object[] args)
	{
		ClearContents ();

		for(int i=0; i<Immortal<NetData>.instance.GuildWarRankList.Count; i++)
		{
			GameObject obj = AddContents ( preFab , grid.transform);
			GuildWarShareContent content = obj.GetComponent<GuildWarShareContent>();
			content.Init( Immortal<NetData>.instance.GuildWarRankList[i] );
			UIEventListener.Get (obj).onClick = OnClickShare;
		}

		grid.Reposition ();
	}

	public void UpdateCamp(NetData.GuildReceveData data)
	{
		if (data.terrId == parentPanel.terrid) 
		{							
			for (int i = 0; i < Immortal<NetData>.instance.GuildWarRankList.Count; i++)
			{
				// Slots are reused by index rather than rebuilt, and are matched to rank entries
				// by position.
				GameObject c = SetContents (i, null);
				GuildWarShareContent content = c.GetComponent<GuildWarShareContent>();
				content.Init( Immortal<NetData>.instance.GuildWarRankList[i] );
			}
		}
	}
	
	private void OnClickShare( GameObject sender )
	{
		GuildWarShareContent content = sender.GetComponent<GuildWarShareContent> ();

		Singleton<WebSender>.instance.P_GUILD_WAR_OCCUPY ( content.data.guild_gsn, parentPanel.terrid,
		                                                  (response)=>{
			if((string)response["ecode"] != "0") return;

			UIMgr.Open("Guild/GuildWarOccupyPanel", content.data);
		} );
	}
}
