using UnityEngine;

/// <summary>
/// Message box with an OK button, an optional cancel button and a close button
/// (views Popup/PopupBase and Popup/StartPopupBase). NotClose keeps it open after OK.
/// </summary>
public class Popupbase : UIBasePanel
{
	public UILabel TitleLbl;
	public UILabel MsgLbl;
	public GameObject OkBtn;
	public UILabel OkLbl;
	public GameObject CancelBtn;
	public UILabel CancelLbl;
	public GameObject CloseBtn;

	public bool NotClose = false;

	System.Action OKAction;
	System.Action CancelAction;

	public void SetMessage(string _message, System.Action _OKAction, System.Action _CancelAction, string buttonname1, string buttonname2, string titlename)
	{
		OKAction = _OKAction;
		CancelAction = _CancelAction;

		MsgLbl.text = _message;
		TitleLbl.text = titlename != null ? titlename : "알림";
		OkLbl.text = buttonname1 != null ? buttonname1 : "확인";
		CancelLbl.text = buttonname2 != null ? buttonname2 : "취소";

		// The cancel button is shown only when there is something to cancel.
		CancelBtn.SetActive(_CancelAction != null || buttonname2 != null);

		UIEventListener.Get(OkBtn).onClick = OnClickOk;
		UIEventListener.Get(CancelBtn).onClick = OnClickCancel;
		UIEventListener.Get(CloseBtn).onClick = OnClickCancel;
	}

	void OnClickOk(GameObject sender)
	{
		if (NotClose == false)
			Close();

		if (OKAction != null)
			OKAction();
	}

	void OnClickCancel(GameObject sender)
	{
		Close();

		if (CancelAction != null)
			CancelAction();
	}

	public override PrevReturnType Prev()
	{
		// The back key works as the close button while it is shown.
		if (CloseBtn.activeSelf)
			OnClickCancel(CloseBtn);
		return PrevReturnType.Not;
	}
}
