using UnityEngine;
using static NetData;

/// <summary>
/// 채굴건물 전투 시작 (원정, 약탈)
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
