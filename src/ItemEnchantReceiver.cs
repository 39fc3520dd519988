/*
 * Applies an enchant result to NetData: the changed item, the user info and the materials, each
 * only when present. It then reruns the equip-upgrade quest check. Finally it fires OnUpdateAssets
 * so listeners refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetData;

/// <summary>
/// Item enchant.
/// </summary>
public class ItemEnchantReceiver : ProtocolModel
{
	private UserInfo user_main_info;
	private ItemData user_item;
	private List<MaterialItemData> user_materials;

	public override void ReceiveProcess(string request)
	{
		if (user_item != null)
			Immortal<NetData>.instance.AddItemData(user_item, true, false);

		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		if (user_materials != null)
		{
			foreach (MaterialItemData mtr in user_materials)
				Immortal<NetData>.instance.AddMaterialItemData(mtr);
		}

		MissionManager.EquipItemUpgradeQuestCheck();

		Singleton<EventListner>.instance.TriggerEvent("OnUpdateAssets");
	}
}
