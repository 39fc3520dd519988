/*
 * Pause menu shown during play: it stops time when initialized and lets the player resume, open
 * the options panel, or quit the current game. curGameMode comes from the first open parameter and
 * decides whether quitting also turns off auto-start. Resuming restores time and runs
 * callOnJoystick.
 */
using System;
using UnityEngine;

public class InGamePausePanel : UIBasePanel
{
	private UIButton ContinueBtn;

	private UIButton OptionBtn;

	private UIButton OutBtn;

	private GAME_MODE curGameMode;

	public Action callOption;

	public Action callOnJoystick;

	public override void Init()
	{
		base.Init();
		Transform transform = Find<Transform>("Btn");
		ContinueBtn = UIBasePanel.Find<UIButton>(transform, "ContinueBtn");
		UIBasePanel.Find<UILabel>(ContinueBtn.transform, "Label").text = LowDataMgr.GetLocale(3001u).title;
		OutBtn = UIBasePanel.Find<UIButton>(transform, "OutBtn");
		UIBasePanel.Find<UILabel>(OutBtn.transform, "Label").text = LowDataMgr.GetLocale(3017u).title;
		OptionBtn = UIBasePanel.Find<UIButton>(transform, "OptionBtn");
		// Left empty here and filled with a fixed text in LateInit.
		UIBasePanel.Find<UILabel>(OptionBtn.transform, "Label").text = string.Empty;
		UIEventListener.Get(ContinueBtn.gameObject).onClick = OnClickContinue;
		UIEventListener.Get(OutBtn.gameObject).onClick = OnClickOut;
		UIEventListener.Get(OptionBtn.gameObject).onClick = OnClickOption;
		Time.timeScale = 0f;
    }

    public override void LateInit()
    {
        base.LateInit();
        if (parameters != null && parameters.Length > 0)
        {
            // With no parameters, curGameMode keeps its default enum value.
            curGameMode = (GAME_MODE)parameters[0];
        }
		UIBasePanel.Find<UILabel>(OptionBtn.transform, "Label").text = "게임 설정";
    }

	public override PrevReturnType Prev()
	{
		OnClickContinue(null);
		return PrevReturnType.Not;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	private void OnClickContinue(GameObject sender)
	{
		Time.timeScale = GameDefine.DefaultTimeScale;
		Close();

		if (callOnJoystick != null)
			callOnJoystick();
	}

	private void OnClickOption(GameObject sender)
	{
		// Time is restored while this panel hides. The option panel pauses time again in its own
		// LateInit, and its close callback reactivates this panel and sets timeScale back to 0.
		Time.timeScale = GameDefine.DefaultTimeScale;
		Hide();
        InGameOptionPanel io = UIMgr.Open("InGame/InGameOptionPanel").GetComponent<InGameOptionPanel>();
		io.callOnJoystick = delegate {
			this.gameObject.SetActive(true);
			Time.timeScale = 0; };
        if (callOption != null)
        {
            callOption();
			// Cleared after the call, so callOption fires only on the first trip to the options
			// panel.
			callOption = null;
        }   
	}

	private void OnClickOut(GameObject sender)
	{
		Time.timeScale = GameDefine.DefaultTimeScale;

		// Only in single mode are both the single and raid auto-start flags turned off before the
		// forced end.
		if (curGameMode == GAME_MODE.SINGLE)
		{
            SingleGameInfo.AutoStartActive = false;
            RaidGameInfo.AutoStartActive = false;
		}

        G_GameInfo._GameInfo.UserEndGame = true;
		G_GameInfo._GameInfo.ForcedGameEnd();
		Close();
	}
}
