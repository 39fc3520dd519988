/*
 * Adds every material in the reply to NetData, then fires OnUpdateAssets even when the reply held
 * no materials.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetData;

/// <summary>
/// List of unit material items.
/// </summary>
public class MaterialItemGet : ProtocolModel
{
	private List<MaterialItemData> user_materials;

	public override void ReceiveProcess(string request)
	{
		if (user_materials != null)
		{
			foreach (MaterialItemData mtr in user_materials)
				Immortal<NetData>.instance.AddMaterialItemData(mtr);
		}

		Singleton<EventListner>.instance.TriggerEvent("OnUpdateAssets");
	}
}
