using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The guild war from the guild's info menu, against the server stand-in: map, camps, attack deck, attack.
[Collection("engine")]
public class GuildWarTests
{
    [Fact]
    public void AnNpcCampIsAttackedWithTheSavedDeck()
    {
        Town.Enter();
        NetData net = Immortal<NetData>.instance;
        bool made = false;
        Singleton<WebSender>.instance.P_GUILD_MAKE("Sunfall", 0, 1, string.Empty, string.Empty, (res) => made = (string)res["ecode"] == "0");
        Assert.True(PlayerLoop.RunUntil(() => made, 300));
        Town.Click("VillagePanel", "VillageMenu/GuildBtn");
        Town.Click("Guild/MyGuildPanel", "InfoMenu/GuildWar");

        Transform area = UIMgr.GetUI("Guild/GuildWarPanel").transform.Find("Areas/Page1/Area1");
        Assert.Equal("Green Vale", area.Find("AreaNameLbl").GetComponent<UILabel>().text);
        Town.Click("Guild/GuildWarPanel", "Areas/Page1/Area1");
        Assert.Equal("NPC", UIMgr.GetUI("Guild/GuildWarCampsPanel").transform.Find("Camps/Page1/Camp1/DefenderLbl").GetComponent<UILabel>().text);

        Town.Click("Guild/GuildWarCampsPanel", "Camps/Page1/Camp1");
        // The day's free entries are used: this attack is paid in ruby.
        bool reset = false;
        Singleton<WebSender>.instance.P_DAILYTICKET_RESET_TEST((uint)DailyTicketType.Guild, (ushort)LowDataMgr.GetConfigValue("Guild_War_EnterCount"), (res) => reset = true);
        Assert.True(PlayerLoop.RunUntil(() => reset, 300));
        int tickets = net.GetDailyTicket(DailyTicketType.Guild).daily_ticket_cnt;
        ulong exp = net.MyGuildInfoData.guildData.guild_exp;
        ulong gold = net.MyGuildInfoData.guildData.guild_gold;
        uint sapphire = net.userInfo.sapphire, cash = net.Cash;
        // Refused: an empty deck starts no attack.
        Town.Click("Guild/GuildAtkDeckSetPanel", "DeckList/SaveBtn");
        Assert.Equal(LowDataMgr.GetLocale(1517).desc, UIMgr.GetUI("Popup/PopupBase").GetComponent<Popupbase>().MsgLbl.text);
        Town.Click("Popup/PopupBase", "OkBtn");
        Town.Click("Guild/GuildAtkDeckSetPanel", "DeckList/ScrollView/Grid/Slot(Clone)");
        Assert.Equal("1/9", UIMgr.GetUI("Guild/GuildAtkDeckSetPanel").transform.Find("DeckList/DeckCountLbl").GetComponent<UILabel>().text);
        Town.Click("Guild/GuildAtkDeckSetPanel", "DeckList/SaveBtn");

        // The deck is kept and the attack took a ticket of the day.
        Assert.Single(net.GuildDeckList);
        Assert.Equal(tickets + 1, net.GetDailyTicket(DailyTicketType.Guild).daily_ticket_cnt);
        Assert.Equal(cash - (uint)LowDataMgr.GetConfigValue("Guild_War_EnterRuby"), net.Cash);
        // The battle the attack started is played to its result.
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("Guild/GuildWarResultPanel") != null, 20000));
        // The guild exp, guild gold and sapphire the result shows are added.
        PlayerLoop.RunFrames(5);
        Transform labels = UIMgr.GetUI("Guild/GuildWarResultPanel").transform.Find("Labels");
        Assert.Equal("+" + (net.MyGuildInfoData.guildData.guild_exp - exp), labels.Find("gexpVLbl").GetComponent<UILabel>().text);
        Assert.Equal((net.userInfo.sapphire - sapphire).ToString(), labels.Find("sapaVLbl").GetComponent<UILabel>().text);
        Assert.Equal("+" + (net.MyGuildInfoData.guildData.guild_gold - gold), labels.Find("ggoldVLbl").GetComponent<UILabel>().text);

        // The deck is kept: /main hands it back. A camp won shows its holder, at the holder's level, as its defender.
        net.GuildDeckList.Clear();
        gold = net.MyGuildInfoData.guildData.guild_gold;
        bool won = false;
        Singleton<WebSender>.instance.P_MAIN((res) => Singleton<WebSender>.instance.P_GUILD_WAR_START(101, 2, 0, net.GuildDeckList, (res2) =>
            Singleton<WebSender>.instance.P_GUILD_WAR_END(true, (res3) => Singleton<WebSender>.instance.P_GUILD_WAR_CAMPS(101, (res4) => won = true))));
        Assert.True(PlayerLoop.RunUntil(() => won, 600));
        Assert.Single(net.GuildDeckList);
        Assert.Equal(gold + LowDataMgr.GetGuildLandData(101).rewardCampGoldMax, net.MyGuildInfoData.guildData.guild_gold);
        Assert.Equal(net.Nickname, net.GuildWarDefCampList.Find(c => c.camp_id == 2).user_nickname);
        Assert.Equal(net.UserLevel, net.GuildWarDefCampList.Find(c => c.camp_id == 2).user_level);

        foreach (string panel in new[] { "Guild/GuildAtkDeckSetPanel", "Guild/GuildWarCampsPanel", "Guild/GuildWarPanel", "Guild/MyGuildPanel" })
            UIMgr.Close(panel);
        Town.DeleteGuild();
    }

    [Fact]
    public void AHeldLandIsGivenUpThroughItsConfirmPopup()
    {
        Town.Enter();
        NetData net = Immortal<NetData>.instance;
        // Both camps of Blue Lake (102) won: the guild holds the land.
        bool held = false;
        Singleton<WebSender>.instance.P_GUILD_MAKE("Quitters", 0, 1, string.Empty, string.Empty, (res) =>
            Singleton<WebSender>.instance.P_GUILD_WAR_START(102, 1, 0, new List<uint>(), (r1) => Singleton<WebSender>.instance.P_GUILD_WAR_END(true, (r2) =>
            Singleton<WebSender>.instance.P_GUILD_WAR_START(102, 2, 0, new List<uint>(), (r3) => Singleton<WebSender>.instance.P_GUILD_WAR_END(true, (r4) => held = true)))));
        Assert.True(PlayerLoop.RunUntil(() => held, 600));
        Town.Click("VillagePanel", "VillageMenu/GuildBtn");
        Town.Click("Guild/MyGuildPanel", "InfoMenu/GuildWar");
        Town.Click("Guild/GuildWarPanel", "MyLandBtn");
        Town.Click("Guild/GuildWarLandInfosPopup", "List/Grid/Content(Clone)/Btns/GiveupBtn");
        Town.Click("Popup/PopupBase", "OkBtn");

        // The server's war info no longer has the land, and the guild's land list shows none.
        Assert.True(PlayerLoop.RunUntil(() => !net.GuildWarDefenseList.Exists(l => l.territory_id == 102), 600));
        Assert.True(UIMgr.GetUI("Guild/GuildWarLandInfosPopup").transform.Find("EmptyLbl").GetComponent<UILabel>().enabled);

        foreach (string panel in new[] { "Guild/GuildWarLandInfosPopup", "Guild/GuildWarPanel", "Guild/MyGuildPanel" })
            UIMgr.Close(panel);
        Town.DeleteGuild();
    }
}
