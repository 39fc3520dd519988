using UnityEngine;

/// <summary>
/// The equipment enchant screen, opened with the item gsn and the refresh callback of the screen
/// under it (called with the item gsn after each enchant or transcend). The transcend button
/// raises the item's grade; TranscendFailCallBack runs, with this panel closed, when a transcend
/// fails. The gem button sets the first gem the account holds into an item with a gem slot.
/// </summary>
public class EquipmentEnchantPanel : UIBasePanel
{
	public System.Action TranscendFailCallBack;

	public UILabel NameLbl;
	public UILabel EnchantLbl;
	public GameObject EnchantBtn;
	public UILabel GradeLbl;
	public GameObject TranscendBtn;
	public UILabel GemLbl;
	public GameObject GemBtn;
	public GameObject CloseBtn;

	uint itemGsn;
	System.Action<uint> callBack;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(EnchantBtn).onClick = (sender) =>
		{
			Singleton<WebSender>.instance.P_ITEM_ENCHANT(itemGsn, (response) =>
			{
				if ((string)response["ecode"] != "0")
					return;

				SetItem();
				if (callBack != null)
					callBack(itemGsn);
			});
		};

		UIEventListener.Get(TranscendBtn).onClick = (sender) =>
		{
			Singleton<WebSender>.instance.P_ITEM_TRANSCEND(itemGsn, new System.Collections.Generic.List<int>(), (response) =>
			{
				if ((string)response["ecode"] != "0")
					return;

				if (EquipmentTranscendencePanel.TranscendSuccess == false)
				{
					Close();
					if (TranscendFailCallBack != null)
						TranscendFailCallBack();
					return;
				}
				SetItem();
				if (callBack != null)
					callBack(itemGsn);
			});
		};

		UIEventListener.Get(GemBtn).onClick = (sender) =>
		{
			uint gemId = HeldGem();
			if (gemId == 0)
				return;
			Singleton<WebSender>.instance.P_GEM_EQUIP(itemGsn, gemId, (response) =>
			{
				if ((string)response["ecode"] != "0")
					return;

				SetItem();
				if (callBack != null)
					callBack(itemGsn);
			});
		};

		UIEventListener.Get(CloseBtn).onClick = (sender) =>
		{
			Close();
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		itemGsn = (uint)parameters[0];
		callBack = parameters.Length > 1 ? parameters[1] as System.Action<uint> : null;
		SetItem();
	}

	void SetItem()
	{
		NetData.ItemData item = Immortal<NetData>.instance.GetItemData(itemGsn);
		NameLbl.text = UIHelper.MakeItemName(itemGsn);
		EnchantLbl.text = "+" + item.enchant_grade;
		GradeLbl.text = item.star_grade.ToString();
		GemBtn.SetActive(LowDataMgr.GetEquipmentData(item.item_id).gemSlotCnt > 0);
		GemLbl.text = item.gem_slot_1 != 0 ? LowDataMgr.GetLocale(LowDataMgr.GetItemLowdata(item.gem_slot_1).stringId).title : string.Empty;
	}

	// The first gem of the gem table the account holds, or 0.
	uint HeldGem()
	{
		foreach (uint gemId in LowDataMgr.GetGemDataDic().Keys)
		{
			NetData.MaterialItemData held = Immortal<NetData>.instance.GetMaterialItemData((int)gemId);
			if (held != null && held.cnt > 0)
				return gemId;
		}
		return 0;
	}

	public override PrevReturnType Prev()
	{
		Close();
		return PrevReturnType.Not;
	}
}
