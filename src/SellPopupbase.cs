using UnityEngine;

/// <summary>
/// Sell confirmation (view Popup/SellPopupbase): what is sold and what it is sold for.
/// OK closes it and runs the sale; cancel only closes it.
/// </summary>
public class SellPopupbase : UIBasePanel
{
	public enum PopupType
	{
		Unit,
	}

	public enum CostType
	{
		Gold,
	}

	public UILabel MsgLbl;
	public UILabel PriceLbl;
	public UISprite CostIcon;
	public GameObject OkBtn;
	public GameObject CancelBtn;

	System.Action OKAction;

	public void SetMessage(string msg, PopupType type, uint gsn, uint price, CostType costType, System.Action _OKAction)
	{
		OKAction = _OKAction;

		MsgLbl.text = msg;
		PriceLbl.text = price.ToString("N0");
		CostIcon.spriteName = costType.ToString();

		UIEventListener.Get(OkBtn).onClick = OnClickOk;
		UIEventListener.Get(CancelBtn).onClick = OnClickCancel;
	}

	void OnClickOk(GameObject sender)
	{
		Close();

		if (OKAction != null)
			OKAction();
	}

	void OnClickCancel(GameObject sender)
	{
		Close();
	}

	public override PrevReturnType Prev()
	{
		Close();
		return PrevReturnType.Not;
	}
}
