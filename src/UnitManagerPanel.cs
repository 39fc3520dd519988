using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unit management screen: the account's units, sorted with the sort menu, and the chosen unit's
/// card. Opened with the panel type and, optionally, the gsn of the unit to focus. The setting
/// button opens LeaderSettingPanel (sell, leader, lock) for the chosen unit; the equip button
/// opens EquipItemPanel for its weapon. The material button turns on the choice of material units
/// (a locked unit is refused); the growth buttons send the chosen unit with its materials. The
/// storage button opens the heroes' storage.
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
	public GameObject MaterialBtn;
	public GameObject EnchantBtn;
	public GameObject UpgradeBtn;
	public GameObject CompBtn;
	public GameObject TranscendBtn;
	public GameObject AwakenBtn;
	public GameObject MaxLevelBtn;
	public GameObject StarUpBtn;
	public GameObject StorageBtn;

	List<NetData.UnitSlotData> UnitDatas = new List<NetData.UnitSlotData>();
	List<UnitkeepInvenContent> Cells = new List<UnitkeepInvenContent>();
	List<uint> Materials = new List<uint>();
	bool bMaterial;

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

		UIEventListener.Get(StorageBtn).onClick = (sender) =>
		{
			UIMgr.GoToStorage();
		};

		UIEventListener.Get(MaterialBtn).onClick = (sender) =>
		{
			bMaterial = !bMaterial;
		};
		WebSender web = Singleton<WebSender>.instance;
		UIEventListener.Get(EnchantBtn).onClick = (sender) => web.P_NPC_ENCHANT(SelectUnitGsn, new List<uint>(Materials), OnGrowth);
		UIEventListener.Get(UpgradeBtn).onClick = (sender) => web.P_NPC_UPGRADE(SelectUnitGsn, new List<uint>(Materials), OnGrowth);
		UIEventListener.Get(CompBtn).onClick = (sender) => web.P_NPC_COMP(SelectUnitGsn, new List<uint>(Materials), OnGrowth);
		UIEventListener.Get(TranscendBtn).onClick = (sender) => web.P_NPC_TRANSCEND(SelectUnitGsn, new List<uint>(Materials), OnGrowth);
		UIEventListener.Get(AwakenBtn).onClick = (sender) =>
		{
			NetData.UnitData unit = Immortal<NetData>.instance.GetUnitData(SelectUnitGsn);
			UnitLowData.AwakencostInfo cost = LowDataMgr.GetUnitAwakenCost(LowDataMgr.GetUnitData(unit.pc_id));
			if (cost != null && cost.costGold > Immortal<NetData>.instance.Gold)
			{
				Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(50051).desc, cost.costGold - Immortal<NetData>.instance.Gold));
				return;
			}
			web.P_UNIT_AWAKEN(SelectUnitGsn, OnGrowth);
		};
		UIEventListener.Get(MaxLevelBtn).onClick = (sender) => web.P_UNIT_MAXLEVEL((int)SelectUnitGsn, OnGrowth);
		UIEventListener.Get(StarUpBtn).onClick = (sender) => web.P_UNIT_STARUP((int)SelectUnitGsn, OnGrowth);
	}

	// A growth reply: the grown unit (a composed one comes under a new gsn) stays chosen, the materials are gone.
	void OnGrowth(TinyJSON.Variant response)
	{
		if ((string)response["ecode"] != "0")
			return;

		SelectUnitGsn = response["user_pc"]["pc_gsn"].Make<uint>();
		Materials.Clear();
		bMaterial = false;
		RefreshList();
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
			UnitDatas[i].bSelected = UnitDatas[i].unitData.pc_gsn == SelectUnitGsn || Materials.Contains(UnitDatas[i].unitData.pc_gsn);
			Cells[i].Init(UnitDatas[i]);
		}
		UnitGrid.Reposition();

		MiniInfo.Init(SelectUnitGsn);
	}

	void OnClickUnit(GameObject sender)
	{
		NetData.UnitData unit = sender.GetComponent<UnitkeepInvenContent>().SlotData.unitData;
		if (bMaterial == false)
		{
			SelectUnitGsn = unit.pc_gsn;
			Materials.Remove(unit.pc_gsn);
		}
		else if (Materials.Contains(unit.pc_gsn))
			Materials.Remove(unit.pc_gsn);
		else if (DataManager.GetLockType(unit))
			Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(50128).title);
		else if (unit.pc_gsn != SelectUnitGsn)
			Materials.Add(unit.pc_gsn);
		FillList();
	}
}
