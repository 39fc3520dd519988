using UnityEngine;

/// <summary>
/// A row of the infinite tower's ranking: the account's rank, nickname and last cleared floor.
/// </summary>
public class InfiniteRankingContent : FreeScrollViewCell
{
	public UILabel InfoLbl;

	public override void UpdateData(FreeCellData CellData)
	{
		NetData.InfiniteRankInfo rank = (CellData as InfiniteUIData).slotdata as NetData.InfiniteRankInfo;
		InfoLbl.text = string.Format("{0}. {1} ", rank.rank, rank.nickname) + string.Format(LowDataMgr.GetLocale(3315).title, rank.floor);
	}
}
