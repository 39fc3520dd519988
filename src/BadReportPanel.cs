using UnityEngine;

/// <summary>
/// Opened from the review popup when the player would rather not rate the game: thanks them and
/// closes (its onClose lets UIMgr go on with its start popups).
/// </summary>
public class BadReportPanel : UIBasePanel
{
	public UILabel MsgLbl;
	public GameObject OkBtn;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(OkBtn).onClick = (sender) =>
		{
			Close();
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		MsgLbl.text = "소중한 의견 감사합니다.";
	}
}
