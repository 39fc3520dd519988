using UnityEngine;

/// <summary>
/// Message box with three buttons, each closing it and running its own action
/// (view Popup/PopupThreeBtn).
/// </summary>
public class PopupThreeBtn : UIBasePanel
{
	public UILabel TitleLbl;
	public UILabel MsgLbl;
	public GameObject[] Btns = new GameObject[3];
	public UILabel[] BtnLbls = new UILabel[3];
	public GameObject CloseBtn;

	System.Action[] calls = new System.Action[3];
	System.Action closeCall;

	public void SetMessage(string msg, System.Action call1, System.Action call2, System.Action call3,
							string btnName1, string btnName2, string btnName3, string titleName)
	{
		calls[0] = call1;
		calls[1] = call2;
		calls[2] = call3;

		string[] names = { btnName1, btnName2, btnName3 };

		MsgLbl.text = msg;
		TitleLbl.text = titleName != null ? titleName : "알림";
		for (int i = 0; i < Btns.Length; i++)
		{
			if (names[i] != null)
				BtnLbls[i].text = names[i];
			UIEventListener.Get(Btns[i]).onClick = OnClickBtn;
		}
		UIEventListener.Get(CloseBtn).onClick = OnClickClose;
	}

	// For the review prompt: closing it counts as the third answer ("later").
	public void ReviewPopupCheck()
	{
		closeCall = calls[2];
	}

	void OnClickBtn(GameObject sender)
	{
		int idx = System.Array.IndexOf(Btns, sender);
		Close();

		if (calls[idx] != null)
			calls[idx]();
	}

	void OnClickClose(GameObject sender)
	{
		Close();

		if (closeCall != null)
			closeCall();
	}

	public override PrevReturnType Prev()
	{
		OnClickClose(CloseBtn);
		return PrevReturnType.Not;
	}
}
