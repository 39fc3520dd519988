/*
 * Runs a world-boss stage. SetWorldBossStageNum reads the stage id, scene, map and music from
 * LowDataMgr, and OnEnter loads that scene behind the loading panel. OnLevelWasLoaded then loads
 * the map, sets up the camera and sync data, and creates the game info carrying the stage id.
 * Without a prior SetWorldBossStageNum call, the defaults "WorldBoss_001", stage 0 and music 0 are
 * used.
 */
using UnityEngine;

public class WorldBossGameState : SceneStateBase
{
    public static bool IsMapLoad = false;

    private string StageName = "WorldBoss_001";
	private string mapName = "WorldBoss_001";

    private uint bGM;
    uint stageId;

    public override void OnEnter(System.Action callback)
    {
        Immortal<SceneManager>.instance.ShowLoadingTipPanel(true, () => {
            base.OnEnter(callback);

            LoadLevelAsync(StageName, null);

            GameReadyState.NextAction = _ACTION.PLAY_WORLDBOSS;
        }, SceneManager.eLoadingTipType.SECRET_RAID);

        System.GC.Collect();
    }

    public override void OnExit(System.Action callback)
    {
        UIMgr.ClearAll();
        base.OnExit(callback);
    }

    void OnLevelWasLoaded(int level)
    {
        // The enabled check stops a disabled state object from reacting when its stage scene
        // loads.
        if (enabled == true && Application.loadedLevelName == StageName)
        {
            IsMapLoad = false;

            Immortal<InGameMapMgr>.instance.LoadMap(mapName, 31, string.Empty, obj => {
                // IsMapLoad becomes true only once InGameMapMgr reports the map as loaded.
                IsMapLoad = true;
            }, false);
			
			UIMgr.ClearAll();
			SceneSetting();

            InitGame();

            SoundHelper.PlayBgmSound(bGM, false,string.Empty, true);
        }
    }

    void InitGame()
    {
        SetupMainCamera(true, GAME_MODE.SINGLE);

        // Old sync data is cleared before the equipped units are stored through SetSyncData.
        Immortal<NetData>.instance.PlayerSyncData = null;

        Immortal<NetData>.instance.SetSyncData(0, DataManager.GetEquipedUnits());

        GameInfoBase CreateGameInfo = ResourceMgr.InstAndGetComponent<GameInfoBase>("GameInfo/WorldBossGameInfo");
        WorldBossGameInfo CurrentGameInfo = CreateGameInfo as WorldBossGameInfo;

        CurrentGameInfo.StageID = stageId;
    }

     public void SetWorldBossStageNum(uint _stageid)
    {
        var data = LowDataMgr.GetWorldBossData(_stageid);
        stageId = _stageid;
        StageName = data.stageName;
        mapName = data.mapName;
        bGM = data.bGM;
    }
}
