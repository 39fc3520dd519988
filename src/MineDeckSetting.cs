using UnityEngine;
using System.Collections.Generic;
using static NetData;

/// <summary>
/// Saves the mine building deck.
/// </summary>
public class MineDeckSetting : ProtocolModel
{
	private List<UnitData> user_pcs;

	public override void ReceiveProcess(string request)
	{
		// The units whose placement changed come back with their new pc_position.
		if (user_pcs != null)
		{
			for (int i = 0; i < user_pcs.Count; i++)
				Immortal<NetData>.instance.AddUnitData(user_pcs[i], true);
		}
	}
}
