using UnityEngine;
using System.Collections.Generic;
using TinyJSON;
using static NetData;

/// <summary>
/// Item sale.
/// </summary>
public class ItemSellModel : ProtocolModel
{
	private UserInfo user_main_info;

	/// <summary>
	/// The sold items named in the request leave the inventory; the reply's user info carries the gold.
	/// </summary>
	public override void ReceiveProcess(string request)
	{
		Variant json = JSON.Load(request);
		List<uint> item_gsn_arr = json["item_gsn_arr"].Make<List<uint>>();

		foreach (uint gsn in item_gsn_arr)
			Immortal<NetData>.instance.RemoveItemData(gsn);

		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		MissionManager.SellItemQuestCheck((uint)item_gsn_arr.Count);
	}
}
