using UnityEngine;
using static NetData;

/// <summary>
/// 건물 최초 구매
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
