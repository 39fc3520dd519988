/*
 * Popup that holds the join-request list. Close and Confirm both just close it, and LateInit loads
 * the list and sets the title.
 */
using UnityEngine;

public class GuildAcceptPanel : UIBasePanel
{
	public UILabel StansByUserLbl;
	public UILabel TitleLbl;
	
	public GuildAcceptList guildAcceptList;
	public UIButton CloseBtn;
	public UIButton ConfirmBtn;

	public override void Init ()
	{
		base.Init ();

		UIEventListener.Get (CloseBtn.gameObject).onClick = (GameObject sender) =>
		{
			Close();
		};

		UIEventListener.Get (ConfirmBtn.gameObject).onClick = (GameObject sender) => 
		{
			Close();
		};
	}

	public override void LateInit ()
	{
		base.LateInit ();

		// GuildAcceptList.ShowList ignores the type argument 0 and always reloads from the server.
		guildAcceptList.ShowList (0);
		TitleLbl.text = LowDataMgr.GetLocale(5567).title;
	}
}
