/*
 * Drives the game's boss modes through the town UI (the raid, the world boss and the infinite
 * tower) and checks the account data each run changes. It then tests the boss AIs and the tower's
 * wave rule on bare game objects built without a map. Every test shares static engine state: the
 * NetData singleton, open UI panels and the player loop. The xUnit "engine" collection therefore
 * keeps these tests from running in parallel. Each test leaves by going back to town, or by
 * closing and destroying what it opened and running a few frames, so the next one starts clean.
 * Flow tests click with Town.Click and wait with PlayerLoop.RunUntil, asserting that the bounded
 * wait succeeded before reading any result.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The raid, the world boss and the infinite tower, each from the town's button to its result and back, and the
// boss AI and wave rules they rest on.
[Collection("engine")]
public class BossModeTests
{
    // The ready screen's start, with the mode's deck set when it is empty.
    static void StartFromReady(GAME_MODE mode)
    {
        // Index 0 is the deck's first slot, and 0 there means no hero. In that case the list's
        // first hero is clicked in before the start; a deck that an earlier test already set is
        // left as it is.
        if (DataManager.LoadEquipedUnit(mode)[0] == 0)
            Town.Click("Ready/ReadyPanel", "CharList/UnitList/ScrollView/Grid/UnitkeepInvenContent0");
        Town.Click("Ready/ReadyPanel", "StartBtn", 1);
    }

    [Fact]
    public void ARaidIsWonFromTheTownsRaidMenuAndItsResultLeadsBackToTown()
    {
        NetData netData = Immortal<NetData>.instance;
        // Read before the run so the count afterwards can be checked as exactly one ticket spent.
        int tickets = netData.RaidTicket;
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/RaidBtn");
        Town.Click("Raid/RaidPanel", "DiffList/Grid/Diff1");
        StartFromReady(GAME_MODE.RAID);

        // RunUntil's result is asserted, so a run that never reaches the star view within the
        // limit fails here rather than at the reads below.
        Assert.True(PlayerLoop.RunUntil(() => Town.Shown("StageStarViewPanel"), 6000));
        Assert.Equal("Water Boss Lv.1", UIMgr.GetUI("StageStarViewPanel").GetComponent<StageStarViewPanel>().TitleLbl.text);
        Assert.Equal(tickets - 1, netData.RaidTicket);
        // The clear is recorded under stage 3101, the same raid row the result slot is checked
        // against below.
        Assert.Contains(netData.RaidClearList, s => s.stage_id == 3101);

        Town.Click("StageStarViewPanel", "NextBtn");
        Assert.True(Town.Shown("RaidResultPanel"));
        Assert.True(UIMgr.GetUI("RaidResultPanel").transform.Find("successLbl").gameObject.activeSelf);
        // The clear item's slot, the grid's first, shows the raid row's clear item and count.
        RaidLowData.DataInfo raid = LowDataMgr.GetRaidData(3101);
        // The result's ListGrid is read by child index, so the clear item must stay the grid's
        // first child.
        Transform slot = UIMgr.GetUI("RaidResultPanel").transform.Find("ListGrid").GetChild(0);
        Assert.Equal(LowDataMgr.GetItemLowdata(raid.clearItem).icon, slot.Find("ItemSprite").GetComponent<UISprite>().spriteName);
        Assert.Equal(UnitSummonPanel.SetValueComma(raid.clearItemValue), slot.Find("ItemCountLabel").GetComponent<UILabel>().text);
        Town.Click("RaidResultPanel", "TownButton", 1);
        Town.Enter();
    }

    [Fact]
    public void ARaidStartWithAnEmptyDeckOpensANoticeWhoseOkIsTakenAndTheReadyScreenWorksOn()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/RaidBtn");
        Town.Click("Raid/RaidPanel", "DiffList/Grid/Diff1");
        // A deck slot's click takes its hero out; one put in from the list is taken out again.
        for (int i = 1; i <= 4; ++i)
            UICamera.Click(UIMgr.GetUI("Ready/ReadyPanel").transform.Find("CharList/UnitList/MyTeam/Slot" + i).gameObject);
        Assert.All(DataManager.LoadEquipedUnit(GAME_MODE.RAID), gsn => Assert.Equal(0u, gsn));
        // Adding a hero and then removing it proves that slot clicks work both ways before the
        // start is tried with an empty deck.
        Town.Click("Ready/ReadyPanel", "CharList/UnitList/ScrollView/Grid/UnitkeepInvenContent0");
        Assert.NotEqual(0u, DataManager.LoadEquipedUnit(GAME_MODE.RAID)[0]);
        Town.Click("Ready/ReadyPanel", "CharList/UnitList/MyTeam/Slot1");
        Assert.Equal(0u, DataManager.LoadEquipedUnit(GAME_MODE.RAID)[0]);
        Town.Click("Ready/ReadyPanel", "StartBtn");
        // An empty deck stops the start and opens the notice whose text is locale row 1517's desc.
        Assert.Equal(LowDataMgr.GetLocale(1517).desc, UIMgr.GetUI("Popup/PopupBase").GetComponent<Popupbase>().MsgLbl.text);
        Town.Click("Popup/PopupBase", "OkBtn");
        Assert.False(Town.Shown("Popup/PopupBase"));
        // After the notice closes, the ready screen must still take clicks: a hero can be put in
        // again.
        Town.Click("Ready/ReadyPanel", "CharList/UnitList/ScrollView/Grid/UnitkeepInvenContent0");
        Assert.NotEqual(0u, DataManager.LoadEquipedUnit(GAME_MODE.RAID)[0]);
        // Closed directly and then given frames, so the panel is gone before the next test opens
        // anything.
        UIMgr.GetUI("Ready/ReadyPanel").GetComponent<UIBasePanel>().Close();
        PlayerLoop.RunFrames(5);
    }

    [Fact]
    public void TheRaidMenusSecretTabIsRefusedUntilAStageClearHasOpenedTheSecretDungeon()
    {
        NetData netData = Immortal<NetData>.instance;
        // Saved so the account's real open time can be put back at the end, since the test forces
        // the field both ways.
        double open = netData.userInfo.last_ancient_open_dt;
        Town.Enter();
        // With 0 the secret dungeon counts as never opened, so the tab click below must leave the
        // raid type at Main.
        netData.userInfo.last_ancient_open_dt = 0;
        Town.Click("VillagePanel", "VillageMenu/RaidBtn");
        Town.Click("Raid/RaidPanel", "SecretTabBtn");
        Assert.Equal(eRaidType.Main, netData.curRaidType);
        // Diff3 still present shows that the main difficulty list stayed in place.
        Assert.NotNull(UIMgr.GetUI("Raid/RaidPanel").transform.Find("DiffList/Grid/Diff3"));

        // Opened by a stage clear (or kept by the account, as /main sends it) within its time.
        netData.userInfo.last_ancient_open_dt = NetData.GameTimeSec * 1000d;
        // The open time set just above is GameTimeSec times 1000, which is now in milliseconds, so
        // this time the tab opens.
        Town.Click("Raid/RaidPanel", "SecretTabBtn");
        Assert.Equal(eRaidType.Secret, netData.curRaidType);
        Transform diffs = UIMgr.GetUI("Raid/RaidPanel").transform.Find("DiffList/Grid");
        // The secret list replaces the main one and holds a single difficulty.
        Assert.Equal(1, diffs.childCount);
        Assert.Equal("Water Secret Dungeon", diffs.Find("Diff1/NameLbl").GetComponent<UILabel>().text);

        // Both fields are restored because later tests read the same NetData instance.
        netData.userInfo.last_ancient_open_dt = open;
        netData.curRaidType = eRaidType.Main;
        UIMgr.GetUI("Raid/RaidPanel").GetComponent<UIBasePanel>().Close();
        PlayerLoop.RunFrames(5);
    }

    [Fact]
    public void TheWorldBossIsScoredByItsDamageAndASecondEntryTheSameDayAsksForRuby()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/WorldBossBtn");
        Town.Click("WorldBoss/WorldBossSelectPanel", "SelectList/ScrollView/Grid/ListInPref(Clone)");
        StartFromReady(GAME_MODE.WORLDBOSS);
        // The running game is the static G_GameInfo.GameInfo. Waiting for GameLive makes sure the
        // fight has begun before its damage is read.
        Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo is WorldBossGameInfo && G_GameInfo.GameInfo.GameLive, 600));
        WorldBossGameInfo game = (WorldBossGameInfo)G_GameInfo.GameInfo;

        // The boss takes no damage for the whole fight; the time limit ends it.
        Assert.True(PlayerLoop.RunUntil(() => Town.Shown("WorldBoss/WorldBossResultPanel"), 3000));
        Assert.True(game.TotalDamage() > 0);
        // The label must show the total formatted with N0: the current culture's group separators
        // and no decimals.
        Assert.Equal(game.TotalDamage().ToString("N0"), UIMgr.GetUI("WorldBoss/WorldBossResultPanel").GetComponent<WorldBossResultPanel>().DamageLbl.text);
        Town.Click("WorldBoss/WorldBossResultPanel", "TownBtn", 1);
        Town.Back();

        // The day's free entry is used: the start asks to pay, and no game starts unless the player pays.
        Town.Click("VillagePanel", "VillageMenu/WorldBossBtn");
        Town.Click("WorldBoss/WorldBossSelectPanel", "SelectList/ScrollView/Grid/ListInPref(Clone)");
        Town.Click("Ready/ReadyPanel", "StartBtn");
        // After the free run, the ticket state for argument 1 reports PAID, so the start opens a
        // pay popup instead of a game.
        Assert.Equal(NetData.WorldBossPaidType.PAID, Immortal<NetData>.instance.getWorldBossTicketState(1));
        Assert.NotNull(UIMgr.GetUI("Popup/PopupBase"));
        // No game exists while the popup waits, and cancelling must keep it that way.
        Assert.Null(G_GameInfo.GameInfo);
        Town.Click("Popup/PopupBase", "CancelBtn");
        Assert.Null(G_GameInfo.GameInfo);
        UIMgr.GetUI("Ready/ReadyPanel").GetComponent<UIBasePanel>().Close();
        PlayerLoop.RunFrames(5);
    }

    [Fact]
    public void AFloorOfTheInfiniteTowerIsClearedWaveByWaveAndTheNextFloorOpens()
    {
        NetData netData = Immortal<NetData>.instance;
        // The account's last floor before the run; the clear must raise it by exactly one.
        int lastFloor = netData.LastFloor(1);
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/InfiniteBtn");
        Town.Click("InfiniteTop/InfiniteTopPanel", "Right/StartBtn");
        StartFromReady(GAME_MODE.INFINITE);
        Assert.True(PlayerLoop.RunUntil(() => Town.Shown("InfiniteTop/InfiniteRankingPanel"), 6000));
        PlayerLoop.RunFrames(10);
        Assert.Equal(lastFloor + 1, netData.LastFloor(1));
        // The floor after the cleared one must count as open. For example, with lastFloor 4, floor
        // 5 is cleared, LastFloor gives 5 and stage 6 is checked.
        Assert.True(netData.CheckInfiniteClearStage((ushort)(lastFloor + 2), 1));
        // The first clear's reward comes as the floor's first reward mail, and the ranking lists the accounts by floor.
        Singleton<WebSender>.instance.P_MAIL_LIST();
        // curStageLowData is static and still holds the floor just cleared; its firstRewardMailIdx
        // names the mail row to wait for.
        MailLowData.DataInfo reward = LowDataMgr.GetMailData(InfiniteGameState.curStageLowData.firstRewardMailIdx);
        Assert.True(PlayerLoop.RunUntil(() => netData.mails.Exists(m => m.mail_id == reward.index), 600));
        // An item not held yet gives null, counted as 0, so the expected count after taking the
        // mail is held + reward.value, e.g. 0 + 10 = 10.
        int held = netData.GetMaterialItemData((int)reward.itemLink)?.cnt ?? 0;
        Singleton<WebSender>.instance.P_GET_MAIL(new int[] { (int)netData.mails.Find(m => m.mail_id == reward.index).mail_gsn });
        Assert.True(PlayerLoop.RunUntil(() => netData.GetMaterialItemData((int)reward.itemLink)?.cnt == held + reward.value, 600));
        Transform ranks = UIMgr.GetUI("InfiniteTop/InfiniteRankingPanel").transform.Find("RankList/Grid");
        // Cell0 must be this account, ranked 1, with locale 3315's title filled in with the new
        // floor.
        Assert.Equal(string.Format("1. {0} ", netData.Nickname) + string.Format(LowDataMgr.GetLocale(3315).title, lastFloor + 1), ranks.Find("Cell0/InfoLbl").GetComponent<UILabel>().text);
        Town.Click("InfiniteTop/InfiniteRankingPanel", "TownBtn", 1);
        Town.Enter();
    }

    // A bare game of the given mode (no map, no start sequence) with the account's first unit on the field.
    static T BareGame<T>() where T : GameInfoBase
    {
        Town.Enter();
        // T is added as a component to a fresh GameObject, so a game exists without a scene load.
        // NotInGame is set before any frame runs.
        T game = new GameObject("TestGame").AddComponent<T>();
        game.NotInGame = true;
        // The sync data must be set before CreatePlayerController, which is handed PlayerSyncData.
        Immortal<NetData>.instance.SetSyncData(0, new uint[] { 1 });
        game.CreatePlayerController(Immortal<NetData>.instance.PlayerSyncData);
        return game;
    }

    static void EndBareGame(GameInfoBase game)
    {
        // The values are copied into a list first, so the loop does not enumerate the dictionary
        // itself while units are destroyed.
        foreach (Unit unit in new List<Unit>(game.characterMgr.allUnitDic.Values))
            Object.Destroy(unit.gameObject);
        Object.Destroy(game.gameObject);
        // Two frames let the destroys take effect before the next test.
        PlayerLoop.RunFrames(2);
    }

    [Fact]
    public void TheRaidBossCallsItsHelperAtTheSpawnerTheActionNamesOnceItsHpFallsToTheTrigger()
    {
        GameInfoBase game = BareGame<GameInfoBase>();
        SpawnGroup group = new GameObject("Group").AddComponent<SpawnGroup>();
        NPCSpawner spawner = new GameObject("Spawner1").AddComponent<NPCSpawner>();
        spawner.UnitNum = 1;
        spawner.transform.parent = group.transform;
        spawner.transform.position = new Vector3(5f, 0f, 3f);
        // The group is readied and then listed in the game, so the boss's spawn action has spawner
        // 1 available.
        group.Ready(null);
        game.spawnGroup.Add(group);

        // The boss goes on Team2 at the origin, and SetAI is given the same id.
        Unit boss = game.SpawnNpc(9010101, eTeamType.Team2, -1, Vector3.zero, Quaternion.identity, true).GetComponent<Unit>();
        BossAI.SetAI(boss, 9010101);
        // At full HP no helper may appear within these 30 frames.
        PlayerLoop.RunFrames(30);
        Assert.DoesNotContain(game.characterMgr.AliveList(eTeamType.Team2), u => u is Npc && ((Npc)u).NpcLowID == 7010101);

        // Behavior 101 fires at hp ratio 0.5 or less and spawns (1002) one 7010101 at spawner 1.
        boss.CharInfo.Hp = boss.CharInfo.MaxHp / 2;
        // Thirty frames after the HP drop, exactly one helper must be alive.
        PlayerLoop.RunFrames(30);
        List<Unit> helpers = game.characterMgr.AliveList(eTeamType.Team2).FindAll(u => u is Npc && ((Npc)u).NpcLowID == 7010101);
        Assert.Single(helpers);
        // The helper's spawnner must be the spawner set up above, not just any spawn point.
        Assert.Same(spawner, ((Npc)helpers[0]).spawnner);

        // Its count (value02 1) is used up: it does not fire again.
        PlayerLoop.RunFrames(90);
        // Ninety more frames still show a single helper.
        Assert.Single(game.characterMgr.AliveList(eTeamType.Team2).FindAll(u => u is Npc && ((Npc)u).NpcLowID == 7010101));
        Object.Destroy(group.gameObject);
        EndBareGame(game);
    }

    [Fact]
    public void TheWorldBossAiKeepsFiveHelpersHiddenAndSummonsOneOnItsFiftySecondPattern()
    {
        GameInfoBase game = BareGame<GameInfoBase>();
        Unit boss = game.SpawnNpc(8010101, eTeamType.Team2, -1, Vector3.zero, Quaternion.identity, true).GetComponent<Unit>();
        RaidBossAIBase.SetRaidBossAI(10, boss);
        PlayerLoop.RunFrames(2);
        Assert.NotNull(boss.GetComponent<WorldBossAI_1>());
        // All five helpers exist from the start in allTypeDic, each inactive.
        List<Unit> helpers = game.characterMgr.allTypeDic[UnitType.Npc].FindAll(u => ((Npc)u).NpcLowID == 8010102);
        Assert.Equal(5, helpers.Count);
        Assert.All(helpers, h => Assert.False(h.gameObject.activeSelf));

        // Pattern 2 (every 50 s of timer, which stops while a pattern plays) brings one helper out.
        PlayerLoop.RunFrames(30 * 45);
        // None is out before the first pattern fires. The next wait passes that point, and exactly
        // one helper must have come out.
        Assert.Empty(helpers.FindAll(h => h.gameObject.activeSelf));
        PlayerLoop.RunFrames(30 * 30);
        Assert.Single(helpers.FindAll(h => h.gameObject.activeSelf));
        foreach (Unit helper in helpers)
            Object.Destroy(helper.gameObject);
        EndBareGame(game);
    }

    [Fact]
    public void ATowerWaveCallsTheNextOnlyWhenAllItsUnitsHaveFallen()
    {
        InfiniteGameInfo game = BareGame<InfiniteGameInfo>();
        // The stage row is static and must be set before the groups are built and spawned.
        InfiniteGameState.curStageLowData = LowDataMgr.GetInfiniteStageData(1001);
        for (int g = 1; g <= 2; g++)
        {
            InfiniteSpawnGroup group = new GameObject("Group" + g).AddComponent<InfiniteSpawnGroup>();
            // groupNo is the key unitGroupDic uses, so group 1's units land under key 1 and group
            // 2's under key 2.
            group.groupNo = g;
            NPCSpawner spawner = new GameObject("Spawner1").AddComponent<NPCSpawner>();
            spawner.UnitNum = 1;
            spawner.transform.parent = group.transform;
            group.Init(null);
            game.spawnGroup.Add(group);
        }

        ((InfiniteSpawnGroup)game.spawnGroup[0]).SpawnNpcs();
        // Only the first wave was spawned by hand. After two frames, key 1 holds its single unit
        // and key 2 is absent, so the second wave must be started by the game.
        PlayerLoop.RunFrames(2);
        Assert.Single(game.characterMgr.unitGroupDic[1]);
        Assert.False(game.characterMgr.unitGroupDic.ContainsKey(2));

        Unit first = game.characterMgr.unitGroupDic[1][0];
        // A hit of MaxHp kills the wave's only unit, and within two frames that must bring group
        // 2's unit in.
        first.TakeDamage(null, 1f, first.CharInfo.MaxHp, eAttackType.Range);
        PlayerLoop.RunFrames(2);
        Assert.Single(game.characterMgr.unitGroupDic[2]);
        Assert.Equal(7010101u, ((Npc)game.characterMgr.unitGroupDic[2][0]).NpcLowID);
        // The groups are destroyed here, and EndBareGame then removes the units and the game.
        foreach (SpawnGroup group in game.spawnGroup)
            Object.Destroy(group.gameObject);
        EndBareGame(game);
    }
}
