using UnityEngine;
using TinyJSON;
using static NetData;

/// <summary>
/// Unequips an item from a unit.
/// </summary>
public class UnitItemUnEquip : ProtocolModel
{
	public override void ReceiveProcess(string request)
	{
		Variant json = JSON.Load(request);
		ItemData item = Immortal<NetData>.instance.GetItemData(json["item_gsn"].Make<uint>());
		if (item != null)
			item.equip_target_gsn = 0;
	}
}
