using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items a stage can drop, opened from the ready screen with the list type and the stage id.
/// </summary>
public class DropListPanel : UIBasePanel
{
	public enum DropListType
	{
		SingleGame,
		Raid,
		InfiniteTop,
	}

	/// <summary>
	/// One item of the list: its id and the slot type DropItemContent shows it as.
	/// </summary>
	public class DropDatas
	{
		public uint id;
		public DropItemContent.SlotType type;

		public DropDatas(uint _id, DropItemContent.SlotType _type)
		{
			id = _id;
			type = _type;
		}
	}

	public GameObject CloseBtn;
	public UIGrid Grid;
	// Template of one item, copied for each drop.
	public GameObject Prefab;

	List<DropDatas> ItemLists = new List<DropDatas>();
	List<DropItemContent> Contents = new List<DropItemContent>();

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(CloseBtn).onClick = (sender) =>
		{
			Close();
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		DropListType type = (DropListType)parameters[0];
		uint stageId = (uint)parameters[1];

		ItemLists.Clear();
		List<string> idList = null;
		DropItemContent.SlotType slotType = DropItemContent.SlotType.Equipment;
		if (type == DropListType.SingleGame)
		{
			StageLowData.DataInfo info = LowDataMgr.GetStage(stageId);
			if (info != null)
				idList = info.rewardEquipmentId.list;
		}
		else if (type == DropListType.Raid)
		{
			if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
				idList = LowDataMgr.GetSecretRaidData(stageId).rewardEquipmentId.list;
			else
				idList = LowDataMgr.GetRaidData(stageId).rewardEquipmentId.list;
		}
		else if (type == DropListType.InfiniteTop)
		{
			idList = LowDataMgr.GetInfiniteStageData(stageId).rewarditemId.list;
			slotType = DropItemContent.SlotType.Piece;
		}

		if (idList != null)
		{
			for (int i = 0; i < idList.Count; i++)
			{
				// Entries of 0 are empty.
				uint id = uint.Parse(idList[i]);
				if (id == 0)
					continue;
				ItemLists.Add(new DropDatas(id, slotType));
			}
		}

		for (int i = 0; i < ItemLists.Count || i < Contents.Count; i++)
		{
			if (i >= Contents.Count)
			{
				GameObject go = Instantiate(Prefab) as GameObject;
				go.transform.parent = Grid.transform;
				go.transform.localScale = Vector3.one;
				Contents.Add(go.GetComponent<DropItemContent>());
			}

			Contents[i].gameObject.SetActive(i < ItemLists.Count);
			if (i < ItemLists.Count)
			{
				Contents[i].Init(ItemLists[i].type, ItemLists[i].id);
			}
		}
		Grid.Reposition();
	}
}
