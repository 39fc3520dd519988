using UnityEngine;
using System.Collections.Generic;
using TinyJSON;
using static NetData;

/// <summary>
/// Unit sale.
/// </summary>
public class PcSellModel : ProtocolModel
{
	private UserInfo user_main_info;

	/// <summary>
	/// The sold units named in the request are removed with their village objects; the reply's
	/// user info carries the gold.
	/// </summary>
	public override void ReceiveProcess(string request)
	{
		Variant json = JSON.Load(request);
		List<uint> pc_gsn_arr = json["pc_gsn_arr"].Make<List<uint>>();

		foreach (uint gsn in pc_gsn_arr)
		{
			Immortal<NetData>.instance.RemoveUnitData(gsn);

			if (Immortal<NetData>.instance.VillageUnitDic.ContainsKey(gsn))
			{
				GameObject.DestroyImmediate(Immortal<NetData>.instance.VillageUnitDic[gsn].obj);
				Immortal<NetData>.instance.VillageUnitDic.Remove(gsn);
			}
		}

		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);
	}
}
