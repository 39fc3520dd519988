/*
 * Drives the inventory screen. Init wires the close and tab buttons, and LateInit shows the
 * remembered tab. SetItemTab sets the count label, then shows the item grid only on the item tab.
 * On the item tab it refills a pool of item slots from NetData in the saved sort order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The inventory, with a hero tab (0) and an item tab (1), each showing its fill against the slots.
/// The item tab lists the account's items in the saved item sort order.
/// </summary>
public class InventoryPanel : UIBasePanel
{
	public GameObject CloseBtn;
	public GameObject UnitTabBtn;
	public GameObject ItemTabBtn;
	public UILabel CountLbl;
	public UIGrid ItemGrid;

	/// <summary>
	/// Kept on the instance, so LateInit reopens on whichever tab was last chosen.
	/// </summary>
	int curTab = 0;
	/// <summary>
	/// Slot pool that only grows; surplus slots are hidden rather than destroyed.
	/// </summary>
	List<UnitItemSlot> ItemSlots = new List<UnitItemSlot>();

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(CloseBtn).onClick = (sender) =>
		{
			Immortal<UIMgr>.instance.Prev(1);
		};

		UIEventListener.Get(UnitTabBtn).onClick = (sender) =>
		{
			SetItemTab(0);
		};

		UIEventListener.Get(ItemTabBtn).onClick = (sender) =>
		{
			SetItemTab(1);
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		SetItemTab(curTab);
	}

	public void SetItemTab(int tab)
	{
		curTab = tab;

		NetData netData = Immortal<NetData>.instance;
		if (curTab == 1)
		{
			CountLbl.text = string.Format("{0}/{1}", netData.ItemInvenSlot, netData.item_slot_cnt);
		}
		else
		{
			CountLbl.text = string.Format("{0}/{1}", netData.InvenSlot, netData.pc_slot_cnt);
		}

		// The grid is hidden on the hero tab and is not refilled there, so it keeps its last item
		// contents.
		ItemGrid.gameObject.SetActive(curTab == 1);
		if (curTab == 1)
			FillItems();
	}

	void FillItems()
	{
		// Copied into a new list, which SorttingStart is given instead of NetData's dictionary
		// values. The current sort tab state picks the order.
		List<NetData.ItemData> items = new List<NetData.ItemData>(Immortal<NetData>.instance.GetItemDatas().Values);
		Singleton<SorttingItem>.instance.SorttingStart(items, (SorttingItem.SortState)Singleton<SorttingItem>.instance.SortTabState, false);

		GameObject prefab = Resources.Load("UI/UnitItemSlot") as GameObject;
		// Example: 3 pooled slots and 5 items make two more slots. With 5 slots and 3 items, none
		// are made and slots 3 and 4 are hidden.
		while (ItemSlots.Count < items.Count)
		{
			GameObject go = Instantiate(prefab) as GameObject;
			go.transform.AttachTo(ItemGrid.transform);
			ItemSlots.Add(go.GetComponent<UnitItemSlot>());
		}
		for (int i = 0; i < ItemSlots.Count; i++)
		{
			ItemSlots[i].gameObject.SetActive(i < items.Count);
			if (i >= items.Count)
				continue;
			ItemSlots[i].name = "Item" + i;
			ItemSlots[i].Setup(items[i], UnitItemSlot.eItemType.Armor, true);
		}
		ItemGrid.Reposition();
	}
}
