/*
 * On Start, fills the relation grid with one cell for each entry in LowDataMgr's relation
 * dictionary, in dictionary order.
 */
using UnityEngine;
using System;

public class CollectionRelationScrollView : MonoBehaviour
{
	public FreeScrollGrid grid;

	void Start()
	{
		grid.ClearItem();
		
		int index = 0;
		foreach (var data in LowDataMgr.GetRelationDic())
		{
			CollectionRelationData cellitem = new CollectionRelationData();
			cellitem.Index = index;
			cellitem.data = data.Value;
			
			grid.AddItem(cellitem);
		}
	}
}
