/*
 * Applies a magic-store purchase reply to the shared NetData: account info, a bought item,
 * materials and a unit each go in only when their field is non-null, and a bought unit also gets a
 * collection entry.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetData;

/// <summary>
/// Item purchase in the magic store.
/// </summary>
public class MagicStoreBuy : ProtocolModel
{
	private UserInfo user_main_info;
	private ItemData user_item;
	private List<MaterialItemData> user_materials;
	private UnitData user_pc;

	public override void ReceiveProcess(string request)
	{
		// Passing false for first makes Set fire OnUpdateAssets after it copies the fields.
		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		if (user_item != null)
		{
			Immortal<NetData>.instance.AddItemData(user_item, true, true);
			MissionManager.GetItemQuestCheck(user_item);
		}

		if (user_materials != null)
		{
			foreach (MaterialItemData mtr in user_materials)
				Immortal<NetData>.instance.AddMaterialItemData(mtr);
		}

		if (user_pc != null)
		{
			Immortal<NetData>.instance.AddUnitData(user_pc, true, true, false);
			MissionManager.UnitQuestCheck(user_pc);

			UnitCollections collection = new UnitCollections();
			collection.pc_id = user_pc.pc_id;
			Immortal<NetData>.instance.AddUnitCollectionData(collection);
		}
	}
}
