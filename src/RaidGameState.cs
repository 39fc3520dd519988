using UnityEngine;

/// <summary>
/// Raid state, entered by PLAY_RAID: loads the raid's scene and map (one per area), then creates
/// the raid game info for the stage chosen with SetRaidStageNum.
/// </summary>
public class RaidGameState : SceneStateBase
{
	public static bool IsMapLoad = false;
	public static uint stageId;

	string mapName;

	public override void OnEnter(System.Action callback)
	{
		Immortal<SceneManager>.instance.ShowLoadingTipPanel(true, () => {
			base.OnEnter(callback);

			LoadLevelAsync(mapName, null);

			GameReadyState.NextAction = _ACTION.PLAY_RAID;
		}, Immortal<NetData>.instance.curRaidType == eRaidType.Secret ? SceneManager.eLoadingTipType.SECRET_RAID : SceneManager.eLoadingTipType.NONE);
	}

	// The game's screens (HUD, result) close when it is left.
	public override void OnExit(System.Action callback)
	{
		UIMgr.ClearAll();
		base.OnExit(callback);
	}

	void OnLevelWasLoaded(int level)
	{
		if (enabled == true && Application.loadedLevelName == mapName)
		{
			IsMapLoad = false;

			Immortal<InGameMapMgr>.instance.LoadMap(mapName, 31, string.Empty, obj => {
				IsMapLoad = true;
			}, false);

			// The town's screens close; the game opens its own.
			UIMgr.ClearAll();
			SceneSetting();

			InitGame();
		}
	}

	void InitGame()
	{
		SetupMainCamera(true, GAME_MODE.RAID);

		Immortal<NetData>.instance.PlayerSyncData = null;
		Immortal<NetData>.instance.SetSyncData(0, DataManager.GetEquipedUnits());

		RaidGameInfo gameInfo = ResourceMgr.InstAndGetComponent<GameInfoBase>("GameInfo/RaidGameInfo") as RaidGameInfo;
		gameInfo.StageID = stageId;
	}

	/// <summary>
	/// The stage and its area's map; set before PLAY_RAID.
	/// </summary>
	public void SetRaidStageNum(uint _stageid)
	{
		stageId = _stageid;

		byte areaType = Immortal<NetData>.instance.curRaidType == eRaidType.Secret ? LowDataMgr.GetSecretRaidData(_stageid).areaType : LowDataMgr.GetRaidData(_stageid).areaType;
		mapName = "Raid_" + areaType.ToString("00");
	}
}
