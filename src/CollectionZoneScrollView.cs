/*
 * Lists where a unit can be obtained. It adds one SingleGame cell for each nonzero entry of the
 * unit's rewardStageId list, then one SummonGacha cell for each nonzero summonType entry. An
 * unknown unit ID leaves the grid empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CollectionZoneScrollView : MonoBehaviour
{
	public FreeScrollGrid grid;
	public List<CollectionScrollView.itemSlotdata> itemlist = new List<CollectionScrollView.itemSlotdata>();

	void Awake ()
	{
		grid = GetComponentInChildren <FreeScrollGrid> ();
	}

	public void SetList(uint pcid)
	{
		grid.ClearItem();
		itemlist.Clear();
		
		var unitdata = LowDataMgr.GetUnitData(pcid);
		if (unitdata == null)
		{
			return;
		}

		for (int i = 0 ; i < unitdata.rewardStageId.list.Count; i++)
		{
			// Each list entry is converted through its string form to uint, and zero entries are
			// skipped. Index follows the list position, so summon cells start again from 0.
			uint stageid = uint.Parse(unitdata.rewardStageId.list[i].ToString());
			if (stageid == 0)
				continue;

			var cellitem = new CollectionZoneCellItem();
			var slotdata = new CollectionScrollView.itemSlotdata();
			slotdata.stageidx = stageid;
			cellitem.Index = i;
			cellitem.parent = this;
			cellitem._ItemLinkType = ItemLinkType.SingleGame;
			cellitem.slotdata = slotdata;
			grid.AddItem(cellitem, false);
		}

		for (int i = 0 ; i < unitdata.summonType.list.Count; i++)
		{
			uint stageid = uint.Parse(unitdata.summonType.list[i].ToString());
			if (stageid == 0)
				continue;

			var cellitem = new CollectionZoneCellItem();
			var slotdata = new CollectionScrollView.itemSlotdata();
			slotdata.stageidx = stageid;
			cellitem.Index = i;
			cellitem.parent = this;
			cellitem._ItemLinkType = ItemLinkType.SummonGacha;
			cellitem.slotdata = slotdata;
			grid.AddItem(cellitem, false);
		}
		grid.UpdateAllCellData();
	}
}
