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
        StartStageFromTown(101);
        SingleGameInfo game = (SingleGameInfo)G_GameInfo.GameInfo;
        Assert.Equal(energy - 5, Immortal<NetData>.instance.Energy);
        Assert.Equal(2, game.characterMgr.AliveList(eTeamType.Team2).Count);
        Assert.Null(UIMgr.GetUI("Ready/ReadyPanel"));

        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("StageStarViewPanel") != null, 6000));
        Assert.Empty(game.characterMgr.AliveList(eTeamType.Team2));
        Assert.Contains(Immortal<NetData>.instance.StageClearList, s => s.stage_id == 101 && s.clear_rank > 0);

        Town.Click("StageStarViewPanel", "TownBtn", 1);
        Town.Enter();
        Assert.Null(UIMgr.GetUI("StageStarViewPanel"));
    }
}
