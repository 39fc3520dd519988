using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stage campaign and the battle engine: a stage started from town is fought by the units' own AI until one
// side falls, the end is sent and the result shown; then the town comes back.
[Collection("engine")]
public class StageTests
{
    static void StartStage(uint stageId)
    {
        Town.Enter();
        DataManager.SetEquipedUnit(GAME_MODE.SINGLE, 0, 1);
        DataManager.LoadEquipedUnit(GAME_MODE.SINGLE);
        FriendTakePanel.StartGame(ReadyPanel.eReadyState.Single, stageId, string.Empty, new List<uint>());
        Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo != null && G_GameInfo.GameInfo.GameLive, 600));
    }

    static void BackToTown()
    {
        Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_NEXT);
        Town.Enter();
    }

    [Fact]
    public void AWonStageIsSentAndItsResultShown()
    {
        StartStage(101);
        SingleGameInfo game = (SingleGameInfo)G_GameInfo.GameInfo;
        Assert.Equal(2, game.characterMgr.AliveList(eTeamType.Team2).Count);

        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("StageStarViewPanel") != null, 6000));
        Assert.True(game.isEnd);
        Assert.Empty(game.characterMgr.AliveList(eTeamType.Team2));
        Assert.Contains(Immortal<NetData>.instance.StageClearList, s => s.stage_id == 101 && s.clear_rank > 0);
        BackToTown();
    }
}
