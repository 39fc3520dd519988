using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stage campaign and the battle engine: a stage started from town is fought by the units' own AI until one
// side falls, the end is sent and the result shown; then the town comes back.
[Collection("engine")]
public class StageTests
{
    // The campaign's screens, as the player goes: map, stage list, ready screen (deck), friend pick.
    static void StartStageFromTown(uint stageId)
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/BattleBtn");
        Town.Click("MapSelectPanel", "MainPanel/MapList/Grid/Map1");
        Town.Click("Stage/SelStagePanel", "Grid/Stage" + stageId);
        if (DataManager.LoadEquipedUnit(GAME_MODE.SINGLE)[0] == 0)
            Town.Click("Ready/ReadyPanel", "CharList/UnitList/ScrollView/Grid/UnitkeepInvenContent0");
        Town.Click("Ready/ReadyPanel", "SingleStartBtn");
        Town.Click("Friend/FriendTakePanel", "NoFriendBtn", 1);
        Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo != null && G_GameInfo.GameInfo.GameLive, 600));
    }

    [Fact]
    public void AStageChosenInTownIsWonSentShownAndLeftForTown()
    {
        double energy = Immortal<NetData>.instance.Energy;
        long exp = Immortal<NetData>.instance.GetUnitData(1).pc_exp;
        StartStageFromTown(101);
        SingleGameInfo game = (SingleGameInfo)G_GameInfo.GameInfo;
        Assert.Equal(energy - LowDataMgr.GetStage(101).useValue, Immortal<NetData>.instance.Energy);
        Assert.Equal(2, game.characterMgr.AliveList(eTeamType.Team2).Count);
        Assert.Null(UIMgr.GetUI("Ready/ReadyPanel"));
        PlayerLoop.RunFrames(2);
        Assert.EndsWith("/" + game.FindOwnerPlayerController().Leader.CharInfo.MaxHp, UIMgr.GetUI("InGame/InGameHUDPanel").transform.Find("PartyInfo/Leader/HpSlider/hpValue").GetComponent<UILabel>().text);

        Assert.True(PlayerLoop.RunUntil(Town.ResultShown, 6000));
        Assert.Empty(game.characterMgr.AliveList(eTeamType.Team2));
        Assert.Contains(Immortal<NetData>.instance.StageClearList, s => s.stage_id == 101 && s.clear_rank > 0);
        Assert.Equal(exp + LowDataMgr.GetStage(101).clearRewardExp, Immortal<NetData>.instance.GetUnitData(1).pc_exp);
        // The stage's quest moves.
        Assert.True(PlayerLoop.RunUntil(() => Immortal<NetData>.instance.QuestDic.ContainsKey(1101) && Immortal<NetData>.instance.QuestDic[1101].quest_progress == 1, 600));

        Town.Click("StageStarViewPanel", "TownBtn", 1);
        Town.Enter();
        Assert.Null(UIMgr.GetUI("StageStarViewPanel"));
    }

    // The ready screen's clear mission: a stage cleared three cycles of stars over offers its gold reward, by the gold icon.
    [Fact]
    public void TheReadyScreensMissionShowsTheGoldRewardOnceThreeCyclesAreCleared()
    {
        Town.Enter();
        StageLowData.DataInfo stage = LowDataMgr.GetStage(101);
        Immortal<NetData>.instance.StageClearList.Add(new NetData.StageData { stage_id = 101, clear_rank = 3, total_star_cnt = (int)stage.clearCount * 3 });
        Town.Click("VillagePanel", "VillageMenu/BattleBtn");
        Town.Click("MapSelectPanel", "MainPanel/MapList/Grid/Map1");
        Town.Click("Stage/SelStagePanel", "Grid/Stage101");
        StageMissionContent mission = UIMgr.GetUI("Ready/ReadyPanel").GetComponent<ReadyPanel>().stageMissionContetn;
        Assert.Equal(string.Format(LowDataMgr.GetLocale(3014).title, LowDataMgr.GetMailData((ushort)stage.rewardGold).value.ToString("N0")), mission.RewardCountLbl.text);
        Assert.Equal("n_icon_gold", mission.Icon.spriteName);
    }

    // The ready screen's start with the deck set, past the stage list's lock, with the friend of the user key (none: "").
    static SingleGameInfo StartStage(uint stageId, string friend = "")
    {
        Town.Enter();
        if (DataManager.LoadEquipedUnit(GAME_MODE.SINGLE)[0] == 0)
            DataManager.SetEquipedUnit(GAME_MODE.SINGLE, 0, 1);
        DataManager.LoadEquipedUnit(GAME_MODE.SINGLE);
        FriendTakePanel.StartGame(ReadyPanel.eReadyState.Single, stageId, friend, new List<uint>());
        Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo != null && G_GameInfo.GameInfo.GameLive, 600));
        return (SingleGameInfo)G_GameInfo.GameInfo;
    }

    static bool ReviveOffered()
    {
        GameObject panel = UIMgr.GetUI("InGame/InGameRevivePanel");
        return panel != null && panel.GetComponent<InGameRevivePanel>().Center.activeSelf;
    }

    [Fact]
    public void FallenUnitsAreRevivedOnceAndGivingUpSendsADefeat()
    {
        SingleGameInfo game = StartStage(102);
        Pc pc = game.FindOwnerPlayerController().Units[0];

        Assert.True(PlayerLoop.RunUntil(ReviveOffered, 6000));
        Assert.True(pc.IsDie);
        Assert.False(game.isEnd);
        Town.Click("InGame/InGameRevivePanel", "Center/ReviveBtn", 5);
        Town.Click("Popup/PopupBase", "OkBtn", 5);
        Assert.False(pc.IsDie);
        Assert.True(pc.hp > pc.CharInfo.MaxHp / 2);
        Assert.Null(UIMgr.GetUI("InGame/InGameRevivePanel"));
        Assert.NotNull(UIMgr.GetUI("InGame/InGameHUDPanel"));

        Assert.True(PlayerLoop.RunUntil(ReviveOffered, 6000));
        Town.Click("InGame/InGameRevivePanel", "Center/GiveupBtn", 1);
        Assert.True(PlayerLoop.RunUntil(Town.ResultShown, 600));
        Assert.Equal("Failed", UIMgr.GetUI("StageStarViewPanel").GetComponent<StageStarViewPanel>().ResultLbl.text);
        Assert.DoesNotContain(Immortal<NetData>.instance.StageClearList, s => s.stage_id == 102 && s.clear_rank > 0);
        Town.Click("StageStarViewPanel", "TownBtn", 1);
        Town.Enter();
    }

    // A friend's unit (Arden's first) waits in the HUD's friend slot; when the leader falls the next unit leads,
    // and the HUD's leader slot shows it.
    [Fact]
    public void TheFriendsUnitWaitsInTheHudAndTheLeaderSlotFollowsTheNextLeader()
    {
        Town.Enter();
        DataManager.SetEquipedUnit(GAME_MODE.SINGLE, 1, 2);
        SingleGameInfo game = StartStage(102, "u1");
        DataManager.SetEquipedUnit(GAME_MODE.SINGLE, 1, 0);
        PlayerController owner = game.FindOwnerPlayerController();
        PCInfoComponent hud = UIMgr.GetUI("InGame/InGameHUDPanel").GetComponent<InGameHUDPanel>().PartyInfo;
        Assert.Single(owner.FriendUnits);
        Assert.Same(owner.FriendUnits[0], hud.friendUIList[0].Unit);

        Assert.True(PlayerLoop.RunUntil(() => owner.Units[0].IsDie, 6000));
        Assert.Same(owner.Units[1], owner.Leader);
        Assert.Same(owner.Units[1], hud.allUnitUIList[0].Unit);
        Assert.True(PlayerLoop.RunUntil(ReviveOffered, 6000));
        Town.Click("InGame/InGameRevivePanel", "Center/GiveupBtn", 1);
        Assert.True(PlayerLoop.RunUntil(Town.ResultShown, 600));
        Town.Click("StageStarViewPanel", "TownBtn", 1);
        Town.Enter();
    }

    // Retry leaves the stage for town (its ready screen follows once the town's buildings have loaded, which
    // needs the Town scene: README).
    [Fact]
    public void RetryLeavesTheStageForTown()
    {
        StartStage(102);
        Assert.True(PlayerLoop.RunUntil(ReviveOffered, 6000));
        Town.Click("InGame/InGameRevivePanel", "Center/RetryBtn", 1);
        Town.Enter();
        Assert.Null(G_GameInfo.GameInfo);
        Assert.Null(UIMgr.GetUI("InGame/InGameRevivePanel"));
    }

    // Units of the enemy table standing in a running stage, for the rules below.
    static Npc Enemy(SingleGameInfo game, uint id, Vector3 pos)
    {
        return game.SpawnNpc(id, eTeamType.Team2, 0, pos).GetComponent<Npc>();
    }

    [Fact]
    public void DamageStatsAIChoiceAndStateRules()
    {
        SingleGameInfo game = StartStage(101);
        Pc pc = game.FindOwnerPlayerController().Units[0];
        Npc weak = Enemy(game, 9001, new Vector3(50f, 0f, 50f));
        Npc strong = Enemy(game, 9002, new Vector3(-50f, 0f, 50f));

        // Stats: the enemy row's attack, defence and HP; the unit ability row's range and speeds.
        Assert.Equal(40f, weak.CharInfo.Atk);
        Assert.Equal(10f, weak.CharInfo.Def);
        Assert.Equal(300, weak.CharInfo.MaxHp);
        Assert.Equal(2f, weak.CharInfo.AtkRange);
        Assert.Equal(4f, weak.CharInfo.AtkRecognition);

        // Damage: defence takes def / (def + Defense_DefendVariable 100 + (level - 1) * 10) off;
        // a critical multiplies by 1 + the critical damage rate; never below 1.
        Assert.Equal(90, GK_DamageCalculator.CalcDamage(pc, weak, 100f, false, eAttackType.Range));
        Assert.Equal((int)(100f * (1f + pc.CharInfo.CriticalDmgRate) * (1f - 10f / 110f)), GK_DamageCalculator.CalcDamage(pc, weak, 100f, true, eAttackType.Range));
        Assert.Equal(1, GK_DamageCalculator.CalcDamage(weak, strong, 0.5f, false, eAttackType.Range));
        // The element wheel: fire beats nature, nature does not beat fire.
        Assert.True(GK_DamageCalculator.GetWinAttriBute(eUnitProperty.Nature, eUnitProperty.Fire));
        Assert.False(GK_DamageCalculator.GetWinAttriBute(eUnitProperty.Fire, eUnitProperty.Nature));

        // AI choice: a boss never dodges; a player's unit dodges only in auto mode.
        Npc boss = game.SpawnNpc(9001, eTeamType.Team2, 0, new Vector3(0f, 0f, 60f), default(Quaternion), true).GetComponent<Npc>();
        Assert.False(game.unitAI.SetEvasion(boss, pc));
        game.AutoMode = false;
        Assert.False(game.unitAI.SetEvasion(pc, weak));
        game.AutoMode = true;
        // A unit takes the nearest living foe and, with auto on and its skill cooling down, goes from idle to the attack.
        pc.SkillCtlr.StartCoolTime(0);
        PlayerLoop.RunFrames(2);
        Assert.Equal(UnitState.Attack, pc.CurrentState);
        Assert.NotSame(strong, pc.GetTarget());

        // States: a hit that empties HP makes the unit dying, then dead and off the field; a dead unit
        // changes state only when forced.
        weak.TakeDamage(pc, 1f, 1000f, eAttackType.Range);
        Assert.Equal(UnitState.Dying, weak.CurrentState);
        Assert.True(PlayerLoop.RunUntil(() => weak.CurrentState == UnitState.Dead, 100));
        Assert.False(weak.gameObject.activeSelf);
        weak.ChangeState(UnitState.Idle);
        Assert.Equal(UnitState.Dead, weak.CurrentState);
        weak.ChangeState(UnitState.Idle, true);
        Assert.Equal(UnitState.Idle, weak.CurrentState);

        game.ForcedGameEnd();
        Assert.True(PlayerLoop.RunUntil(Town.ResultShown, 600));
        Town.Click("StageStarViewPanel", "TownBtn", 1);
        Town.Enter();
    }

    [Fact]
    public void PauseStopsTheClockAndRepeatModeStartsTheStageAgain()
    {
        SingleGameInfo game = StartStage(101);
        Town.Click("InGame/InGameHUDPanel", "PauseBtn", 5);
        float paused = game.playingTime;
        PlayerLoop.RunFrames(30);
        Assert.Equal(paused, game.playingTime);
        Town.Click("InGame/InGamePausePanel", "Btn/ContinueBtn", 30);
        Assert.True(game.playingTime > paused);

        SingleGameInfo.AutoStartActive = true;
        Assert.True(PlayerLoop.RunUntil(Town.ResultShown, 6000));
        double energy = Immortal<NetData>.instance.Energy;
        Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo != null && G_GameInfo.GameInfo != game && G_GameInfo.GameInfo.GameLive, 1000));
        Assert.Equal(energy - LowDataMgr.GetStage(101).useValue, Immortal<NetData>.instance.Energy);

        SingleGameInfo.AutoStartActive = false;
        G_GameInfo.GameInfo.ForcedGameEnd();
        Assert.True(PlayerLoop.RunUntil(Town.ResultShown, 600));
        Town.Click("StageStarViewPanel", "TownBtn", 1);
        Town.Enter();
    }
}
