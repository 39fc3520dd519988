/*
 * Applies an awaken reply: stores the awakened unit, then user info and spent materials when
 * present, and only after that runs the quest check, the chat notice and the OnUpdateAssets event.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetData;

/// <summary>
/// Unit awaken.
/// </summary>
public class UnitAwaken : ProtocolModel
{
	private UserInfo user_main_info;
	private UnitData user_pc;
	private List<MaterialItemData> user_materials;

	public override void ReceiveProcess(string request)
	{
		// The collection keeps the awakened form by its awaken type.
		Immortal<NetData>.instance.AddUnitData(user_pc, true, true, true);

		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		if (user_materials != null)
		{
			foreach (MaterialItemData mtr in user_materials)
				Immortal<NetData>.instance.AddMaterialItemData(mtr);
		}

		MissionManager.UnitAwakenQuestCheck(user_pc);

		ChatData.UnitUpgradeMsg(user_pc, true, ChatType.AwakenUnit);

		// Fired last, after every store above.
		Singleton<EventListner>.instance.TriggerEvent("OnUpdateAssets");
	}
}
