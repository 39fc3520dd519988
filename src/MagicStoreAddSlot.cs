using UnityEngine;
using static NetData;

/// <summary>
/// 신비의 상점 구매 슬롯오픈
/// </summary>
public class MagicStoreAddSlot : ProtocolModel
{
	private UserInfo user_main_info;

	public override void ReceiveProcess(string request)
	{
		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);
	}
}
