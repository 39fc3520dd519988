/*
 * Adds each returned material to NetData through AddMaterialItemData, then refreshes user info if
 * it was sent; a null list or info is skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetData;

public class BuildExtract : ProtocolModel
{
	private UserInfo user_main_info;
	
	private List<MaterialItemData> user_materials;
	
	public override void ReceiveProcess (string request)
	{
		if (user_materials != null) {
			foreach (MaterialItemData modata in user_materials) {
				Immortal<NetData>.instance.AddMaterialItemData (modata);
			}
		}
		
		if (user_main_info != null) {
			Immortal<NetData>.instance.userInfo.Set (user_main_info, false);
		}
	}
}
