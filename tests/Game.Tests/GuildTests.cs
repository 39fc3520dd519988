/*
 * Plays the guild screens from the town through UICamera clicks and typed text, with WebSender
 * talking to the test server, and checks panels and NetData after each step. Creation is checked
 * against the gold spent and the player's rank, donations against contribution points, and the
 * board and member tabs against their first rows. Search and joining are checked against their
 * refusals. No test leaves a guild behind: the creation test removes its guild through
 * Town.DeleteGuild, and the join test deletes the other account's guild in a finally block.
 */
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The guild from the town's guild button, against the server stand-in.
[Collection("engine")]
public class GuildTests
{
    /// <summary>
    /// Finds a child of an open panel by path and returns its component of type T. A wrong path
    /// gives null from Transform.Find, and calling GetComponent on it then throws.
    /// </summary>
    static T Find<T>(string panel, string path) where T : Component
    {
        return UIMgr.GetUI(panel).transform.Find(path).GetComponent<T>();
    }

    [Fact]
    public void GuildIsCreatedItsBoardWrittenAndItsMembersShown()
    {
        Town.Enter();
        NetData net = Immortal<NetData>.instance;
        // UICamera.Click returns whether the click was taken. The guild panel appears only some
        // frames later, so the test waits up to 600 frames for it.
        Assert.True(UICamera.Click(UIMgr.GetUI("VillagePanel").transform.Find("VillageMenu/GuildBtn").gameObject));
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("Guild/GuildPanel") != null, 600));
        PlayerLoop.RunFrames(5);

        // An empty name leaves the create button without its collider: the click is refused.
        Assert.False(UICamera.Click(UIMgr.GetUI("Guild/GuildPanel").transform.Find("CreateMenu/CreateBtn").gameObject));
        UICamera.Type(UIMgr.GetUI("Guild/GuildPanel").transform.Find("CreateMenu/GuildName").gameObject, "Moonfall");
        // Gold before creating, so the cost can be checked as a difference equal to the
        // Guild_Make_Gold config value.
        long gold = net.Gold;
        Town.Click("Guild/GuildPanel", "CreateMenu/CreateBtn");

        // Creation closes GuildPanel and shows the new name in MyGuildPanel.
        Assert.Null(UIMgr.GetUI("Guild/GuildPanel"));
        Assert.Equal("Moonfall", Find<UILabel>("Guild/MyGuildPanel", "InfoMenu/GuildNameLbl").text);
        Assert.Equal((int)GuildMemberPosition.Master, net.MyGuildInfoData.myGuildData.guild_position);
        Assert.Equal(gold - (long)LowDataMgr.GetConfigValue("Guild_Make_Gold"), (long)net.Gold);

        // Two donations raise the donor's contribution on the server: the guild's info hands it back.
        bool given = false;
        // Chains two donations of 100 and then a guild info request through nested callbacks, so
        // each request starts only after the previous reply. given turns true only after the info
        // reply arrives.
        Singleton<WebSender>.instance.P_GUILD_CONTRIBUTION(100, (r) => Singleton<WebSender>.instance.P_GUILD_CONTRIBUTION(100, (r2) => Singleton<WebSender>.instance.P_GUILD_INFO((r3) => given = true)));
        Assert.True(PlayerLoop.RunUntil(() => given, 600));
        // Expected points are 200 times Guild_DonationPoint_GuildGold divided by 1000000, and the
        // cast to uint drops any fraction. Example: a config value of 50000 gives 200 * 50000 /
        // 1000000 = 10.
        Assert.Equal((uint)(200 * LowDataMgr.GetConfigValue("Guild_DonationPoint_GuildGold") / 1000000), net.MyGuildInfoData.myGuildData.contribution_point);

        // The info tab's defence button shows the guild's defence deck: the deck screen on its guild tab.
        Town.Click("Guild/MyGuildPanel", "InfoMenu/DefenseBtn");
        Assert.Equal(DeffensePanel.TabType.Guild, UIMgr.GetUI("Guild/GuildDefenseDeckPanel").GetComponent<DeffensePanel>().curTab);
        UIMgr.Close("Guild/GuildDefenseDeckPanel");

        Town.Click("Guild/MyGuildPanel", "Tabs/BoardTab");
        Town.Click("Guild/MyGuildPanel", "BoardMenu/WriteBtn");
        UICamera.Type(UIMgr.GetUI("Guild/GuildBoardRwPanel").transform.Find("TitleInput").gameObject, "Welcome");
        UICamera.Type(UIMgr.GetUI("Guild/GuildBoardRwPanel").transform.Find("ContentInput").gameObject, "First war on Sunday");
        Town.Click("Guild/GuildBoardRwPanel", "Write/RegisterBtn");
        Assert.Null(UIMgr.GetUI("Guild/GuildBoardRwPanel"));
        // The new post must be the first Row(Clone) in the board grid, because Transform.Find
        // returns the first child that matches.
        Assert.Equal("Welcome", Find<UILabel>("Guild/MyGuildPanel", "BoardMenu/Grid/Row(Clone)/TitleLbl").text);

        Town.Click("Guild/MyGuildPanel", "Tabs/MemberTab");
        Assert.Equal(Immortal<NetData>.instance.Nickname, Find<UILabel>("Guild/MyGuildPanel", "MemberMenu/Grid/Row(Clone)/NickNameLbl").text);
        // The count label shows members over the cap; right after creation the creator is the only
        // member.
        Assert.Equal("1/30", Find<UILabel>("Guild/MyGuildPanel", "MemberMenu/GuildMemberCountLbl").text);

        UIMgr.Close("Guild/MyGuildPanel");
        // Removes the guild so that later tests start without one.
        Town.DeleteGuild();
    }

    [Fact]
    public void SearchByIdTakesOnlyANumberAndANameNoGuildHoldsFindsNothing()
    {
        Town.Enter();
        Assert.True(UICamera.Click(UIMgr.GetUI("VillagePanel").transform.Find("VillageMenu/GuildBtn").gameObject));
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("Guild/GuildPanel") != null, 600));
        PlayerLoop.RunFrames(5);
        Town.Click("Guild/GuildPanel", "Tabs/SearchTab");
        Transform search = UIMgr.GetUI("Guild/GuildPanel").transform.Find("SearchMenu");

        // By id (the default) the text must be a number: an error popup, and no result.
        UICamera.Type(search.Find("SearchInput").gameObject, "abc");
        Town.Click("Guild/GuildPanel", "SearchMenu/SearchBtn");
        // An id search with letters in it shows a PopupBase message and adds no result row.
        Assert.Equal("숫자만 입력 가능", UIMgr.GetUI("Popup/PopupBase").GetComponent<Popupbase>().MsgLbl.text);
        Assert.Null(search.Find("Row(Clone)"));
        UIMgr.Close("Popup/PopupBase");

        // By name, a name no guild holds: the server answers without a guild.
        Town.Click("Guild/GuildPanel", "SearchMenu/CheckBox/GuildNameBtn");
        UICamera.Type(search.Find("SearchInput").gameObject, "Nowhere");
        Town.Click("Guild/GuildPanel", "SearchMenu/SearchBtn");
        // A reply without a guild leaves TempGuildData null, adds no row and shows the no-result
        // popup.
        Assert.Null(Immortal<NetData>.instance.TempGuildData);
        Assert.Null(search.Find("Row(Clone)"));
        Assert.Equal("검색결과가 없습니다.", UIMgr.GetUI("Popup/PopupBase").GetComponent<Popupbase>().MsgLbl.text);

        UIMgr.Close("Popup/PopupBase");
        UIMgr.Close("Guild/GuildPanel");
        PlayerLoop.RunFrames(5);
    }

    // An instant-join guild that asks for a level above the player's lists its join button refused.
    [Fact]
    public void AnInstantJoinGuildAboveThePlayersLevelRefusesTheJoin()
    {
        Town.Enter();
        // The guild made below asks for one level above the player's, with the level derived from
        // account exp.
        uint level = DataManager.GetAccountLevel(Immortal<NetData>.instance.userInfo.account_exp);
        // A second account signed in through SocialTests makes the guild directly on the server,
        // with join_type 0 and the higher level requirement.
        using (HttpClient arden = SocialTests.SignInAsArden())
        {
            string made = arden.PostAsync("/guild/make", new StringContent("{\"guildname\":\"Highhall\",\"join_type\":0,\"join_accept_level\":" + (level + 1) + "}")).Result.Content.ReadAsStringAsync().Result;
            Assert.Contains("\"ecode\":\"0\"", made);
            try
            {
                Town.Click("VillagePanel", "VillageMenu/GuildBtn");
                Town.Click("Guild/GuildPanel", "Tabs/JoinTab");
                JoinMenuContent row = UIMgr.GetUI("Guild/GuildPanel").GetComponentsInChildren<JoinMenuContent>().First(r => r.GuildNameLbl.text == "Highhall");
                // The row is found by guild name among the JoinMenuContent children. Its request
                // button refuses the click, and join_guild_gsn stays 0.
                Assert.False(UICamera.Click(row.RequestBtn.gameObject));
                Assert.Equal(0u, Immortal<NetData>.instance.userInfo.join_guild_gsn);
                UIMgr.Close("Guild/GuildPanel");
            }
            finally
            {
                // Runs even when an assertion fails, so no later guild test lists this guild.
                arden.PostAsync("/guild/delete", new StringContent("{}")).Wait();
            }
        }
    }
}
