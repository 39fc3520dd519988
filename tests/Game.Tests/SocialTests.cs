/*
 * Drives friends, chat, guild chat, showdowns, missions and the weekly ranking through the town's
 * UI with Town.Click and UICamera, then checks the result both on screen and in the shared NetData
 * instance. Replies arrive over later frames, so each step waits with PlayerLoop.RunUntil before
 * asserting. A second account is played over its own HttpClient or ClientWebSocket to accept,
 * join, chat or climb the ranking. The tests share the "engine" collection, so xUnit runs them one
 * after another. Most of them close their panels and undo guilds or block entries before they end.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Friends, chat, missions and the week's ranking, from the town's screen against the server stand-in.
[Collection("engine")]
public class SocialTests
{
    /// <summary>
    /// UI path of the friend panel, used both to find it with UIMgr.GetUI and to click inside it,
    /// so both uses change together.
    /// </summary>
    const string Friends = "Friend/FriendManagementPanel";

    /// <summary>
    /// Reads Immortal&lt;NetData&gt;.instance on every use, so the tests never hold a copy of the
    /// account data and always see its current state.
    /// </summary>
    static NetData Net { get { return Immortal<NetData>.instance; } }

    // Opens the friend screen on a tab and waits for its reply.
    static FriendManagementPanel OpenFriends(string tabBtn)
    {
        // The village button must open the panel before the tab path inside it can be clicked.
        Town.Click("VillagePanel", "VillageMenu/FriendBtn");
        Town.Click(Friends, tabBtn);
        // Returns the panel right after the clicks; callers that need rows from a reply still wait
        // for them, as with the history tab.
        return UIMgr.GetUI(Friends).GetComponent<FriendManagementPanel>();
    }

    /// <summary>
    /// Walks the grid's children and returns the first row whose nickname label ends with the name,
    /// or null when none does. Tests wait for a non-null result to mean "listed". EndsWith is used
    /// because the label can carry a prefix, such as the rank in "1.Climber" that the ranking test
    /// splits on '.'.
    /// </summary>
    static Transform Cell(FriendManagementPanel panel, string nickname)
    {
        foreach (Transform cell in panel.Grid.transform)
            if (cell.GetComponent<UIFriendManagementListCellController>().NickLbl.text.EndsWith(nickname)) return cell;
        return null;
    }

    /// <summary>
    /// Clicks, fails the test unless done turns true within the limit of 600, then runs 30 more
    /// frames so the UI can finish reacting to the reply before the next step.
    /// </summary>
    static void ClickAndWait(GameObject go, Func<bool> done)
    {
        UICamera.Click(go);
        Assert.True(PlayerLoop.RunUntil(done, 600));
        PlayerLoop.RunFrames(30);
    }

    // The data/account.json account Arden, signed in on its own connection (cookies keep it apart from the game's).
    internal static HttpClient SignInAsArden()
    {
        // A fresh CookieContainer keeps the session cookie from this sign-in inside this client,
        // apart from the game's own connection.
        var arden = new HttpClient(new HttpClientHandler { UseProxy = false, CookieContainer = new CookieContainer() });
        // Relative paths such as /user/login resolve against the same action server the game uses.
        arden.BaseAddress = new Uri(Auth.ActionUrl);
        // Blocks on .Result for the reply body, so the sign-in has finished before the account is
        // used.
        string login = arden.PostAsync("/user/login", new StringContent("{\"platform_id\":\"guest-0001\"}")).Result.Content.ReadAsStringAsync().Result;
        // Checks the raw JSON text, so success is only recognised in exactly this spacing and
        // quoting of the ecode field.
        Assert.Contains("\"ecode\":\"0\"", login);
        return arden;
    }

    [Fact]
    public void AFriendRequestedFromTheTownIsAcceptedByTheOtherAccountAndDeleted()
    {
        Town.Enter();
        // The recommend tab is expected to list Arden, so Cell finds a row with a RequestBtn.
        FriendManagementPanel panel = OpenFriends("RecommendTabBtn");
        Transform arden = Cell(panel, "Arden");
        // The request counts as sent once the friend list holds Arden, and the next line checks
        // that the entry is in the SENT state.
        ClickAndWait(arden.Find("RequestBtn").gameObject, () => Net.friendList.Exists(f => f.nickname == "Arden"));
        Assert.Equal((int)UIFriendManagementListCellController.RELATION_STATE.SENT, Net.friendList.Find(f => f.nickname == "Arden").relation_state);

        // Refused: a second request to someone already asked.
        string ecode = null;
        // Arden's userkey is u1; this second request must be answered with the error code below
        // rather than succeed.
        Singleton<WebSender>.instance.P_FRIEND_REQUEST("u1", (response) => { ecode = (string)response["ecode"]; });
        Assert.True(PlayerLoop.RunUntil(() => ecode != null, 600));
        Assert.Equal("E_20206", ecode);

        using (HttpClient other = SignInAsArden())
        {
            // Arden accepts using the player's userkey, on Arden's own signed-in connection.
            string accept = other.PostAsync("/friend/accept", new StringContent("{\"userkey\":\"" + Net.accountinfo.userkey + "\"}")).Result.Content.ReadAsStringAsync().Result;
            Assert.Contains("\"ecode\":\"0\"", accept);
        }
        // Switching tabs rebuilds the grid, so the row is looked up again instead of reusing the
        // earlier Transform.
        Town.Click(Friends, "ListTabBtn");
        arden = Cell(panel, "Arden");
        // After the accept, the list tab shows the relation label as ALREADY.
        Assert.Equal("ALREADY", arden.GetComponent<UIFriendManagementListCellController>().StateLbl.text);

        // A visit shows the friend's town, and home goes back to the player's own.
        VillagePanel village = UIMgr.GetUI("VillagePanel").GetComponent<VillagePanel>();
        // Visiting counts as done once the village panel swaps its own menu for the friend menu.
        ClickAndWait(arden.Find("VisitBtn").gameObject, () => village.FriendMenu.activeInHierarchy);
        Assert.Equal("Arden", village.NicknameLbl.text);
        Town.Click("VillagePanel", "FriendMenu/HomeBtn");
        Assert.True(village.VillageMenu.activeSelf);
        // After HomeBtn the village menu is back and the nickname label shows the player again.
        Assert.Equal(Net.Nickname, village.NicknameLbl.text);

        // The panel is opened again from the village, because the visit left it.
        panel = OpenFriends("ListTabBtn");
        arden = Cell(panel, "Arden");
        // Deletion is confirmed by the entry leaving the friend list.
        ClickAndWait(arden.Find("DeleteBtn").gameObject, () => !Net.friendList.Exists(f => f.nickname == "Arden"));
        Town.Click(Friends, "CloseBtn");
    }

    [Fact]
    public void AChatLineFromAnotherClientIsShownAndABlockedSendersLinesAreNot()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/ChatBtn");
        ChattingPanel chat = UIMgr.GetUI("Chatting/ChattingPanel").GetComponent<ChattingPanel>();
        // Rows already in the grid are counted first, so the new lines are found at index rows and
        // rows + 1 whatever history was there.
        int rows = chat.ChatGrid.transform.childCount;

        // Host and port come from the account data, so the second client joins the same chat
        // server as the game.
        var info = Net.ChatConnectionInfo;
        using (var other = new ClientWebSocket())
        {
            // Connects without a chatkey, as an anonymous other client.
            other.ConnectAsync(new Uri("ws://" + info.host + ":" + info.port + "/"), CancellationToken.None).Wait();
            // The message is pasted into the JSON unescaped, so it must hold no quote or
            // backslash; type 0 is the line kind shown in the general grid here.
            Action<string> say = (msg) => other.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(
                "{\"type\":0,\"userkey\":\"other\",\"nickname\":\"Other\",\"msg\":\"" + msg + "\",\"LeaderUnitData\":{\"pc_id\":610}}")),
                WebSocketMessageType.Text, true, CancellationToken.None).Wait();

            say("hello");
            // Exactly one new row is expected for one line sent.
            Assert.True(PlayerLoop.RunUntil(() => chat.ChatGrid.transform.childCount == rows + 1, 600));
            ChatContent row = chat.ChatGrid.transform.GetChild(rows).GetComponent<ChatContent>();
            // The sender's nickname is shown in square brackets.
            Assert.Equal("[Other]", row.ChatNickLbl.text);
            Assert.Equal("hello", row.ChatMsgLbl.text);

            // A line that links an item (an enchant's announcement) opens the item's view from its name.
            other.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes("{\"type\":5,\"userkey\":\"other\",\"nickname\":\"Other\",\"itemData\":{\"item_id\":10001,\"star_grade\":5,\"enchant_grade\":3}}")),
                WebSocketMessageType.Text, true, CancellationToken.None).Wait();
            // The type 5 line carries item data instead of a message and adds a second row.
            Assert.True(PlayerLoop.RunUntil(() => chat.ChatGrid.transform.childCount == rows + 2, 600));
            ChatContent itemRow = chat.ChatGrid.transform.GetChild(rows + 1).GetComponent<ChatContent>();
            // For an item line the first label is the sender's name with a possessive.
            Assert.Equal("[Other]'s", itemRow.Msg1Lbl.text);
            UICamera.Click(itemRow.ItemNameLbl.gameObject);
            // A few frames let the click open the forge result panel before it is looked up.
            PlayerLoop.RunFrames(5);
            ForgeResultPanel forge = UIMgr.GetUI("Forge/ForgeResultPanel").GetComponent<ForgeResultPanel>();
            // The name is the enchant grade sent (3) as "+3 " followed by the item's locale title,
            // taken from the tables rather than fixed text.
            Assert.Equal("+3 " + LowDataMgr.GetLocale(LowDataMgr.GetEquipmentData(10001).stringId).title, forge.ItemNameLabel.text);
            forge.Close();

            // The sender's name opens the user's panel; blocking there hides the sender's next lines.
            UICamera.Click(row.ChatNickLbl.gameObject);
            // Lets the user info panel open before its DenyBtn is clicked.
            PlayerLoop.RunFrames(5);
            Town.Click("Chatting/ChattingInfoPanel", "DenyBtn");
            // Blocking puts the sender's userkey on ChatData's static block list.
            Assert.True(ChatData.ChatBlackList.Exists(u => u.userkey == "other"));
            say("again");
            // An absent row cannot be waited for, so a fixed 60 frames pass before the count is
            // checked unchanged.
            PlayerLoop.RunFrames(60);
            Assert.Equal(rows + 2, chat.ChatGrid.transform.childCount);
        }
        // The block list is static, so the entry is removed here or it would hide this sender in
        // later tests.
        ChatData.ChatBlackList.RemoveAll(u => u.userkey == "other");
        // The info panel and then the chat panel are closed, leaving the village as the next test
        // expects.
        UIMgr.GetUI("Chatting/ChattingInfoPanel").GetComponent<UIBasePanel>().Close();
        chat.Close();
        PlayerLoop.RunFrames(5);
    }

    [Fact]
    public void AGuildChatLineReachesTheOtherMemberOnTheGuildTabAndNeedsAGuild()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/ChatBtn");
        ChattingPanel chat = UIMgr.GetUI("Chatting/ChattingPanel").GetComponent<ChattingPanel>();
        // Types into the chat input and presses SendBtn, which sends on whichever tab is active.
        Action<string> send = (msg) => { UICamera.Type(chat.ChatInput.gameObject, msg); Town.Click("Chatting/ChattingPanel", "SendBtn"); };

        // Refused: in no guild, /main hands out no guild chat, and a line on the guild tab is not sent.
        Assert.Null(Net.GuildChatConnectionInfo);
        // With no guild, /main gave no guild chat info, and the guild tab is still selectable.
        Town.Click("Chatting/ChattingPanel", "Tabs/GuildTab");
        // The guild list's length is the baseline; the refused send must leave it unchanged.
        int guildLines = ChatData.ViewGuildChatList.Count;
        send("anyone?");
        Assert.Equal(guildLines, ChatData.ViewGuildChatList.Count);
        chat.Close();

        // The player makes a guild, which connects its guild chat, and Arden (u1) joins it.
        Town.Click("VillagePanel", "VillageMenu/GuildBtn");
        // Typing the name before CreateBtn gives the guild the name later checked in the line
        // Arden receives.
        UICamera.Type(UIMgr.GetUI("Guild/GuildPanel").transform.Find("CreateMenu/GuildName").gameObject, "Chatters");
        Town.Click("Guild/GuildPanel", "CreateMenu/CreateBtn");
        // The created guild's panel opens over the village and is closed so the village buttons
        // work again.
        UIMgr.Close("Guild/MyGuildPanel");
        using (HttpClient arden = SignInAsArden())
        using (var other = new ClientWebSocket())
        {
            // Arden joins with the guild_gsn just created, read from the player's guild data.
            string join = arden.PostAsync("/guild/join", new StringContent("{\"guild_gsn\":" + Net.MyGuildInfoData.guildData.guild_gsn + "}")).Result.Content.ReadAsStringAsync().Result;
            Assert.Contains("\"ecode\":\"0\"", join);
            // IsConnected(true) is awaited before reading the guild chat info the next line uses.
            Assert.True(PlayerLoop.RunUntil(() => Immortal<ChattingWebSocket>.instance.IsConnected(true), 600));

            var info = Net.GuildChatConnectionInfo;
            // chatkey=u1 connects this socket as Arden, a member of the guild.
            other.ConnectAsync(new Uri("ws://" + info.host + ":" + info.port + "/?chatkey=u1"), CancellationToken.None).Wait();
            other.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes("{\"type\":1,\"userkey\":\"u1\",\"nickname\":\"Arden\",\"msg\":\"war at nine\",\"LeaderUnitData\":{\"pc_id\":610}}")),
                WebSocketMessageType.Text, true, CancellationToken.None).Wait();
            // Arden's type 1 line lands in the guild view list, not the general one.
            Assert.True(PlayerLoop.RunUntil(() => ChatData.ViewGuildChatList.Count == guildLines + 1, 600));

            // The guild tab shows the guild's lines only; the player's own line goes to the other member.
            Town.Click("VillagePanel", "VillageMenu/ChatBtn");
            chat = UIMgr.GetUI("Chatting/ChattingPanel").GetComponent<ChattingPanel>();
            Town.Click("Chatting/ChattingPanel", "Tabs/GuildTab");
            // The last grid row on the guild tab is Arden's line.
            ChatContent row = chat.ChatGrid.transform.GetChild(chat.ChatGrid.transform.childCount - 1).GetComponent<ChatContent>();
            Assert.Equal("war at nine", row.ChatMsgLbl.text);
            send("on my way");
            // Index guildLines + 1 holds the player's line, since Arden's line took index
            // guildLines.
            Assert.Equal("on my way", ChatData.ViewGuildChatList[guildLines + 1].msg);
            var buffer = new byte[16384];
            // A single ReceiveAsync reads one frame, so the test relies on the player's line
            // arriving whole within the 16384-byte buffer.
            WebSocketReceiveResult got = other.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).Result;
            string line = Encoding.UTF8.GetString(buffer, 0, got.Count);
            Assert.Contains("on my way", line);
            // It names the sender's guild and carries its PvP deck with its points, for the user's panel.
            Assert.Contains("\"guildName\":\"Chatters\"", line);
            Assert.Contains("\"pvp_point\":", line);
            Town.Click("Chatting/ChattingPanel", "Tabs/NormalTab");
            // The player's guild line must not appear in the general chat list.
            Assert.DoesNotContain(ChatData.ChatList, c => c.msg == "on my way");
            // Arden leaves so the guild keeps no second member.
            arden.PostAsync("/guild/leave", new StringContent("{}")).Wait();
        }
        chat.Close();
        PlayerLoop.RunFrames(5);
    }

    // A guild made in the session has its guild chat at once, before the next sign-in: a camp it wins shows on the guild tab.
    [Fact]
    public void AGuildMadeInTheSessionHasItsGuildChatAndItsWonCampShowsOnTheGuildTab()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/GuildBtn");
        UICamera.Type(UIMgr.GetUI("Guild/GuildPanel").transform.Find("CreateMenu/GuildName").gameObject, "Newcomers");
        Town.Click("Guild/GuildPanel", "CreateMenu/CreateBtn");
        UIMgr.Close("Guild/MyGuildPanel");
        // Creating the guild connects guild chat in the same session, which this wait proves
        // before the war.
        Assert.True(PlayerLoop.RunUntil(() => Immortal<ChattingWebSocket>.instance.IsConnected(true), 600));

        bool won = false;
        // The end request is sent only from inside the start's callback, so the war has begun
        // before it ends; won turns true only when the end replies.
        Singleton<WebSender>.instance.P_GUILD_WAR_START(103, 1, 0, new List<uint>(), (r1) => Singleton<WebSender>.instance.P_GUILD_WAR_END(true, (r2) => won = true));
        Assert.True(PlayerLoop.RunUntil(() => won, 600));
        Town.Click("VillagePanel", "VillageMenu/ChatBtn");
        Town.Click("Chatting/ChattingPanel", "Tabs/GuildTab");
        ChattingPanel chat = UIMgr.GetUI("Chatting/ChattingPanel").GetComponent<ChattingPanel>();
        // The last guild tab row is the announcement of the won camp.
        string line = chat.ChatGrid.transform.GetChild(chat.ChatGrid.transform.childCount - 1).GetComponent<ChatContent>().ChatMsgLbl.text;
        Assert.Contains(Net.Nickname, line);
        // The line names camp 103 by its locale title from the land table.
        Assert.Contains(LowDataMgr.GetLocale(LowDataMgr.GetGuildLandData(103).name).title, line);
        chat.Close();
        // Deletes the guild so later tests start without one.
        Town.DeleteGuild();
    }

    // A guild member's guild (the name its chat lines carry) is known at sign-in, before the guild screen is opened.
    [Fact]
    public void AGuildMembersGuildIsKnownFromSignIn()
    {
        Town.Enter();
        bool made = false;
        // Makes the guild by request directly, without the guild screen.
        Singleton<WebSender>.instance.P_GUILD_MAKE("Signers", 0, 1, string.Empty, string.Empty, (res) => made = true);
        Assert.True(PlayerLoop.RunUntil(() => made, 300));
        // Clearing the in-memory guild data means the name checked later can only come from the
        // next sign-in.
        Net.MyGuildInfoData.guildData = new NetData.GuildData();
        // Returns to the login scene, and the next lines wait for its panel to be shown.
        Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("LoginPanel") != null && UIMgr.GetUI("LoginPanel").activeInHierarchy, 600));
        Town.Click("LoginPanel", "GuestLoginBtn", 1);
        // The limit is larger here because sign-in loads the whole town.
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("VillagePanel") != null, 3000));
        // The guild name is known as soon as the village exists, before the guild screen is
        // opened.
        Assert.Equal("Signers", Net.MyGuildInfoData.guildData.guild_name);
        Town.DeleteGuild();
    }

    [Fact]
    public void AShowdownFromAFriendsTownIsFoughtAndKeptInTheFriendsHistory()
    {
        Town.Enter();
        // Refused: no showdown with an account that is no friend.
        string ecode = null;
        // Asked before the friendship exists, so the reply must carry an error code.
        Singleton<WebSender>.instance.P_FRIEND_PVPINFO("u1", (response) => { ecode = (string)response["ecode"]; });
        Assert.True(PlayerLoop.RunUntil(() => ecode != null, 600));
        Assert.Equal("E_20207", ecode);

        BefriendArden();
        FriendManagementPanel panel = OpenFriends("ListTabBtn");
        // The null-conditional returns null while the village panel is gone, as it is during the
        // battle.
        Func<VillagePanel> village = () => UIMgr.GetUI("VillagePanel")?.GetComponent<VillagePanel>();
        ClickAndWait(Cell(panel, "Arden").Find("VisitBtn").gameObject, () => village().FriendMenu.activeInHierarchy);

        // The showdown is started from the friend's town menu, reached by the visit above.
        Town.Click("VillagePanel", "FriendMenu/ShowdownBtn", 1);
        // Waits until the running game is a PvP game that has gone live.
        Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo is PVPGameInfo && G_GameInfo.GameInfo.GameLive, 600));
        Assert.Equal(ePVPTYPE.FRIEND_PVP, PVPGameInfo.PvpType);
        // The enemy side must have units, taken from the friend's PvP data.
        Assert.NotEmpty(((PVPGameInfo)G_GameInfo.GameInfo).GetEnemyPlayerController().Units);
        // The end is sent and the town comes back (the return to the friend's town waits for the town's buildings,
        // which after a battle don't load here: StructureMgr finds no building marker).
        Assert.True(PlayerLoop.RunUntil(() => TownState.TownActive && village() != null, 20000));
        PlayerLoop.RunFrames(30);

        panel = OpenFriends("HistoryTabBtn");
        // The history tab fills from a reply, so the row is waited for.
        Assert.True(PlayerLoop.RunUntil(() => Cell(panel, "Arden") != null, 600));
        // Either outcome is accepted, since the battle's result is not controlled.
        Assert.Contains(Cell(panel, "Arden").GetComponent<UIFriendManagementListCellController>().StateLbl.text, new[] { "WIN", "LOSE" });
        Town.Click(Friends, "CloseBtn");
    }

    // The player asks Arden (u1) for friendship and Arden accepts.
    static void BefriendArden()
    {
        // Waits only for some reply to the request, whatever its code, and does not check the
        // accept's reply.
        string ecode = null;
        Singleton<WebSender>.instance.P_FRIEND_REQUEST("u1", (response) => { ecode = (string)response["ecode"]; });
        Assert.True(PlayerLoop.RunUntil(() => ecode != null, 600));
        using (HttpClient other = SignInAsArden())
            other.PostAsync("/friend/accept", new StringContent("{\"userkey\":\"" + Net.accountinfo.userkey + "\"}")).Wait();
    }

    [Fact]
    public void AShowdownHistoryRowShowsNoLevelForItHoldsNone()
    {
        Town.Enter();
        BefriendArden();
        string ecode = null;
        // The end is sent from inside the info reply's callback, so the showdown is recorded
        // without a battle.
        Singleton<WebSender>.instance.P_FRIEND_PVPINFO("u1", (info) => Singleton<WebSender>.instance.P_FRIEND_PVPEND(true, (response) => { ecode = (string)response["ecode"]; }));
        // Only a success code ends the wait; an error code leaves it to fail at the limit.
        Assert.True(PlayerLoop.RunUntil(() => ecode == "0", 600));

        FriendManagementPanel panel = OpenFriends("HistoryTabBtn");
        Assert.True(PlayerLoop.RunUntil(() => Cell(panel, "Arden") != null, 600));
        // The history row's level label is empty.
        Assert.Equal("", Cell(panel, "Arden").GetComponent<UIFriendManagementListCellController>().LevelLbl.text);
        Town.Click(Friends, "CloseBtn");
    }

    [Fact]
    public void HeartsToFriendsCompleteTheMissionWhoseRewardIsTakenOnce()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/MissionBtn");
        // Takes the first mission row in the panel, the one this test follows.
        PieceEventContent row = UIMgr.GetUI("Mission/MissionPanel").GetComponentInChildren<PieceEventContent>();
        // Refused: no reward button before the hearts are sent.
        Assert.False(row.GetBtm.activeSelf);
        // The gauge shows progress over target, none done before hearts are sent.
        Assert.Equal("0/1", row.GaugeLbl.text);
        Town.Click("Mission/MissionPanel", "CloseBtn");

        // HeartBtn sits on the friend panel and is clicked through the same path as the tabs.
        OpenFriends("HeartBtn");
        // Quest 1001 must exist and show progress before the mission screen is opened again.
        Assert.True(PlayerLoop.RunUntil(() => Net.QuestDic.ContainsKey(1001) && Net.QuestDic[1001].quest_progress > 0, 600));
        Town.Click(Friends, "CloseBtn");

        // Gold is read before the claim, so the reward is checked as a difference of 500.
        uint gold = Net.userInfo.gold;
        Town.Click("VillagePanel", "VillageMenu/MissionBtn");
        row = UIMgr.GetUI("Mission/MissionPanel").GetComponentInChildren<PieceEventContent>();
        // The claim counts as done once gold has risen by exactly 500.
        ClickAndWait(row.GetBtm, () => Net.userInfo.gold == gold + 500);
        // A claimed mission's row is hidden.
        Assert.False(row.gameObject.activeSelf);

        // Refused: the reward once taken is not given again.
        string ecode = null;
        // A second clear of the same quest must be refused with the error code below.
        Singleton<WebSender>.instance.P_QUEST_CLEAR(1001, (response) => { ecode = (string)response["ecode"]; });
        Assert.True(PlayerLoop.RunUntil(() => ecode != null, 600));
        Assert.Equal("E_20301", ecode);
        // The refused claim leaves gold unchanged.
        Assert.Equal(gold + 500, Net.userInfo.gold);
        Town.Click("Mission/MissionPanel", "CloseBtn");
    }

    // A new account that cleared stage 101 (on its own connection) ranks by that stage's exp above the game's new
    // account, which gained none (though both hold the level's exp a new account starts with).
    [Fact]
    public void TheWeeksRankingListsTheAccountsByTheExpGained()
    {
        Town.Enter();
        // A separate client with its own cookies plays the climbing account, apart from the
        // game's.
        var climber = new HttpClient(new HttpClientHandler { UseProxy = false, CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Auth.ActionUrl) };
        // Each entry is "path body": the path is the text before the first space and the body is
        // everything after it. Join, start of stage 101 and its end must each answer ecode 0, in
        // this order, since each step needs the previous one.
        foreach (string call in new[] { "/user/join {\"platform_id\":\"climber\",\"nickname\":\"Climber\"}", "/stage/start {\"stageid\":101}", "/stage/end {\"clear_rank\":3}" })
            Assert.Contains("\"ecode\":\"0\"", climber.PostAsync(call.Split(' ')[0], new StringContent(call.Substring(call.IndexOf(' ') + 1))).Result.Content.ReadAsStringAsync().Result);
        FriendManagementPanel panel = OpenFriends("RankTabBtn");
        // The ranking tab fills from a reply, so the climber's row is waited for.
        Assert.True(PlayerLoop.RunUntil(() => Cell(panel, "Climber") != null, 600));
        var climbed = Cell(panel, "Climber").GetComponent<UIFriendManagementListCellController>();
        var own = Cell(panel, Town.Nickname).GetComponent<UIFriendManagementListCellController>();
        // The climber's level label holds the stage's account exp formatted with "N0", with group
        // separators from the current culture.
        Assert.Equal(LowDataMgr.GetStage(101).accountExp.ToString("N0"), climbed.LevelLbl.text);
        // The game's own new account gained no exp this week, so its label shows 0.
        Assert.Equal("0", own.LevelLbl.text);
        // The nickname label starts with the rank before the '.'; a smaller number means higher,
        // so the climber must rank above the player.
        Assert.True(int.Parse(climbed.NickLbl.text.Split('.')[0]) < int.Parse(own.NickLbl.text.Split('.')[0]));
        Town.Click(Friends, "CloseBtn");
    }
}
