using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unit management screen: the account's units, sorted with the sort menu, and the chosen unit's
/// card. Opened with the panel type and, optionally, the gsn of the unit to focus. The setting
/// button opens LeaderSettingPanel (sell, leader, lock) for the chosen unit; the equip button
/// opens EquipItemPanel for its weapon.
/// </summary>
public class UnitManagerPanel : UIBasePanel
{
	public enum PanelType
	{
		None,
	}

	public PanelType curType = PanelType.None;
	public uint SelectUnitGsn;

	public GameObject CloseBtn;
	public UILabel UnitCountLbl;
	public UIGrid UnitGrid;
	public SorttingTab SortTab;
	public UnitMiniInfoPanel MiniInfo;
	public GameObject SettingBtn;
	public GameObject EquipBtn;

	List<NetData.UnitSlotData> UnitDatas = new List<NetData.UnitSlotData>();
	List<UnitkeepInvenContent> Cells = new List<UnitkeepInvenContent>();

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(CloseBtn).onClick = (sender) =>
		{
			Immortal<UIMgr>.instance.Prev(1);
		};

		// Choosing the tab already in use flips its direction.
		SortTab.Init((idx) =>
		{
			SortList(idx, idx == Singleton<SorttingUnit>.instance.SortTabState);
			FillList();
		});

		MiniInfo.SetDataCall = RefreshList;

		UIEventListener.Get(SettingBtn).onClick = (sender) =>
		{
			if (SelectUnitGsn != 0)
				UIMgr.Open("LeaderSettingPanel", SelectUnitGsn, (System.Action)RefreshList);
		};

		UIEventListener.Get(EquipBtn).onClick = (sender) =>
		{
			NetData.UnitData unit = Immortal<NetData>.instance.GetUnitData(SelectUnitGsn);
			if (unit == null)
				return;
			List<string> weapons = LowDataMgr.GetUnitData(unit.pc_id).equipWeapon.list;
			if (weapons.Count == 0)
				return;
			GameObject go = UIMgr.Open("EquipItemPanel", SelectUnitGsn, uint.Parse(weapons[0]));
			go.GetComponent<EquipItemPanel>().SetDataCall = RefreshList;
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		if (parameters != null && parameters.Length > 0)
		{
			curType = (PanelType)parameters[0];
		}
		SelectUnitGsn = (parameters != null && parameters.Length > 1) ? (uint)parameters[1] : 0;

		SortTab.LateInit();
		RefreshList();

		UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other).GetComponent<AssetInfoPanel>().SetTitleName("부대 관리");
	}

	/// <summary>
	/// Rebuilds the list from NetData in the saved sort order; the chosen unit stays chosen while
	/// the account holds it, else the first listed unit is chosen.
	/// </summary>
	public void RefreshList()
	{
		UnitDatas.Clear();
		foreach (NetData.UnitData unit in Immortal<NetData>.instance.GetUnitDatas().Values)
		{
			NetData.UnitSlotData slot = new NetData.UnitSlotData();
			slot.Setup(unit, eInvenType.WakeUp);
			UnitDatas.Add(slot);
		}
		SortList(Singleton<SorttingUnit>.instance.SortTabState, false);

		if (UnitDatas.Find(data => data.unitData.pc_gsn == SelectUnitGsn) == null)
			SelectUnitGsn = UnitDatas.Count > 0 ? UnitDatas[0].unitData.pc_gsn : 0;

		FillList();

		UnitCountLbl.text = string.Format("{0}/{1}", Immortal<NetData>.instance.GetUnitDatas().Count, Immortal<NetData>.instance.userInfo.pc_slot_cnt);
	}

	void SortList(int idx, bool bSort)
	{
		Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, (SorttingUnit.SortState)idx, bSort);
	}

	void FillList()
	{
		GameObject prefab = Resources.Load("UI/UnitkeepInvenContent") as GameObject;
		while (Cells.Count < UnitDatas.Count)
		{
			GameObject go = Instantiate(prefab) as GameObject;
			go.transform.AttachTo(UnitGrid.transform);
			UnitkeepInvenContent cell = go.GetComponent<UnitkeepInvenContent>();
			cell.CallBack = OnClickUnit;
			Cells.Add(cell);
		}

		for (int i = 0; i < Cells.Count; i++)
		{
			Cells[i].gameObject.SetActive(i < UnitDatas.Count);
			if (i >= UnitDatas.Count)
				continue;
			Cells[i].name = "Unit" + i;
			UnitDatas[i].bSelected = UnitDatas[i].unitData.pc_gsn == SelectUnitGsn;
			Cells[i].Init(UnitDatas[i]);
		}
		UnitGrid.Reposition();

		MiniInfo.Init(SelectUnitGsn);
	}

	void OnClickUnit(GameObject sender)
	{
		SelectUnitGsn = sender.GetComponent<UnitkeepInvenContent>().SlotData.unitData.pc_gsn;
		FillList();
	}
}
