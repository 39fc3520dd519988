using UnityEngine;

/// <summary>
/// Message box for a cash shortfall: OK runs the action that goes to the shop, cancel just closes
/// (view Popup/PopupGoShop).
/// </summary>
public class PopupGoShop : Popupbase
{
	public void SetMessage(string _message, System.Action GoShopAction)
	{
		SetMessage(_message, GoShopAction, null, "상점 가기", "취소", null);
	}
}
