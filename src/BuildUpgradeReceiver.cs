/*
 * Applies an upgrade result to NetData: user info is set when present, then the building is stored
 * and passed to MissionManager.BuildingUpgradeCheck.
 */
using UnityEngine;
using static NetData;

/// <summary>
/// Building upgrade.
/// </summary>
public class BuildUpgradeReceiver : ProtocolModel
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
			MissionManager.BuildingUpgradeCheck(user_build);
		}
	}
}
