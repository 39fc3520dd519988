/*
 * Copies a voucher purchase reply into the shared NetData; user info, the shop entry and the gacha
 * results are each applied only when the reply carried them.
 */
using UnityEngine;
using static NetData;

/// <summary>
/// Gold shop voucher purchase.
/// </summary>
public class ShopItemBuy : ProtocolModel
{
	private UserInfo user_main_info;
	private ShopData user_product_normal;
	private GachaDataGroup gacha;

	/// <summary>
	/// SelectTicketResultPanel shows the bought items from NewGachaData.
	/// </summary>
	public override void ReceiveProcess(string request)
	{
		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		if (user_product_normal != null)
			Immortal<NetData>.instance.AddShopData(user_product_normal);

		if (gacha != null)
		{
			Immortal<NetData>.instance.NewGachaData = gacha;
			// All results go into NewGachaData, but only those with a userItem reach the inventory
			// and the item quest check.
			for (int i = 0; i < gacha.listGacha.Count; i++)
			{
				if (gacha.listGacha[i].userItem != null)
				{
					Immortal<NetData>.instance.AddItemData(gacha.listGacha[i].userItem, true, true);
					MissionManager.GetItemQuestCheck(gacha.listGacha[i].userItem);
				}
			}
		}
	}
}
