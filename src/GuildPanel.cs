using UnityEngine;

/// <summary>
/// Guild screen: its tabs (Toggles), the guild's info group and the member group, which lists members, the recommended
/// guilds, the join requesters or the donors depending on the view.
/// </summary>
public class GuildPanel : UIBasePanel
{
	public enum ViewType
	{
		GuildInfo,
		Recommend,
		Requester,
		Donate,
	}

	public UIToggle[] Toggles;
	public GuildInfoGroup InfoGroupComp;
	public GuildMemberGroup MemberGroupComp;

	ViewType curViewType = ViewType.GuildInfo;

	// Refreshes the member group for the view.
	public void UpdatePanel(ViewType _viewType)
	{
		curViewType = _viewType;
		MemberGroupComp.MemberListUpdate(curViewType);
	}
}
