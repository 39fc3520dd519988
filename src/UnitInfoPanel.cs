using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A hero's info: name, level and stats. Opened with the unit's data and, optionally, the panel's
/// position. The opener sets its one button with SetOneButtonType. It lists the hero's equipped
/// items; the unequip button takes the first one off.
/// </summary>
public class UnitInfoPanel : UIBasePanel
{
	public UISprite BackGround;
	public UILabel NameLbl;
	public UILabel LevelLbl;
	public UILabel AtkLbl;
	public UILabel DefLbl;
	public UILabel HpLbl;
	public GameObject OneBtn;
	public UILabel OneBtnLbl;
	public GameObject CloseBtn;
	public UILabel EquipLbl;
	public GameObject UnEquipBtn;

	// Set by openers that show another player's hero: no equipment changes.
	public bool NotEquipBtn = false;
	// Set by openers whose item links may lead away from this panel.
	public bool bGetItemLink = false;
	// Refreshes the opener's list once this panel closes.
	public System.Action SetDataCall;

	System.Action OneBtnCall;
	System.Action CloseCall;
	System.Action PrevCall;
	// When set, the button's callback deals with this panel itself.
	bool keepOpen;
	NetData.UnitData unit;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(OneBtn).onClick = (sender) =>
		{
			if (keepOpen == false)
				Close();

			if (OneBtnCall != null)
				OneBtnCall();
		};

		UIEventListener.Get(CloseBtn).onClick = (sender) =>
		{
			Close();

			if (CloseCall != null)
				CloseCall();
		};

		UIEventListener.Get(UnEquipBtn).onClick = (sender) =>
		{
			List<NetData.ItemData> items = Immortal<NetData>.instance.GetUnitEquippedItems(unit.pc_gsn);
			if (items.Count == 0)
				return;
			Singleton<WebSender>.instance.P_ITEM_UNEQUIP(items[0].item_gsn, (response) =>
			{
				if ((string)response["ecode"] == "0")
					LateInit();
			});
		};
	}

	void SetEquip()
	{
		List<NetData.ItemData> items = Immortal<NetData>.instance.GetUnitEquippedItems(unit.pc_gsn);
		List<string> names = items.ConvertAll(item => UIHelper.MakeItemName(item.item_gsn));
		EquipLbl.text = string.Join(", ", names);
		UnEquipBtn.SetActive(NotEquipBtn == false && items.Count > 0);
	}

	public override void LateInit()
	{
		base.LateInit();

		unit = (NetData.UnitData)parameters[0];
		if (parameters.Length > 1)
		{
			transform.localPosition = (Vector3)parameters[1];
		}

		UnitLowData.GradeInfo grade = LowDataMgr.GetUnitGradeData(unit.pc_id, unit.star_grade, unit.pc_awaken_type);
		NameLbl.text = LowDataMgr.GetLocale(grade.stringId).title;
		LevelLbl.text = "Lv." + DataManager.GetUnitLevel(unit.star_grade, unit.pc_exp, unit.pc_transcend_grade);

		NetData.UnitSlotData slot = NetData.UnitSlotData.CreateSlotData(unit, true);
		AtkLbl.text = slot.GetUnitStatus("Atk").ToString();
		DefLbl.text = slot.GetUnitStatus("Def").ToString();
		HpLbl.text = slot.GetUnitStatus("Hp").ToString();
		SetEquip();
	}

	public void SetOneButtonType(string btnName, System.Action callBack, bool _keepOpen = false, System.Action closeCallBack = null, System.Action prevCallBack = null)
	{
		OneBtnLbl.text = btnName;
		OneBtnCall = callBack;
		keepOpen = _keepOpen;
		CloseCall = closeCallBack;
		PrevCall = prevCallBack;
	}

	public override PrevReturnType Prev()
	{
		// The back key closes it.
		Close();

		if (PrevCall != null)
			PrevCall();
		return PrevReturnType.Not;
	}

	public override void Close()
	{
		if (SetDataCall != null)
			SetDataCall();

		base.Close();
	}
}
