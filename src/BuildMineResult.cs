/*
 * Applies a mine result to NetData. User info is set when present, each material in user_materials
 * is added one at a time, and user_mine is added to MineInfoDic or overwrites the entry keyed by
 * its floor_number.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetData;

/// <summary>
/// Mine building expedition result.
/// </summary>
public class BuildMineResult : ProtocolModel
{
	private UserInfo user_main_info;
	private List<MaterialItemData> user_materials;
	private MineInfo user_mine;

	public override void ReceiveProcess(string request)
	{
		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		if (user_materials != null)
		{
			foreach (MaterialItemData mtr in user_materials)
				Immortal<NetData>.instance.AddMaterialItemData(mtr);
		}

		// A won floor is now held.
		if (user_mine != null)
			Immortal<NetData>.instance.MineInfoDic[user_mine.floor_number] = user_mine;
	}
}
