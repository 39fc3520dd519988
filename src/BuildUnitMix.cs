using UnityEngine;
using System.Collections.Generic;
using static NetData;

/// <summary>
/// Unit workshop crafting.
/// </summary>
public class BuildUnitMix : ProtocolModel
{
	private UserInfo user_main_info;
	private List<MaterialItemData> user_materials;
	private GachaDataGroup gacha;

	/// <summary>
	/// The made unit is shown from NewGachaData; the consumed units are removed by the caller.
	/// </summary>
	public override void ReceiveProcess(string request)
	{
		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		if (gacha != null)
		{
			Immortal<NetData>.instance.NewGachaData = gacha;
			for (int i = 0; i < gacha.listGacha.Count; i++)
			{
				if (gacha.listGacha[i].userPc != null)
				{
					Immortal<NetData>.instance.AddUnitData(gacha.listGacha[i].userPc, true, true, true);
					MissionManager.UnitMixQuestCheck(gacha.listGacha[i].userPc);
					MissionManager.UnitQuestCheck(gacha.listGacha[i].userPc);
				}
			}
		}

		if (user_materials != null)
		{
			foreach (MaterialItemData mtr in user_materials)
				Immortal<NetData>.instance.AddMaterialItemData(mtr);
		}
	}
}
