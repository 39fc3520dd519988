/*
 * Builds the collection grid for one property type from the unit tables. The normal form of each
 * matching unit is added first and the awakened form after it, and each group is shown highest
 * grade first. Each slot records whether the player's unit collection list holds that form. When
 * any slot was added the first cell is selected; otherwise a label is shown and the parent panel's
 * model is cleared, which needs parentPanel to be set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CollectionScrollView : MonoBehaviour
{
	public FreeScrollGrid grid;
	public UILabel UpdateLabel;
	/// <summary>
	/// Holds slot data from the last SetList call, in table order rather than grid order.
	/// </summary>
	public List<Slotdata> itemlist = new List<Slotdata>();
	public class itemSlotdata
	{
		public uint  stageidx;
	}
	public class Slotdata
	{
		public bool ishave = false;
		public byte starcount;
		public uint  npcid;
		public string iconname;
		public bool bcheck = false;
		public byte isAwaken = 0;
		public CollectionPanel parent = null;
	}
	[HideInInspector]
	public CollectionPanel parentPanel;
	void Awake ()
	{
		grid = GetComponentInChildren <FreeScrollGrid> ();
	}
	public void SetList(byte propertitype,CollectionPanel _parent)
	{
		grid.ClearItem();
		itemlist.Clear();

		int index = 0;

		int havecount = 0;
		List<CollectionCellItem > slotInfoList = new List<CollectionCellItem>();
		foreach (var data in LowDataMgr.UnitDataDic.Values)
		{
			// Grade data is looked up at the unit's default grade with type 0 for the normal form.
			// Units without grade data are skipped and do not advance index.
			var gradeinfo = LowDataMgr.GetUnitGradeData(data.id,(int)data.defaultGrade, 0);
			if(gradeinfo == null)
				continue;
			if(data.property == propertitype)
			{
				var resourdata = LowDataMgr.GetUnitResourceData(gradeinfo.resource);
				// Units whose resource data is missing or has collectionType 0 are left out of the
				// collection.
				if (resourdata == null || resourdata.collectionType == 0)
					continue;
				CollectionCellItem cellitem = new CollectionCellItem();
				Slotdata slotdata = new Slotdata ();
				cellitem.Index = index;
				cellitem.parent = this;
				slotdata.bcheck = false;
				slotdata.iconname = resourdata.icon.ToString();
				slotdata.starcount = data.defaultGrade;
				slotdata.npcid = data.id;

				NetData.UnitCollections userdata = Immortal<NetData>.instance.unitCollectionList.Find(u => u.pc_id == data.id && u.pc_awaken_type == 0);
				if (userdata != null)
					slotdata.ishave = userdata != null ? true : false;
				slotdata.isAwaken = 0;
				slotdata.parent = _parent;
				cellitem.slotdata = slotdata;
				
				itemlist.Add(slotdata);
				slotInfoList.Add(cellitem);
				havecount++;
			}
			index++;
		}

		// Sorted ascending by starcount, then added in reverse, so the grid shows higher grades
		// first: grades 3, 5, 4 appear as 5, 4, 3.
		slotInfoList.Sort((tmp1,tmp2)=> tmp1.slotdata.starcount.CompareTo(tmp2.slotdata.starcount));
		for(int i = (slotInfoList.Count - 1); i > -1 ; i--)
		{
			grid.AddItem(slotInfoList[i], false);
		}

		slotInfoList.Clear();

		// awaken
		foreach (var data in LowDataMgr.UnitDataDic.Values)
		{
			// Only units flagged isAwaken get a second cell, which is matched against collection
			// entries with pc_awaken_type 1.
			if (data.isAwaken == 0)
				continue ;

			var gradeinfo = LowDataMgr.GetUnitGradeData(data.id,(int)data.defaultGrade, 1);
			if(gradeinfo == null)
				continue;
			if(data.property == propertitype)
			{
				var resourdata = LowDataMgr.GetUnitResourceData(gradeinfo.resource);
				if (resourdata == null || resourdata.collectionType == 0)
					continue;
				CollectionCellItem cellitem = new CollectionCellItem();
				Slotdata slotdata = new Slotdata ();
				cellitem.Index = index;
				cellitem.parent = this;
				slotdata.bcheck = false;
				slotdata.iconname = resourdata.icon.ToString();
				slotdata.starcount = data.defaultGrade;
				slotdata.npcid = data.id;
				
				NetData.UnitCollections userdata = Immortal<NetData>.instance.unitCollectionList.Find(u => u.pc_id == data.id && u.pc_awaken_type == 1);
				if (userdata != null)
					slotdata.ishave = userdata != null ? true : false;
				slotdata.isAwaken = 1;
				slotdata.parent = _parent;
				cellitem.slotdata = slotdata;
				
				itemlist.Add(slotdata);
				slotInfoList.Add(cellitem);
				havecount++;
			}
			index++;
		}
		
		slotInfoList.Sort((tmp1,tmp2)=> tmp1.slotdata.starcount.CompareTo(tmp2.slotdata.starcount));
		for(int i = (slotInfoList.Count - 1); i > -1 ; i--)
		{
			grid.AddItem(slotInfoList[i], false);
		}
		grid.UpdateAllCellData(); 
		if (havecount > 0)
		{
			// havecount counts the slots added across both passes, so a first cell exists to
			// select once UpdateAllCellData has run.
			grid.m_cellList[0].gameObject.GetComponent<CollectionCell>().SelectItem();
			UpdateLabel.gameObject.SetActive(false);
		}
		else
		{
			UpdateLabel.gameObject.SetActive(true);
			parentPanel.SetCharModel(0, 0);
		}
	}

	public void UpdateList()
	{
		grid.UpdateAllCellData(); 
	}

}
