using UnityEngine;
using static NetData;

/// <summary>
/// Mine building battle start (expedition, raid).
/// </summary>
public class BuildMineStart : ProtocolModel
{
	private UserInfo user_main_info;

	public override void ReceiveProcess(string request)
	{
		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);
	}
}
