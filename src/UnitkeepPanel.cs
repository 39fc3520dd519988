using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The heroes' storage (UIMgr.GoToStorage): the kept heroes (UnitKeepContent) above the heroes of
/// the inventory (UnitkeepInvenContent). A click on an inventory hero keeps it, on a kept one takes
/// it back; the server's answer moves it between the two (pc_position's Keep and Inven bits).
/// </summary>
public class UnitkeepPanel : UIBasePanel
{
	public GameObject CloseBtn;
	public UIGrid KeepGrid;
	public UIGrid InvenGrid;
	public UILabel KeepCountLbl;

	List<UnitKeepContent> keepCells = new List<UnitKeepContent>();
	List<UnitkeepInvenContent> invenCells = new List<UnitkeepInvenContent>();

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(CloseBtn).onClick = (sender) =>
		{
			Immortal<UIMgr>.instance.Prev(1);
		};
	}

	public override void LateInit()
	{
		base.LateInit();
		RefreshList();
	}

	void RefreshList()
	{
		List<NetData.UnitData> kept = new List<NetData.UnitData>();
		List<NetData.UnitData> inven = new List<NetData.UnitData>();
		foreach (NetData.UnitData unit in Immortal<NetData>.instance.GetUnitDatas().Values)
		{
			if (DataManager.GetInvenType(unit.pc_position, InvenType.Keep))
				kept.Add(unit);
			else if (DataManager.GetInvenType(unit.pc_position, InvenType.Inven))
				inven.Add(unit);
		}

		while (keepCells.Count < kept.Count)
			keepCells.Add(AddCell<UnitKeepContent>("UI/UnitKeepContent", KeepGrid, "Keep" + keepCells.Count));
		for (int i = 0; i < keepCells.Count; i++)
		{
			keepCells[i].gameObject.SetActive(i < kept.Count);
			keepCells[i].Init(i < kept.Count ? kept[i] : null);
			keepCells[i].CallBack = (cell) => Move(cell.unitdata, false);
		}

		while (invenCells.Count < inven.Count)
		{
			UnitkeepInvenContent cell = AddCell<UnitkeepInvenContent>("UI/UnitkeepInvenContent", InvenGrid, "Unit" + invenCells.Count);
			cell.CallBack = (sender) => Move(sender.GetComponent<UnitkeepInvenContent>().SlotData.unitData, true);
			invenCells.Add(cell);
		}
		for (int i = 0; i < invenCells.Count; i++)
		{
			invenCells[i].gameObject.SetActive(i < inven.Count);
			if (i < inven.Count)
				invenCells[i].Init(NetData.UnitSlotData.CreateSlotData(inven[i], false));
		}

		KeepGrid.Reposition();
		InvenGrid.Reposition();
		KeepCountLbl.text = kept.Count.ToString();
	}

	T AddCell<T>(string path, UIGrid grid, string name) where T : Component
	{
		GameObject go = Instantiate(Resources.Load(path) as GameObject) as GameObject;
		go.transform.AttachTo(grid.transform);
		go.name = name;
		return go.GetComponent<T>();
	}

	// Keeps the hero (or takes it back) on the server, then moves it between the lists.
	void Move(NetData.UnitData unit, bool keep)
	{
		NetCallBack moved = (response) =>
		{
			if ((string)response["ecode"] != "0")
				return;

			unit.pc_position = keep ? (unit.pc_position & ~(uint)InvenType.Inven) | (uint)InvenType.Keep
				: (unit.pc_position & ~(uint)InvenType.Keep) | (uint)InvenType.Inven;
			RefreshList();
		};

		if (keep)
			Singleton<WebSender>.instance.P_UNIT_KEEP(new uint[] { unit.pc_gsn }, moved);
		else
			Singleton<WebSender>.instance.P_UNIT_UNKEEP(new uint[] { unit.pc_gsn }, moved);
	}
}
