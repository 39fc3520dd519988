using UnityEngine;
using static NetData;

/// <summary>
/// Opens a purchase slot of the magic store.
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
