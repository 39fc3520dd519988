/*
 * Applies a building purchase to the shared NetData: user info is set when present, then the
 * building is added and passed to MissionManager.BuildingCreateCheck.
 */
using UnityEngine;
using static NetData;

/// <summary>
/// First purchase of a building.
/// </summary>
public class BuildBuy : ProtocolModel
{
	private UserInfo user_main_info;
	private BuildInfo user_build;

	public override void ReceiveProcess(string request)
	{
		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		if (user_build != null)
		{
			Immortal<NetData>.instance.AddBuildData(user_build, true);
			MissionManager.BuildingCreateCheck(user_build);
		}
	}
}
