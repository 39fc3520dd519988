using UnityEngine;
using System.Collections.Generic;
using static NetData;

/// <summary>
/// Unit to max level, star up (/pc/level/max, /pc/upstar)
/// </summary>
public class UnitMaxLevel : ProtocolModel
{
	private UserInfo user_main_info;
	private UnitData user_pc;
	private List<MaterialItemData> user_materials;
	private List<UnitMaxLevelData> user_max_level;

	/// <summary>
	/// A pc_id new to user_max_level is queued in NewMaxLevelUnits for UIMgr's first-max popup.
	/// </summary>
	public override void ReceiveProcess(string request)
	{
		Immortal<NetData>.instance.AddUnitData(user_pc, true);

		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		if (user_materials != null)
		{
			foreach (MaterialItemData mtr in user_materials)
				Immortal<NetData>.instance.AddMaterialItemData(mtr);
		}

		if (user_max_level != null)
		{
			foreach (UnitMaxLevelData data in user_max_level)
			{
				if (Immortal<NetData>.instance.user_max_level.Find(d => d.pc_id == data.pc_id) == null)
					Immortal<NetData>.instance.NewMaxLevelUnits.Add(data.pc_id);
			}
			Immortal<NetData>.instance.user_max_level = user_max_level;
		}

		MissionManager.UnitMaxLevelQuestCheck(user_pc);

		Singleton<EventListner>.instance.TriggerEvent("OnUpdateAssets");
	}
}
