using UnityEngine;

/// <summary>
/// Asks whether to quit, opened by the back key in the village. OK quits; Cancel hides it and
/// clears UIMgr's EndGameUI, as the second back key does.
/// </summary>
public class GameEndPanel : UIBasePanel
{
	public UILabel MsgLbl;
	public GameObject OkBtn;
	public GameObject CancelBtn;

	// Loads the view once the assets are in (Resources keeps it), so the back key opens it at once.
	public static void DataLoad()
	{
		Resources.Load("UI/GameEndPanel");
	}

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(OkBtn).onClick = (sender) =>
		{
			Application.Quit();
		};

		UIEventListener.Get(CancelBtn).onClick = (sender) =>
		{
			Hide();
			Immortal<UIMgr>.instance.EndGameUI = null;
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		MsgLbl.text = "게임을 종료하시겠습니까?";
	}
}
