using UnityEngine;
using Xunit;

// The guild war (J22) from the guild's info menu, against the server stand-in: map, camps, attack deck, attack.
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
        int tickets = net.GetDailyTicket(DailyTicketType.Guild).daily_ticket_cnt;
        Town.Click("Guild/GuildAtkDeckSetPanel", "DeckList/ScrollView/Grid/Slot(Clone)");
        Assert.Equal("1/9", UIMgr.GetUI("Guild/GuildAtkDeckSetPanel").transform.Find("DeckList/DeckCountLbl").GetComponent<UILabel>().text);
        Town.Click("Guild/GuildAtkDeckSetPanel", "DeckList/SaveBtn");

        // The deck is kept and the attack took a ticket of the day.
        Assert.Single(net.GuildDeckList);
        Assert.Equal(tickets + 1, net.GetDailyTicket(DailyTicketType.Guild).daily_ticket_cnt);
        // The battle the attack started is played to its result.
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("Guild/GuildWarResultPanel") != null, 20000));

        foreach (string panel in new[] { "Guild/GuildAtkDeckSetPanel", "Guild/GuildWarCampsPanel", "Guild/GuildWarPanel", "Guild/MyGuildPanel" })
            UIMgr.Close(panel);
        bool deleted = false;
        Singleton<WebSender>.instance.P_GUILD_DELETE((res) => deleted = true);
        Assert.True(PlayerLoop.RunUntil(() => deleted, 300));
    }
}
