/*
 * Applies a forge response. User info is refreshed, and each forged item in the gacha group is
 * added and checked against item missions. Returned materials are added next, and OnUpdateAssets
 * is raised last.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetData;

public class ForgeModel:ProtocolModel
{
	public UserInfo user_main_info;
	
	public List<MaterialItemData> user_materials;

	public GachaDataGroup gacha;

	private bool is_force_success = false;
	
	public override void ReceiveProcess (string request)
	{
		if (user_main_info != null) {
			Immortal<NetData>.instance.userInfo.Set (user_main_info, false);
		}
		
		// Both quest check arrays are emptied before any item is added below, even when gacha is
		// null.
		Immortal<NetData>.instance.QuestAddCheckData.idarr.Clear();
		Immortal<NetData>.instance.QuestAddCheckData.valuearr.Clear();

		if (gacha != null) {
			Immortal<NetData>.instance.NewGachaData = gacha;
			for (int i=0; i<gacha.listGacha.Count; i++) {
				// Entries without a userItem add nothing and skip the mission check.
				if (gacha.listGacha[i].userItem != null) {
					Immortal<NetData>.instance.AddItemData (gacha.listGacha [i].userItem, true, true);
					MissionManager.GetItemQuestCheck(gacha.listGacha[i].userItem);
				}
			}
		}
		
		if (user_materials != null) {
			foreach (MaterialItemData modata in user_materials) {
				Immortal<NetData>.instance.AddMaterialItemData (modata);
			}
		}

		Singleton<EventListner>.instance.TriggerEvent ("OnUpdateAssets");
	}
}
