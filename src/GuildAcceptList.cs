/*
 * Rebuilds the join-request list. It clears the rows, asks the server for the list, then creates
 * one GuildAcceptContent for each entry in NetData.GuildStandByList and writes the count to the
 * parent panel's label.
 */
using UnityEngine;

public class GuildAcceptList : ListBase<GuildAcceptPanel>
{
	public GameObject preFab;

	protected override void Init ()
	{
		base.Init ();
	}

	public override void ShowList (int type, params object[] args)
	{
		SetList();
	}

	public void SetList()
	{
		// Rows are cleared before the request is sent, so a failed reply leaves the list empty.
		ClearContents ();
		
		Singleton<WebSender>.instance.P_GUILD_JOIN_LIST( (response) => { 		
			if((string)response["ecode"] != "0")
			{
				return ;
			}
			
			// Rows come from the shared NetData.GuildStandByList, not from the response object
			// itself.
			for (int i = 0; i < Immortal<NetData>.instance.GuildStandByList.Count; ++i) 
			{
				GameObject go = AddContents(preFab, null);
				GuildAcceptContent content = go.GetComponent<GuildAcceptContent>();
				content.Init(Immortal<NetData>.instance.GuildStandByList[i]);
			}
			
			parentPanel.StansByUserLbl.text = Immortal<NetData>.instance.GuildStandByList.Count.ToString();
			
			ResetPosition();
		});
	}
}
