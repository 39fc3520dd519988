using UnityEngine;
using static NetData;

/// <summary>
/// Cash shop package purchase paid in cash.
/// </summary>
public class EventShopBuy : ProtocolModel
{
	private UserInfo user_main_info;
	private ProductData user_product_event;

	public override void ReceiveProcess(string request)
	{
		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		if (user_product_event != null)
			Immortal<NetData>.instance.AddProductData(user_product_event, true);
	}
}
