using UnityEngine;

/// <summary>
/// Infinite tower state (its play comes with the infinite tower issue). Holds the stage chosen
/// before PLAY_INFINITE.
/// </summary>
public class InfiniteGameState : SceneStateBase
{
	public static InfiniteLowData.DataInfo curStageLowData;

	public void SetInfiniteStageNum(uint _stageid)
	{
		curStageLowData = LowDataMgr.GetInfiniteStageData(_stageid);
	}
}
