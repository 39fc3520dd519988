using UnityEngine;

/// <summary>
/// Raid state (its play comes with the raid issue). Holds the raid stage chosen before PLAY_RAID.
/// </summary>
public class RaidGameState : SceneStateBase
{
	public static bool IsMapLoad = false;
	public static uint stageId;

	public void SetRaidStageNum(uint _stageid)
	{
		stageId = _stageid;
	}
}
