using UnityEngine;
using TinyJSON;
using static NetData;

/// <summary>
/// Item lock: each call flips the item between unlocked (0) and locked (2).
/// </summary>
public class ItemLockModel : ProtocolModel
{
	public override void ReceiveProcess(string request)
	{
		Variant json = JSON.Load(request);
		ItemData item = Immortal<NetData>.instance.GetItemData(json["item_gsn"].Make<uint>());
		if (item != null)
			item.item_lock_state = item.item_lock_state == 2 ? 0 : 2;
	}
}
