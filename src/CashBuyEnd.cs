using UnityEngine;
using static NetData;

/// <summary>
/// Cash shop purchase finished (market): the goods arrive by mail.
/// </summary>
public class CashBuyEnd : ProtocolModel
{
	private UserInfo user_main_info;
	private ProductData user_product_event;

	public override void ReceiveProcess(string request)
	{
		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		// Package purchases count against the package's buy limit.
		if (user_product_event != null)
			Immortal<NetData>.instance.AddProductData(user_product_event, true);
	}
}
