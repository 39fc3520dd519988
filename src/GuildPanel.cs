using UnityEngine;

/// <summary>
/// Guild screen of a player in no guild: its tabs (Toggles) show the create, join and search menus. The older
/// version's info group and member group, which list members, the recommended guilds, the join requesters or the
/// donors depending on the view, are not in its view.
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

	// One menu a tab, in the order of Toggles.
	public GuildCreateMenu guildCreateMenu;
	public GuildJoinMenu guildJoinMenu;
	public GuildSearchMenu guildSearchMenu;
	ListBase<GuildPanel>[] UIGroup;

	ViewType curViewType = ViewType.GuildInfo;

	public override void Init()
	{
		base.Init();
		UIGroup = new ListBase<GuildPanel>[] { guildCreateMenu, guildJoinMenu, guildSearchMenu };
		for (int i = 0; i < Toggles.Length; i++)
		{
			UIEventListener.Get(Toggles[i].gameObject).onClick = (sender) => SetToggle();
		}
	}

	public override void LateInit()
	{
		base.LateInit();
		UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other).GetComponent<AssetInfoPanel>().SetTitleName(LowDataMgr.GetLocale(5501u).title);
		SetToggle();
	}

	// Shows the menu whose toggle is on.
	void SetToggle()
	{
		for (int i = 0; i < Toggles.Length; i++)
		{
			UIGroup[i].gameObject.SetActive(Toggles[i].value);
			if (Toggles[i].value)
				UIGroup[i].ShowList(0);
		}
	}

	// Refreshes the member group for the view.
	public void UpdatePanel(ViewType _viewType)
	{
		curViewType = _viewType;
		MemberGroupComp.MemberListUpdate(curViewType);
	}
}
