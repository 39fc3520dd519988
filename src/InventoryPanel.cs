using UnityEngine;

/// <summary>
/// The inventory, with a hero tab (0) and an item tab (1), each showing its fill against the slots.
/// </summary>
public class InventoryPanel : UIBasePanel
{
	public GameObject CloseBtn;
	public GameObject UnitTabBtn;
	public GameObject ItemTabBtn;
	public UILabel CountLbl;

	int curTab = 0;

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
	}
}
