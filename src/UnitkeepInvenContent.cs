using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Unit slot of the unit storage lists: icon, grade, level and selection mark. A click passes the
/// slot's object to CallBack.
/// </summary>
public class UnitkeepInvenContent : SlotBase
{
	public UISprite Icon;
	public UISprite GradeSpr;
	public UILabel LvLbl;
	public GameObject Selected;
	public UISprite AddItemIcon;
	public UISprite MaxLevelMedal;
	public UISprite BlindSprite;

	public NetData.UnitSlotData SlotData;

	public Action<GameObject> CallBack;

	void Awake()
	{
		UIEventListener.Get(this.gameObject).onClick = delegate (GameObject go)
		{
			if (SlotData != null && CallBack != null)
			{
				CallBack(this.gameObject);
			}
		};
	}

	/// <summary>
	/// _baseData[0] is the NetData.UnitSlotData; null or empty leaves the slot empty.
	/// </summary>
	public override void Init(params object[] _baseData)
	{
		if (_baseData == null || _baseData.Length == 0 || _baseData[0] == null)
		{
			SlotData = null;
			return;
		}

		SlotData = (NetData.UnitSlotData)_baseData[0];
		base.Init(_baseData);
	}

	public override void FillSlot()
	{
		AllActive(true);

		Immortal<AtlasMgr>.instance.SetUnitTex(Icon, SlotData.UnitIcon);
		UIHelper.ChangeGradeSprite(GradeSpr, SlotData.unitData.star_grade, 0.9f, SlotData.unitData.pc_awaken_type, SlotData.unitData.pc_transcend_grade);
		LvLbl.text = SlotData.Level.ToString();
		// Units the account does not own show no level and no equipment hint.
		if (SlotData.OnlyIcon)
		{
			LvLbl.gameObject.SetActive(false);
		}
		AddItemIcon.gameObject.SetActive(false);
		if (BlindSprite != null)
			BlindSprite.gameObject.SetActive(false);
		Choice(SlotData.bSelected);
	}

	public void Choice(bool bSelect)
	{
		SlotData.bSelected = bSelect;
		Selected.SetActive(bSelect);
	}

	/// <summary>
	/// Shows the hint when an equipped part has a better copy in the inventory, or an empty part
	/// has an unequipped item from the unit's equip list.
	/// </summary>
	public void EquipItemCheck()
	{
		bool bAdd = false;
		NetData netData = Immortal<NetData>.instance;
		UnitLowData.DataInfo unitLow = LowDataMgr.GetUnitData(SlotData.unitData.pc_id);

		uint[] equipGsns = new uint[6];
		foreach (NetData.ItemData item in netData.GetItemDataList())
		{
			if (item.equip_target_gsn != SlotData.unitData.pc_gsn)
				continue;
			int type = LowDataMgr.GetEquipmentData(item.item_id).equipmentType;
			if (type >= 1 && type <= 6)
				equipGsns[type - 1] = item.item_gsn;
		}

		List<string>[] equipLists = new List<string>[] { unitLow.equipWeapon.list, unitLow.equipHelmet.list, unitLow.equipArmor.list,
			unitLow.equipGauntlet.list, unitLow.equipPants.list, unitLow.equipShoes.list };

		for (int i = 0; i < equipGsns.Length && !bAdd; i++)
		{
			if (equipGsns[i] != 0)
			{
				bAdd = netData.EquipComPareItem(equipGsns[i]);
				continue;
			}
			for (int j = 0; j < equipLists[i].Count && !bAdd; j++)
			{
				bAdd = netData.NotEquipComPareItem(uint.Parse(equipLists[i][j].ToString()));
			}
		}

		AddItemIcon.gameObject.SetActive(bAdd);
	}

	public void AllActive(bool bActive)
	{
		Icon.gameObject.SetActive(bActive);
		GradeSpr.gameObject.SetActive(bActive);
		LvLbl.gameObject.SetActive(bActive);
		Selected.SetActive(bActive);
		AddItemIcon.gameObject.SetActive(bActive);
		if (MaxLevelMedal != null)
			MaxLevelMedal.gameObject.SetActive(bActive);
		if (BlindSprite != null)
			BlindSprite.gameObject.SetActive(bActive);
	}
}
