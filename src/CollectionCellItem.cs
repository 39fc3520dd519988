using UnityEngine;

/// <summary>
/// Cell data of one hero in the collection grid.
/// </summary>
public class CollectionCellItem : FreeCellData
{
	public int Index;
	public CollectionScrollView parent;
	public CollectionScrollView.Slotdata slotdata;
}
