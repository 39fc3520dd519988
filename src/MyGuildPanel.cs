/*
 * Tab container for the guild screens. Five toggles map by index to five ListBase menus, in
 * eMenuType order. LateInit opens the asset info bar, turns on the toggle for curMenu and calls
 * SetToggle. Each toggle click also calls SetToggle, which activates the menu whose toggle is on,
 * calls its ShowList, and restyles the toggle labels. SetToggle can also offer a guild master
 * takeover to a position 2 member once seven days have passed since guild_master_lastdt.
 */
using UnityEngine;

public class MyGuildPanel : UIBasePanel
{
	/// <summary>
	/// The enum values double as indexes into Toggles and UIGroup, so their order must match the
	/// order in which Init fills UIGroup.
	/// </summary>
	public enum eMenuType
	{
		Information = 0,
		Board,
		Member,
		Contribution,
		Shop
	}
	public eMenuType curMenu;
	public UIToggle[] Toggles = new UIToggle[5];
    private ListBase<MyGuildPanel>[] UIGroup = new ListBase<MyGuildPanel>[5];

	public MyGuildInfoMenu myguildInfomenu;
	public MyGuildBoardMenu myguildBoardmenu;
	public MyGuildMemberMenu myguildMembermenu;
	public MyGuildContributionMenu myguildContributionmenu;
	public GuildShopMenu guildShopmenu;


	public override void Init()
	{
		base.Init();
		UIGroup[0] = myguildInfomenu;
		UIGroup[1] = myguildBoardmenu;
		UIGroup[2] = myguildMembermenu;
		UIGroup[3] = myguildContributionmenu;
        UIGroup[4] = guildShopmenu;

        UIBasePanel.Find<UILabel>(Toggles[0].transform, "Lbl").text = LowDataMgr.GetLocale(5532u).title;
        UIBasePanel.Find<UILabel>(Toggles[1].transform, "Lbl").text = LowDataMgr.GetLocale(5533u).title;
        UIBasePanel.Find<UILabel>(Toggles[2].transform, "Lbl").text = LowDataMgr.GetLocale(5534u).title;
        UIBasePanel.Find<UILabel>(Toggles[3].transform, "Lbl").text = LowDataMgr.GetLocale(5535u).title;
        UIBasePanel.Find<UILabel>(Toggles[4].transform, "Lbl").text = LowDataMgr.GetLocale(5536u).title;

		for (int i = 0; i < Toggles.Length; i++)
		{
			UIEventListener.Get(Toggles[i].gameObject).onClick = OnClickToggle;
		}
	}

	public override void LateInit()
	{
		base.LateInit();

		GameObject ui = UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other);
        ui.GetComponent<AssetInfoPanel>().SetTitleName(LowDataMgr.GetLocale(5501u).title);
		// Selecting the toggle before SetToggle makes the saved curMenu the tab that gets shown.
		Toggles[(int)curMenu].value = true;
		SetToggle();

	}
	
	private void OnClickToggle(GameObject sender)
	{
		SetToggle();
	}

	private void SetToggle() {
        // guild_master_lastdt is divided by 1000 to match the seconds used by GameTimeSec. The
        // takeover popup appears only when that time plus seven days is earlier than the current
        // game time and the player holds position 2.
        ulong dt_temp = Immortal<NetData>.instance.MyGuildInfoData.guild_master_lastdt / 1000;
        System.DateTime changeDT = UIMgr.UnixTimeToDateTime(dt_temp);
        changeDT = changeDT.AddDays(7);
        if( Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position == 2 && changeDT < UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec) )
        {
            StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(5601u).desc, () =>
			{
			    Singleton<WebSender>.instance.P_GUILD_MASTER_ASSIGN((response) =>
			    {
                    if( (string)response["ecode"] != "0")
                    {
                        return;
                    }
                    // On success the cache is updated locally: the member at position 1 drops to
                    // 3, the local player becomes 1, and the master nickname becomes the player's
                    // own.
                    Immortal<NetData>.instance.MyGuildInfoData.guild_master_nickname = Immortal<NetData>.instance.Nickname;

                    NetData.GuildMemberData tempData = Immortal<NetData>.instance.MyGuildInfoData.guildMemberList.Find( u => u.guild_position == 1 );
                    if( tempData != null)
                    {
                        tempData.guild_position = 3;
                    }

                    tempData = Immortal<NetData>.instance.MyGuildInfoData.guildMemberList.Find( u => u.is_me == true );
                    if( tempData != null) {
                        tempData.guild_position = 1;
                    }

                    // Setting lastdt to now means the recursive SetToggle call fails the seven-day
                    // check, so the popup is not offered again.
                    Immortal<NetData>.instance.MyGuildInfoData.guild_master_lastdt = (ulong)NetData.GameTimeSec * 1000;
                    StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(5640u).desc, null, null, null, null, null));
                    SetToggle();
			    });
            }, null, null, null, null));
        }

		for (int i = 0; i < Toggles.Length; i++)
		{
			// A null menu slot stops the loop, so any toggles after it are neither shown nor
			// restyled.
			if (UIGroup[i] == null)
				break;
			
			if (Toggles[i].value == true)
			{
				UIGroup[i].gameObject.SetActive(true);
				// ShowList runs on every toggle click, so, for example, the member tab fetches its
				// list again each time it is selected.
				UIGroup[i].ShowList(0);
				curMenu = (eMenuType)i;

                // The selected tab's label gets a white gradient and sits at y 17. Unselected
                // labels get a gold gradient at y 13.
                UILabel tempLabel = Toggles[i].transform.FindChild("Lbl").GetComponent<UILabel>();
                tempLabel.gradientBottom = Color.white;
                tempLabel.gradientTop = Color.white;
                tempLabel.transform.localPosition = new Vector3(0, 17, 0);
			}
			else
			{
				UIGroup[i].gameObject.SetActive(false);
                UILabel tempLabel = Toggles[i].transform.FindChild("Lbl").GetComponent<UILabel>();
                tempLabel.gradientBottom = new Color(174f/255f,112f/255f,4f/255f);
                tempLabel.gradientTop = new Color(216f/255f, 183f/255f, 100f/255f);
                tempLabel.transform.localPosition = new Vector3(0, 13, 0);
			}
		}


	}

}
