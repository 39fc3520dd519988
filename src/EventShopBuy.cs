using UnityEngine;
using static NetData;

/// <summary>
/// 캐쉬상점 패키지구매(캐쉬)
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
