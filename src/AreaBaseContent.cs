/*
 * Fills one guild-war territory tile from its land data and from the shared NetData defense and
 * battle lists, and opens that territory's camps panel when the tile is clicked. SettingArea must
 * run before any click, because ContentClick and MapImgChange read the LandInfo and gdata it
 * stores. A click first passes a time-of-day check and a guild-membership check. It then sends an
 * occupy request and a camps request in sequence, and each must return ecode "0" before the next
 * step. Only after both succeed is the parent panel hidden and the camps panel opened.
 */
using System;
using UnityEngine;

public class AreaBaseContent : MonoBehaviour
{
    /// <summary>
    /// Labels is indexed by labelT and Icons by iconT, so Labels needs seven slots and Icons five.
    /// </summary>
    public UILabel[] Labels;
    public UISprite[] Icons;
    GuildWarPanel parenPanel;
    public GuildLowData.LandDataInfo LandInfo = null;
    NetData.GuildDefenseTerritoryData gdata;
    /// <summary>
    /// Enum values are array positions, so reordering them changes which widget each line writes
    /// to.
    /// </summary>
    enum iconT { map, rewardItem, rewardGold, rewardSapa, mapSel }
    enum labelT { areaName, guildName, percent , rewardItem, rewardGold, rewardSapa, capday}

    void Start()
    {
        UIEventListener.Get(this.gameObject).onClick = ContentClick;
    }

    public void SettingArea(GuildLowData.LandDataInfo _landInfo, GuildWarPanel _parent)
    {
        // The selection sprite and capture-day label are looked up by child name only when their
        // slots were left empty.
        if (Icons[(int)iconT.mapSel] == null)
        {
            Icons[(int)iconT.mapSel] = transform.FindChild("AreaBaseSelectBg").GetComponent<UISprite>();
        }
        if (Labels[(int)labelT.capday] == null)
        {
            Labels[(int)labelT.capday] = transform.FindChild("CapDayCntLbl").GetComponent<UILabel>();
        }
        parenPanel = _parent;
        LandInfo = _landInfo;
        Labels[(int)labelT.areaName].text = LowDataMgr.GetLocale(LandInfo.name).title;
        Labels[(int)labelT.rewardItem].text = string.Empty;
        Labels[(int)labelT.rewardGold].text = string.Empty;
        Labels[(int)labelT.rewardSapa].text = LandInfo.gSapphire.ToString("##,##0");
        // gdata is kept as a field because OccupationTimeSet and ContentClick read it later; a
        // null result is treated as a territory with no defending guild.
        gdata = Immortal<NetData>.instance.GuildWarDefenseList.Find(data => data.territory_id == LandInfo.index);
        NetData.GuildBattleTerritoryData bdata = Immortal<NetData>.instance.GuildWarBattleList.Find(data => data.territory_id == LandInfo.index);
        Labels[(int)labelT.guildName].text = (gdata != null) ? gdata.guild_name : ".....";

        // On the player's own territory the name turns yellow, no percentage is shown, and the
        // selection sprite is lit yellow.
        if (gdata != null && gdata.guild_gsn == Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_gsn)
        {
            Labels[(int)labelT.guildName].color = Color.yellow;
            Labels[(int)labelT.percent].text = string.Empty;
            Icons[(int)iconT.mapSel].enabled = true;
            Icons[(int)iconT.mapSel].color = Color.yellow;
            OccupationTimeSet();
        }
        else
        {
            if(gdata != null)
            {
                OccupationTimeSet();
            }
            else
            {
                Labels[(int)labelT.capday].text = string.Empty;
            }

            Labels[(int)labelT.guildName].color = Color.white;
            // The rate is divided by 30, scaled to a percentage and truncated: a rate of 15 gives
            // 15/30*100 = "50%". The value is not clamped, so a rate of 31 gives "103%".
            Labels[(int)labelT.percent].text = (bdata != null) ? string.Format("{0}%", (int)((bdata.occupation_rate / 30d) * 100d)) : string.Empty;
            Icons[(int)iconT.mapSel].enabled = bdata != null;
            // Casting the Color32 gives both branches of the conditional the type Color.
            Icons[(int)iconT.mapSel].color = (bdata != null) ? (Color)new Color32(150, 0, 0, 255) : Color.white;
        }

        MapImgChange();
    }

    private void OccupationTimeSet()
    {
        // Both counts are truncated totals, so hours is the whole elapsed span and not a
        // remainder. For 20 hours elapsed, days is 0 and the hour format shows 20. For 1 day 5
        // hours, the day format shows 1.
        TimeSpan timedif = Immortal<TimeMgr>.instance.GetNowDateTime() - gdata.OccupationDT;
        int days = (int)timedif.TotalDays;
        int hours = (int)timedif.TotalHours;

        Labels[(int)labelT.capday].text = string.Format(LowDataMgr.GetLocale(5672).desc, (days > 0 ? string.Format(LowDataMgr.GetLocale(2608).title, days) : string.Format(LowDataMgr.GetLocale(5903).title, hours)));
    }

    void ContentClick(GameObject go)
    {
        DateTime time = Immortal<TimeMgr>.instance.GetNowDateTime();
        DateTime nextTime = new DateTime(time.Year, time.Month, time.Day, 23, 55, 0);
        // Clicks are refused while now is at or after 23:55 or before 00:05. Both bounds
        // are built from today's date.
        DateTime nextTime2 = new DateTime(time.Year, time.Month, time.Day, 0, 5, 0);

        // At 23:58 the first test refuses the click, at 00:03 the second does, and at 12:00
        // neither does.
        if (nextTime <= time || time < nextTime2)
        {
            Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(5972).title, () =>
            {
                return;
            }, false);
            return;
        }

        // Without a guild, a fixed toast is shown and no request is sent.
        if (NetData.EmptyGuild)
        {
            Immortal<UIMgr>.instance.OpenToastPanel("길드 가입후 가능합니다");
            return;
        }

        // The camps request is sent only after the occupy request succeeds; any nonzero ecode ends
        // the chain silently.
        Singleton<WebSender>.instance.P_GUILD_WAR_OCCUPY_USER(Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_gsn, LandInfo.index, (res) =>
        {
            if ((string)res["ecode"] != "0")
                return;

            Singleton<WebSender>.instance.P_GUILD_WAR_CAMPS(LandInfo.index, (res2) =>
            {
                if ((string)res2["ecode"] != "0")
                    return;

                // gdata may be null here when the territory has no defender.
                parenPanel.Hide();

                UIMgr.Open("Guild/GuildWarCampsPanel", LandInfo, gdata);
            });
        });




    }

    /// <summary>
    /// Runs the same click path from code, with the same time and guild checks.
    /// </summary>
    public void GuildWarResultGoCampCallClickIn()
    {
        ContentClick(this.gameObject);
    }

    void MapImgChange()
    {
        // Types 1 to 6 each set a base and selection sprite pair; any other type leaves the
        // previous sprites in place.
        switch (LandInfo.type)
        {
            case 1:
                Icons[(int)iconT.map].spriteName = "guild_map_nature";
                Icons[(int)iconT.mapSel].spriteName = "guild_map_nature1";
                break;
            case 2:
                Icons[(int)iconT.map].spriteName = "guild_map_poison";
                Icons[(int)iconT.mapSel].spriteName = "guild_map_poison1";
                break;
            case 3:
                Icons[(int)iconT.map].spriteName = "guild_map_water";
                Icons[(int)iconT.mapSel].spriteName = "guild_map_water1";
                break;
            case 4:
                Icons[(int)iconT.map].spriteName = "guild_map_metal";
                Icons[(int)iconT.mapSel].spriteName = "guild_map_metal1";
                break;
            case 5:
                Icons[(int)iconT.map].spriteName = "guild_map_fire";
                Icons[(int)iconT.mapSel].spriteName = "guild_map_fire1";
                break;
            case 6:
                Icons[(int)iconT.map].spriteName = "guild_map_lights";
                Icons[(int)iconT.mapSel].spriteName = "guild_map_lights1";
                break;
        }
    }
}
