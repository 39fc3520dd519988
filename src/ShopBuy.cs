using UnityEngine;
using static NetData;

/// <summary>
/// Gold shop purchase: the goods arrive by mail, energy and the like through the user info.
/// </summary>
public class ShopBuy : ProtocolModel
{
	private UserInfo user_main_info;
	private ShopData user_product_normal;

	public override void ReceiveProcess(string request)
	{
		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		// Buy count and time drive the store's limits.
		if (user_product_normal != null)
			Immortal<NetData>.instance.AddShopData(user_product_normal);
	}
}
