using UnityEngine;
using TinyJSON;
using static NetData;

/// <summary>
/// 해제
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
