using UnityEngine;

// What UIMgr.OpenPopup shows: a notice (Popup/PopupBase) or a purchase (Popup/PopupPanel).
public enum ePopupType
{
	NOTICE,
	ASSETBUY,
	EQUIPBUY,
	ITEMBUY,
	UNITBUY,
}

/// <summary>
/// Purchase confirmation (view Popup/PopupPanel): the goods, their price and what pays for them.
/// OK answers true and cancel false, both closing the popup.
/// </summary>
public class PopupPanel : UIBasePanel
{
	public UILabel NameLbl;
	public UILabel PriceLbl;
	public UISprite CostIcon;
	public GameObject OkBtn;
	public GameObject CancelBtn;

	System.Action<bool> OKAction;

	// Buying an asset (type) paid with BuyType.
	public void SetMessage(eAssetType type, string name, int value, eAssetType BuyType, System.Action<bool> _OKAction)
	{
		Setup(name, value, BuyType, _OKAction);
	}

	// Buying an item, equipment or unit (ItemIdx of Grade) paid with BuyType.
	public void SetMessage(ePopupType type, string Itemname, int price, uint ItemIdx, eAssetType BuyType, int Grade, System.Action<bool> _OKAction)
	{
		Setup(Itemname, price, BuyType, _OKAction);
	}

	void Setup(string name, int price, eAssetType BuyType, System.Action<bool> _OKAction)
	{
		OKAction = _OKAction;

		NameLbl.text = name;
		PriceLbl.text = price.ToString();
		CostIcon.spriteName = BuyType.ToString();

		UIEventListener.Get(OkBtn).onClick = (GameObject sender) => Answer(true);
		UIEventListener.Get(CancelBtn).onClick = (GameObject sender) => Answer(false);
	}

	void Answer(bool ok)
	{
		Close();

		if (OKAction != null)
			OKAction(ok);
	}

	public override PrevReturnType Prev()
	{
		Answer(false);
		return PrevReturnType.Not;
	}
}
