using UnityEngine;

/// <summary>
/// Infinite tower state, entered by PLAY_INFINITE: loads the floor's scene and map, then creates
/// the tower's game info. Holds the floor chosen before PLAY_INFINITE.
/// </summary>
public class InfiniteGameState : SceneStateBase
{
	public static bool IsMapLoad = false;
	public static InfiniteLowData.DataInfo curStageLowData;

	public override void OnEnter(System.Action callback)
	{
		Immortal<SceneManager>.instance.ShowLoadingTipPanel(true, () => {
			base.OnEnter(callback);

			LoadLevelAsync(curStageLowData.stageName, null);

			GameReadyState.NextAction = _ACTION.PLAY_INFINITE;
		});
	}

	// The game's screens (HUD, result) close when it is left.
	public override void OnExit(System.Action callback)
	{
		UIMgr.ClearAll();
		base.OnExit(callback);
	}

	void OnLevelWasLoaded(int level)
	{
		if (enabled == true && Application.loadedLevelName == curStageLowData.stageName)
		{
			IsMapLoad = false;

			Immortal<InGameMapMgr>.instance.LoadMap(curStageLowData.mapName, 31, string.Empty, obj => {
				IsMapLoad = true;
			}, false);

			// The town's screens close; the game opens its own.
			UIMgr.ClearAll();
			SceneSetting();

			InitGame();

			SoundHelper.PlayBgmSound(curStageLowData.bgm, false, string.Empty, true);
		}
	}

	void InitGame()
	{
		SetupMainCamera(true, GAME_MODE.INFINITE);

		Immortal<NetData>.instance.PlayerSyncData = null;
		Immortal<NetData>.instance.SetSyncData(0, DataManager.GetEquipedUnits());

		ResourceMgr.InstAndGetComponent<GameInfoBase>("GameInfo/InfiniteGameInfo");
	}

	public void SetInfiniteStageNum(uint _stageid)
	{
		curStageLowData = LowDataMgr.GetInfiniteStageData(_stageid);
	}
}
