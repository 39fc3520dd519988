using UnityEngine;
using System.Collections.Generic;
using TinyJSON;
using static NetData;

/// <summary>
/// Equips a gem.
/// </summary>
public class GemEquip : ProtocolModel
{
	private UserInfo user_main_info;
	private List<MaterialItemData> user_materials;

	/// <summary>
	/// The gem named in the request goes into the item's gem slot; the reply gives the gem counts left.
	/// </summary>
	public override void ReceiveProcess(string request)
	{
		Variant json = JSON.Load(request);
		ItemData item = Immortal<NetData>.instance.GetItemData(json["item_gsn"].Make<uint>());
		if (item != null)
			item.gem_slot_1 = json["material_id"].Make<uint>();

		if (user_materials != null)
		{
			foreach (MaterialItemData mtr in user_materials)
				Immortal<NetData>.instance.AddMaterialItemData(mtr);
		}

		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		Singleton<EventListner>.instance.TriggerEvent("OnUpdateAssets");
	}
}
