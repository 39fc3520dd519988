/*
 * Shows the outcome of a guild war fight: each side's name, level, unit icon and WIN/LOSE badge,
 * plus the guild gold, sapphire and guild experience rewards, and three buttons that leave the
 * panel. Init fills the fixed label texts and wires the buttons. LateInit reads the win flag from
 * parameters[0] and fills everything else from NetData, the config table and the mail table. The
 * camp button chains three server requests, each sent only from the previous one's callback,
 * before the scene changes.
 */
using TinyJSON;
using UnityEngine;

public class GuildWarResultPanel : UIBasePanel 
{
    public GameObject[] btns;                       // 0 : 마을가기 / 1 : 영지맵가기 / 2 : 캠프가기
    public UILabel[] Labels;                        // 0 : 길드전 결과 / 1 : 영지이름 / 2, 3 승, 패 / 4 : 나 닉네임 / 5 : 나 레벨  / 6 : 적 닉네임 / 7 : 적 레벨  / 8 : 길드골드 / 9 : + 골드값  / 10 : 사파이어 / 11 : + 사파이어  / 12 : 길드경험치 / 13 : + 값 14 : 마을 가기 텍스트 / 15 : 영지맵 가기 텍스트 /  16 : 캠프 가기 텍스트
    public UISprite[] Icons;                        // 0 : 나 유닛 인형 / 1 : 적 유닛 인형
    bool isWin;                                     // 승/패 여부
    /// <summary>
    /// Each value is a position in Labels, so the order must match the labels assigned in the
    /// inspector; reordering shifts every text to a different label.
    /// </summary>
    enum labelT
    {
        title, areaname, m_result, t_result, m_name, m_lv, t_name, t_lv, ggoldT, ggoldV, sapaT, sapaV, gexpT, gexpV, gotown, visit, retry
    }
    /// <summary>
    /// Positions in Icons, in the same order as the inspector array.
    /// </summary>
    enum iconT
    {
        m_unit, t_unit
    }
    /// <summary>
    /// Positions in btns; the first three labelT button entries use the same order.
    /// </summary>
    enum btnT
    {
        gotown, visit, retry
    }

    public override void Init()
    {
        base.Init();
        Labels[(int)labelT.title].text = "길드전 결과";
        Labels[(int)labelT.areaname].text = "영지이름";
        Labels[(int)labelT.ggoldT].text = "길드골드";
        Labels[(int)labelT.sapaT].text = "사파이어";
        Labels[(int)labelT.gexpT].text = "길드경험치";
        Labels[(int)labelT.gotown].text = "마을가기";
        Labels[(int)labelT.retry].text = "캠프가기";
        Labels[(int)labelT.visit].text = "영지맵가기";

        UIEventListener.Get(btns[(int)btnT.gotown]).onClick = GoTownClick;
        UIEventListener.Get(btns[(int)btnT.visit]).onClick = VisitClick;
        UIEventListener.Get(btns[(int)btnT.retry]).onClick = RetryClick;
    }

    public override void LateInit()
    {
        base.LateInit();
        // parameters[0] must hold a boxed bool, or this cast throws.
        isWin = (bool)parameters[0];
        UserDataSetting();
        // The two badges always read opposite results, and the red palette goes to whichever side
        // won while the brown palette goes to the loser.
        Labels[(int)labelT.m_result].text = isWin ? "WIN" : "LOSE";
        Labels[(int)labelT.m_result].gradientTop = isWin ? new Color32(255, 0, 0, 255) : new Color32(204, 151, 128, 255);
        Labels[(int)labelT.m_result].gradientBottom = isWin ? new Color32(111, 0, 0, 255) : new Color32(99, 73, 62, 255);
        Labels[(int)labelT.m_result].effectColor = isWin ? new Color32(255, 0, 0, 255) : new Color32(135, 90, 70, 255);
        Labels[(int)labelT.t_result].text = isWin ? "LOSE" : "WIN";
        Labels[(int)labelT.t_result].gradientTop = !isWin ? new Color32(255, 0, 0, 255) : new Color32(204, 151, 128, 255);
        Labels[(int)labelT.t_result].gradientBottom = !isWin ? new Color32(111, 0, 0, 255) : new Color32(99, 73, 62, 255);
        Labels[(int)labelT.t_result].effectColor = !isWin ? new Color32(255, 0, 0, 255) : new Color32(135, 90, 70, 255);
        // The land name is a locale key resolved through the locale table.
        Labels[(int)labelT.areaname].text = LowDataMgr.GetLocale(NetData.GW_LandInfo.name).title;

        //모험스톤이랑 길드경험치 량은 서버에서 넘어오는 게 없는 로컬값이므로 여기서 정리
        ushort mailIndex = (ushort)LowDataMgr.GetConfigValue(isWin ? "Guild_WarReward_WinCamp_Reward_MailIndex" : "Guild_WarReward_LoserCamp_Reward_MailIndex");
        int guildExp = (int)LowDataMgr.GetConfigValue(isWin ? "Guild_WarReward_WinCamp_GuildExp" : "Guild_WarReward_LoseCamp_GuildExp");

        // The mail entry's value is shown as the sapphire reward, so the win or lose mail index
        // picked from config decides the amount.
        MailLowData.DataInfo mailInfo = LowDataMgr.GetMailData(mailIndex);
        // On a win the land's rewardCampGoldMax is formatted with "##,##0", so 12345 shows as
        // "+12,345"; a loss always shows "+0".
        Labels[(int)labelT.ggoldV].text = string.Format("+{0}", isWin ? NetData.GW_LandInfo.rewardCampGoldMax.ToString("##,##0") : 0.ToString());
        Labels[(int)labelT.sapaV].text = mailInfo.value.ToString();
        Labels[(int)labelT.gexpV].text = string.Format("+{0}", guildExp);
    }

    void UserDataSetting()
    {
        Labels[(int)labelT.m_name].text = Immortal<NetData>.instance.Nickname;
        Labels[(int)labelT.m_lv].text = string.Format("Lv.{0}", Immortal<NetData>.instance.UserLevel);

        NetData.UnitData unit = Immortal<NetData>.instance.GetLeaderUnitData();
        // If there is no leader unit, the player's icon keeps whatever sprite it already had.
        if (unit != null)
        {
            ResourceLowData.UnitInfo unitInfo = LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeData(unit.pc_id, unit.star_grade, unit.pc_awaken_type).resource);
            Immortal<AtlasMgr>.instance.SetUnitTex(Icons[(int)iconT.m_unit], unitInfo.icon);
        }

        bool isBot = NetData.GW_IsBot;

        // Against a bot, the icon comes from the unit in the first slot of the target's defense
        // deck, using its own star grade and awaken type. Otherwise it comes from the opponent
        // camper's representative unit at its default grade and awaken flag.
        if(isBot)
        {
            NetData.UnitData unit2 = Immortal<NetData>.instance.GetTargetUnitData(Immortal<NetData>.instance.guildTargetDeffenseDeckInfo.guild_pc_gsn_1);
            string icon = LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeData(unit2.pc_id, unit2.star_grade, unit2.pc_awaken_type).resource).icon;
            Immortal<AtlasMgr>.instance.SetUnitTex(Icons[(int)iconT.t_unit], icon);
        }
        else
        {
            UnitLowData.DataInfo unit2 = LowDataMgr.GetUnitData(NetData.GW_CamperData.user_rep_id);
            string icon = LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeData(unit2.id, (int)unit2.defaultGrade, (uint)unit2.isAwaken).resource).icon;
            Immortal<AtlasMgr>.instance.SetUnitTex(Icons[(int)iconT.t_unit], icon);
        }        
        // Name and level come from the camper fields in both cases, bot or not.
        Labels[(int)labelT.t_name].text = NetData.GW_CamperName;
        Labels[(int)labelT.t_lv].text = string.Format("Lv.{0}", NetData.GW_CamperLevel);
    }

    void GoTownClick(GameObject go)
    {
        Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_TOWN);
    }

    void VisitClick(GameObject go)
    {
        // 다시 들어가기 전에 패킷 필요
        Singleton<WebSender>.instance.P_GUILD_WAR_INFO(new NetCallBack((Variant res) =>
        {
            Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_GUILDWAR, 0);
        }));
    }

    void RetryClick(GameObject go)
    {
        // 다시 들어가기 전에 패킷 필요
        Singleton<WebSender>.instance.P_GUILD_WAR_INFO(new NetCallBack((Variant res) =>
        {
            // The occupants of this land are requested for the player's guild, then its camps.
            // Then the defense entry for the same land is stored in GW_DefLandData before the camp
            // screen opens; Find gives null when the guild holds no defense data for that land.
            Singleton<WebSender>.instance.P_GUILD_WAR_OCCUPY_USER(Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_gsn, NetData.GW_LandInfo.index, new NetCallBack((Variant res2) =>
            {
                Singleton<WebSender>.instance.P_GUILD_WAR_CAMPS(NetData.GW_LandInfo.index, new NetCallBack((Variant res3) =>
                {
                    NetData.GuildDefenseTerritoryData defLand = Immortal<NetData>.instance.GuildWarDefenseList.Find(data => data.territory_id == NetData.GW_LandInfo.index);
                    NetData.GW_DefLandData = defLand;
                    Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_GUILDCAMP, 0);
                }));
            }));
        }));
    }
}
