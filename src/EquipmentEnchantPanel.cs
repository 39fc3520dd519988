using UnityEngine;

/// <summary>
/// The equipment enchant screen, opened with the item gsn and the refresh callback of the screen
/// under it (called with the item gsn after each enchant). TranscendFailCallBack runs when a
/// transcend fails.
/// </summary>
public class EquipmentEnchantPanel : UIBasePanel
{
	public System.Action TranscendFailCallBack;

	public UILabel NameLbl;
	public UILabel EnchantLbl;
	public GameObject EnchantBtn;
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
	}

	public override PrevReturnType Prev()
	{
		Close();
		return PrevReturnType.Not;
	}
}
