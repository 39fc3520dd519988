/*
 * Fills one row of the guild war land list popup, either as a land under attack with its capture
 * percentage or as one of the player's own lands with its pending sapphire stacks. Init picks the
 * mode and stores the land data. Both modes set LandId and then load the shared land table entry.
 * That entry, LandId and stacks are the state the Visit, Harvest and Give-up handlers rely on.
 * Each handler sends server requests and stops silently when a response's ecode is not "0".
 */
using System;
using TinyJSON;
using UnityEngine;

public class WarLandInfoContent : SlotBase
{
    public enum ContentType
    {
        WarInfo = 0,                                // 상대 랜드 정보
        MyLandInfo ,                                // 내 점령 랜드
    }
    public GameObject[] Btns;
    public UILabel[] Labels;
    public UISprite PropertyIcon;
    public GameObject StackSapGroup;
    public GameObject PercentGroup;

    /// <summary>
    /// The row starts in MyLandInfo mode until Init sets the mode from its first argument.
    /// </summary>
    private ContentType ctype = ContentType.MyLandInfo;
    private uint LandId;
    private NetData.GuildBattleTerritoryData WarInfo;
    private NetData.GuildDefenseTerritoryData MyLandInfo;

    /// <summary>
    /// Loaded by DefaultLandInfoSetting; VisitClick needs it for the land index.
    /// </summary>
    private GuildLowData.LandDataInfo landInfo;
    private GuildWarLandInfosPopup parentPanel;
    /// <summary>
    /// Only MyLandInfoSetting computes this. In WarInfo mode it keeps its earlier value, but the
    /// harvest button is hidden there.
    /// </summary>
    private int stacks;

    private enum btnT
    {
        visit, harvest, giveup
    }

    // 0 : 지역명 / 1 : "특성 : " / 2 : 스택 보상 사파이어 숫자 / 3 : 버프설명란 / 4 : 버프 텍스트 / 5 : 버프 사파이어 값 / 6 : 캡쳐 시간 / 7 : "캡쳐 시간" / 8 : 캡쳐 시간 숫자 / 9 : 방문 버튼 문구 / 10 : 수급 버튼 문구 / 11 : 포기 버튼 문구
    private enum labelT
    {
        AreaName, stackT, stackV, rewardT, buffV, sappV, timeV, capT, capV, visit, harvest, giveup
    }
    void Start()
    {
        Labels[(int)labelT.stackT].text = LowDataMgr.GetLocale(5664).title;
        Labels[(int)labelT.rewardT].text = LowDataMgr.GetLocale(5971).title;
        // The reward interval from config is put into the localized text as a whole number.
        Labels[(int)labelT.timeV].text = string.Format(LowDataMgr.GetLocale(5904).title, (int)LowDataMgr.GetConfigValue("Guild_WarArea_RewardTime"));
        Labels[(int)labelT.capT].text = string.Format("{0} : ", LowDataMgr.GetLocale(5679).title);
        Labels[(int)labelT.visit].text = LowDataMgr.GetLocale(5555).title;
        Labels[(int)labelT.harvest].text = LowDataMgr.GetLocale(5990).title;
        Labels[(int)labelT.giveup].text = LowDataMgr.GetLocale(5663).title;

        UIEventListener.Get(Btns[(int)btnT.visit]).onClick = VisitClick;
        UIEventListener.Get(Btns[(int)btnT.harvest]).onClick = HarvestClick;
        UIEventListener.Get(Btns[(int)btnT.giveup]).onClick = GiveupClick;
        
    }

    public override void Init(params object[] _baseData)
    {
        base.Init(_baseData);
        // _baseData[0] is the ContentType, [1] the land data of the matching type (the as-cast
        // yields null on a mismatch), and [2] the parent popup, which is assigned after the
        // setting methods because they don't use it.
        ctype = (ContentType)_baseData[0];
        switch (ctype)
        {
            case ContentType.MyLandInfo:
                MyLandInfo = _baseData[1] as NetData.GuildDefenseTerritoryData;
                MyLandInfoSetting();
                break;
            case ContentType.WarInfo:
                WarInfo = _baseData[1] as NetData.GuildBattleTerritoryData;
                WarInfoSetting();
                break;
        }
        parentPanel = _baseData[2] as GuildWarLandInfosPopup;
    }

    void DefaultLandInfoSetting()
    {
        // LandId must already be set by the calling setting method.
        landInfo = LowDataMgr.GetGuildLandData(LandId);
        string buffDesc = string.Empty;
        string propertyIcon = string.Empty;
        int value = 0;

        // The property helper fills the icon name, buff text and buff value through the ref
        // arguments; only the icon name and value are shown here.
        LowDataMgr.GuildLandPropertyBuffSetting(landInfo.type, landInfo.addValue, ref propertyIcon, ref buffDesc, ref value);

        Labels[(int)labelT.AreaName].text = LowDataMgr.GetLocale(landInfo.name).title;
        Labels[(int)labelT.buffV].text = string.Format(LowDataMgr.GetLocale(5672u).title , value);
        Labels[(int)labelT.sappV].text = string.Format("+{0}", landInfo.gSapphire);

        PropertyIcon.spriteName = propertyIcon;
    }

    void WarInfoSetting()
    {
        LandId = WarInfo.territory_id;
        DefaultLandInfoSetting();
        StackSapGroup.SetActive(false);
        PercentGroup.SetActive(true);
        Btns[(int)btnT.harvest].SetActive(false);
        Btns[(int)btnT.giveup].SetActive(false);

        // This may be null; VisitClick later passes it to the camps panel as it stands.
        MyLandInfo = Immortal<NetData>.instance.GuildWarDefenseList.Find(data => data.territory_id == WarInfo.territory_id);
        bool isMyLand = Immortal<NetData>.instance.GuildWarMyLandList.Find(data => data.territory_id == WarInfo.territory_id) != null;
        // A land the guild already holds shows 100%; otherwise occupation_rate is divided by the
        // Guild_JoinLimit config, so rate 15 with limit 30 gives 0.5 and "50%", and the int cast
        // drops any fraction.
        double double_QUARALIN = isMyLand ? 1 : ((double)WarInfo.occupation_rate / (double)LowDataMgr.GetConfigValue("Guild_JoinLimit"));
        Labels[(int)labelT.capV].text = string.Format("{0}%", (int)(double_QUARALIN * 100));
        Labels[(int)labelT.capV].color = isMyLand ? Color.green : Color.red;
    }

    void MyLandInfoSetting()
    {
        LandId = MyLandInfo.territory_id;
        DefaultLandInfoSetting();
        StackSapGroup.SetActive(true);
        PercentGroup.SetActive(false);
        // Only guild managers get the harvest and give-up buttons.
        bool mng = Immortal<NetData>.instance.MyGuildInfoData.IsManager;
        Btns[(int)btnT.harvest].SetActive(mng);
        Btns[(int)btnT.giveup].SetActive(mng);

        TimeSpan ts = Immortal<TimeMgr>.instance.GetNowDateTime() - MyLandInfo.LastRewardDT;
        // Whole reward intervals since the last harvest: 130 minutes with an interval of 60 gives
        // 2.16, truncated to 2, and the label then shows land sapphire times 2.
        stacks = (int)(ts.TotalMinutes / LowDataMgr.GetConfigValue("Guild_WarArea_RewardTime"));
        Labels[(int)labelT.stackV].text = string.Format("+{0}", landInfo.gSapphire * stacks);
    }

    void VisitClick(GameObject go)
    {
        Singleton<WebSender>.instance.P_GUILD_WAR_OCCUPY_USER(Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_gsn, landInfo.index, new NetCallBack(res =>
        {
            // On failure the request chain stops without any message.
            if ((string)res["ecode"] != "0")
                return;

            Singleton<WebSender>.instance.P_GUILD_WAR_CAMPS(landInfo.index, new NetCallBack(res2 =>
            {
                if ((string)res2["ecode"] != "0")
                    return;

                // The popup closes and the war panel is hidden before the camps panel opens with
                // this land and its defense data.
                parentPanel.Close();
                UIMgr.GetUI("Guild/GuildWarPanel").GetComponent<UIBasePanel>().Hide();
                UIMgr.Open("Guild/GuildWarCampsPanel", landInfo, MyLandInfo);
            }));
        }));
    }

    void HarvestClick(GameObject go)
    {
        // With no stacks yet, only a toast is shown and no request is sent.
        if (stacks <= 0)
        {
            Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(5983).title);
            return;
        }
        
        Singleton<WebSender>.instance.P_GUILD_WAR_REWARD(LandId, new NetCallBack(res =>
        {
            if ((string)res["ecode"] != "0")
                return;

            NetData.GuildDefenseTerritoryData newData = Immortal<NetData>.instance.GuildWarMyLandList.Find(data => data.territory_id == MyLandInfo.territory_id);
            Debug.LogWarning("QUARALIN : " + newData.last_reward_dt + " : " + (Immortal<TimeMgr>.instance.RealTime * 1000));
            // The local entry's last reward time is set to the current game time in milliseconds,
            // so the Init run from the confirmation popup recalculates the stacks from this
            // updated data.
            newData.last_reward_dt = (ulong)(NetData.GameTimeSec * 1000);
            {
                // The guild info on the war panel is refreshed at once; this row refreshes only
                // when the popup is confirmed.
                UIMgr.GetUI("Guild/GuildWarPanel").GetComponent<GuildWarPanel>().MyGuildInfoUpdate();
                Immortal<UIMgr>.instance.OpenPopup(
                    LowDataMgr.GetLocale(5984).title,
                    () =>
                    {
                        Init(this.ctype, newData, parentPanel);
                    }, false);
            }
        }));
    }

    void GiveupClick(GameObject go)
    {
        // The give-up request is sent only when the confirmation popup is confirmed; cancelling
        // does nothing. After it succeeds, guild war info is reloaded, the war panel is shown
        // again if it exists, and the parent popup and guild info are refreshed.
        Immortal<UIMgr>.instance.OpenPopup(
            LowDataMgr.GetLocale(5669).desc,
            () =>
            {
                Singleton<WebSender>.instance.P_GUILD_WAR_GIVEUP(LandId, new NetCallBack(res =>
                {
                    if ((string)res["ecode"] != "0")
                        return;

                    Singleton<WebSender>.instance.P_GUILD_WAR_INFO(new NetCallBack(res2 =>
                    {
                        if ((string)res2["ecode"] != "0")
                            return;

                        GameObject warPanel = UIMgr.GetUI("Guild/GuildWarPanel");
                        if (warPanel != null)
                            warPanel.GetComponent<GuildWarPanel>().Show();
                        parentPanel.UpdatePanel();
                        UIMgr.GetUI("Guild/GuildWarPanel").GetComponent<GuildWarPanel>().MyGuildInfoUpdate();
                    }));
                }));
            },
            () =>
            {

            },
            LowDataMgr.GetLocale(5663).title,
            LowDataMgr.GetLocale(1028).title,
            LowDataMgr.GetLocale(5667).title
        );
    }
}
