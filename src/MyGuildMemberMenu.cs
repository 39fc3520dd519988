/*
 * Member list tab that rebuilds its rows from the server on every ShowList. SetList clears the old
 * rows, requests the member list, adds one prefab row per member, updates the count label and
 * repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyGuildMemberMenu : ListBase<MyGuildPanel>
{
    public UILabel GuildMemberCountLbl;
	public GameObject preFab;
	public UIGrid grid;
	
	protected override void Init()
	{
		base.Init();
	}
	
	public override void ShowList(int type, params object[] args)
	{
		SetList();
	}
	
	public void SetList()
	{
		ClearContents();
		Singleton<WebSender>.instance.P_GUILD_MEMBER_LIST( ( response )=>
		{
			if ((string)response["ecode"] != "0")
			{
                return;
			}
			
            List<NetData.GuildMemberData> list = Immortal<NetData>.instance.MyGuildInfoData.guildMemberList;

            for (int i = 0; i < list.Count; i++)
			{
				// Each row's MemberMenuContent gets its member record as the only item of the Init
				// argument array.
				GameObject temp = AddContents(preFab, grid.transform, (string)null);
				MemberMenuContent menu = temp.GetComponent<MemberMenuContent>();
				menu.Init(new object[]{list[i]});
			}

            GuildMemberCountLbl.text = string.Empty + list.Count + "/" + LowDataMgr.GetConfigValue("Guild_JoinLimit");

			// Repositioning runs once, after all rows are added, so the grid lays out the full
			// list.
			grid.Reposition();
		});
	}
}
