using UnityEngine;

/// <summary>
/// Single stage state, entered from town once the stage has started on the server. It loads the
/// stage's scene and map, builds the player's deck from the equipped units and creates the
/// SingleGameInfo that plays lastSelectStageId, the stage last entered.
/// </summary>
public class SingleGameState : SceneStateBase
{
	public static uint lastSelectStageId;
	public static bool IsMapLoad = false;

	public override void OnEnter(System.Action callback)
	{
		Immortal<SceneManager>.instance.ShowLoadingTipPanel(true, () =>
		{
			base.OnEnter(callback);

			LoadLevelAsync(LowDataMgr.GetStage(lastSelectStageId).stageName, null);
		});
	}

	// The stage's screens (HUD, result) close when it is left.
	public override void OnExit(System.Action callback)
	{
		UIMgr.ClearAll();
		base.OnExit(callback);
	}

	void OnLevelWasLoaded(int level)
	{
		StageLowData.DataInfo stage = LowDataMgr.GetStage(lastSelectStageId);
		if (!enabled || Application.loadedLevelName != stage.stageName)
			return;

		IsMapLoad = false;
		Immortal<InGameMapMgr>.instance.LoadMap(stage.mapName, 31, string.Empty, obj =>
		{
			IsMapLoad = true;
		}, false);

		// The town's screens close; the stage opens its own.
		UIMgr.ClearAll();
		SceneSetting();
		InitGame();

		SoundHelper.PlayBgmSound(stage.bGM, false, string.Empty, true);
	}

	void InitGame()
	{
		SetupMainCamera(true, GAME_MODE.SINGLE);

		Immortal<NetData>.instance.PlayerSyncData = null;
		Immortal<NetData>.instance.SetSyncData(0, DataManager.GetEquipedUnits());

		SingleGameInfo gameInfo = new GameObject("SingleGameInfo").AddComponent<SingleGameInfo>();
		gameInfo.StageID = lastSelectStageId;
	}
}
