/*
 * Sets up the player's attack deck for a guild-war camp, against either a bot or a defender camp.
 * Init creates a sort tab bound to the settings list's sort method. LateInit hides the town light,
 * opens the guild asset bar, and reads the parameters in one of two layouts. It then hands the
 * panel to the list, shows the list and refreshes the daily ticket icons.
 */
using UnityEngine;

public class GuildAtkDeckSetPanel : UIBasePanel
{
    public GuildAtkDeckSettingList settinglist;
    SorttingTab sSorttingTab;

    public bool isBot = false;
    public uint CampId;
    public uint[] botids;
    public GuildLowData.LandDataInfo LandInfo;
    public NetData.GuildWarDefenderCampData CampData;
    public NetData.GuildDefenseTerritoryData Guilddata;

    public UISprite[] TicketIcon;
    public UILabel[] TicketLbl;

    public override void Init()
    {
        base.Init();

        // Created in Init so that LateInit can call the tab's own LateInit.
        sSorttingTab = Immortal<UIMgr>.instance.CreateSortTap(transform, new Vector3(-560f, -310f, 0f));
        sSorttingTab.Init(settinglist.SortUnit);
    }

    public override void LateInit()
    {
        base.LateInit();

        if (TownState.TownLight != null)
        {
            TownState.TownLight.SetActive(false);
        }

        GameObject obj = UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Guild);
        obj.GetComponent<AssetInfoPanel>().SetTitleName("영지전");

        // Bot layout: [0] true, [1] bot ids, [2] land, [3] camp id. Defender layout: [2] camp
        // data, [3] land, [4] territory data, with CampId taken from the camp data.
        if (parameters.Length > 0)
        {
            isBot = (bool)parameters[0];
            botids = (uint[])parameters[1];
            if (isBot)
            {
                LandInfo = parameters[2] as GuildLowData.LandDataInfo;
                CampId = (uint)parameters[3];
            }
            else
            {
                CampData = parameters[2] as NetData.GuildWarDefenderCampData;
                LandInfo = parameters[3] as GuildLowData.LandDataInfo;
                Guilddata = parameters[4] as NetData.GuildDefenseTerritoryData;

                CampId = CampData.camp_id;
            }
        }
        // The parent is set before ShowList so the list can read this panel's fields while it
        // builds.
        settinglist._parentPanel = this;

        settinglist.ShowList();

        sSorttingTab.LateInit();
        TicketIconUpdate();
    }

    void TicketIconUpdate()
    {
        NetData.DailyTicket data = Immortal<NetData>.instance.GetDailyTicket(DailyTicketType.Guild);
        int count = data.daily_ticket_cnt;

        // Icon i is shown when the ticket count is at most i: a count of 2 hides icons 0 and 1 and
        // shows 2 to 5.
        TicketIcon[0].enabled = count <= 0;
        TicketIcon[1].enabled = count <= 1;
        TicketIcon[2].enabled = count <= 2;
        TicketIcon[3].enabled = count <= 3;
        TicketIcon[4].enabled = count <= 4;
        TicketIcon[5].enabled = count <= 5;
        // The first three slots read FREE; the last three show config entry costs as negative
        // numbers.
        TicketLbl[0].text = TicketLbl[1].text = TicketLbl[2].text = "FREE";
        TicketLbl[3].text = string.Format("-{0}", (int)LowDataMgr.GetConfigValue("Guild_War_EnterRuby"));
        TicketLbl[4].text = string.Format("-{0}", (int)LowDataMgr.GetConfigValue("Guild_War_EnterRuby2"));
        TicketLbl[5].text = string.Format("-{0}", (int)LowDataMgr.GetConfigValue("Guild_War_EnterRuby3"));
    }
}
