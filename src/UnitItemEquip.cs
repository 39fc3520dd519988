using UnityEngine;
using TinyJSON;
using static NetData;

/// <summary>
/// Equips an item on a unit.
/// </summary>
public class UnitItemEquip : ProtocolModel
{
	/// <summary>
	/// The item named in the request goes on the unit, and the unit's item of the same type (for
	/// accessories, the same slot) comes off.
	/// </summary>
	public override void ReceiveProcess(string request)
	{
		Variant json = JSON.Load(request);
		uint pc_gsn = json["pc_gsn"].Make<uint>();
		ItemData item = Immortal<NetData>.instance.GetItemData(json["item_gsn"].Make<uint>());
		if (item == null)
			return;

		// slot_number is sent only for a chosen accessory slot.
		if (json["slot_number"] != null)
			item.equip_part = json["slot_number"].Make<int>();

		int type = LowDataMgr.GetEquipmentData(item.item_id).equipmentType;
		foreach (ItemData other in Immortal<NetData>.instance.GetItemDatas().Values)
		{
			if (other == item || other.equip_target_gsn != pc_gsn)
				continue;
			if (LowDataMgr.GetEquipmentData(other.item_id).equipmentType != type)
				continue;
			// Values above 6 are accessories, which fill several slots.
			if (type > 6 && other.equip_part != item.equip_part)
				continue;
			other.equip_target_gsn = 0;
		}

		item.equip_target_gsn = pc_gsn;
	}
}
