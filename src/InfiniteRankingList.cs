using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ranking of the infinite tower's difficulty (type: its mapLevel) as /infinitytower sent it, one
/// InfiniteUIData a ranked account, the highest floor first.
/// </summary>
public class InfiniteRankingList : ListBase<InfiniteRankingPanel>
{
	public FreeScrollGrid Grid;

	public override void ShowList(int type, params object[] args)
	{
		NetData.InfiniteMainInfo info = Immortal<NetData>.instance.infiniteMainInfo;
		List<NetData.InfiniteRankInfo> ranks = type == 1 ? info.normalrankInfoList : info.hardrankInfoList;
		Grid.ClearItem(true);
		for (int i = 0; i < ranks.Count; i++)
		{
			InfiniteUIData data = new InfiniteUIData();
			data.Index = i;
			data.slotdata = ranks[i];
			data.parent = this;
			Grid.AddItem(data, false);
		}
		Grid.UpdateAllCellData();
	}
}
