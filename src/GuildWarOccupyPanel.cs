/*
 * Popup whose first open parameter is one guild's GuildWarRankData: its name titles the panel, the
 * occupancy list is filled, and the close button closes the popup.
 */
using UnityEngine;

public class GuildWarOccupyPanel : UIBasePanel
{	
	public UILabel TitleLbl;
	public GuildWarOccupyList guildWarOccupyList;
	public NetData.GuildWarRankData data;
	public UIButton CloseBtn;

	public override void Init()
	{
		base.Init ();

		UIEventListener.Get( CloseBtn.gameObject ).onClick = (sender)=>{
			Close();
		};
	}
	
	public override void LateInit()
	{
		base.LateInit ();

		data =  parameters[0] as NetData.GuildWarRankData;
		TitleLbl.text = data.guild_name + "길드 점유율";
		guildWarOccupyList.ShowList (0);
	}
}
