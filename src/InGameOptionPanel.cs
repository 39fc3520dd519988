/*
 * Builds an in-game options screen with four on/off rows, each tied to an eGameOption value. Each
 * row is a GameObject in Option with a "Lbl" label and "OnBtn"/"OffBtn" children, and each of
 * those buttons holds its own "Lbl" and a "Back" highlight. Init fills in localized text and binds
 * each button to a handler. LateInit then replays every stored option value through those same
 * handlers so the highlights match the saved settings, and then freezes time. Closing restores the
 * default time scale and runs callOnJoystick so whoever opened the panel can resume.
 */
using System;
using UnityEngine;

public class InGameOptionPanel : UIBasePanel
{
	private enum eToggleType
	{
		On,
		Off
	}

    public UIScrollView ScrollView;
	public UIGrid Grid;
	/// <summary>
	/// Must hold at least four rows in the order background sound, effect sound, chat, game
	/// performance, because Init, LateInit and every handler index 0 to 3 directly.
	/// </summary>
	public GameObject[] Option;
	public GameObject closeBtn;
	/// <summary>
	/// Invoked after the panel closes through the close button or Prev; the pause panel sets it so
	/// that it can reactivate itself and pause time again.
	/// </summary>
	public Action callOnJoystick;

	public override void Init()
	{
		base.Init();
		// The close button and Prev share OnClickContinue, so time is restored and the callback
		// runs whichever way the panel is left.
		UIEventListener.Get(closeBtn).onClick = OnClickContinue;
		Option[0].transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8034u).title;
		Option[0].transform.FindChild("OnBtn").transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8039u).title;
		Option[0].transform.FindChild("OffBtn").transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8040u).title;
		UIEventListener.Get(Option[0].transform.FindChild("OnBtn").gameObject).onClick = onClickBgmOn;
		UIEventListener.Get(Option[0].transform.FindChild("OffBtn").gameObject).onClick = onClickBgmOff;
		Option[1].transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8035u).title;
		Option[1].transform.FindChild("OnBtn").transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8039u).title;
		Option[1].transform.FindChild("OffBtn").transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8040u).title;
		UIEventListener.Get(Option[1].transform.FindChild("OnBtn").gameObject).onClick = onClickSfxOn;
		UIEventListener.Get(Option[1].transform.FindChild("OffBtn").gameObject).onClick = onClickSfxOff;
		Option[2].transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8036u).title;
		Option[2].transform.FindChild("OnBtn").transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8039u).title;
		Option[2].transform.FindChild("OffBtn").transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8040u).title;
		UIEventListener.Get(Option[2].transform.FindChild("OnBtn").gameObject).onClick = onClickChatOn;
		UIEventListener.Get(Option[2].transform.FindChild("OffBtn").gameObject).onClick = onClickChatOff;

		Option[3].transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8057u).title;
		Option[3].transform.FindChild("OnBtn").transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8040u).title;
		Option[3].transform.FindChild("OffBtn").transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(8039u).title;
		UIEventListener.Get(Option[3].transform.FindChild("OnBtn").gameObject).onClick = onClickGamePerformanceOn;
		UIEventListener.Get(Option[3].transform.FindChild("OffBtn").gameObject).onClick = onClickGamePerformanceOff;
	}

	/// <summary>
	/// Back navigation goes through the same close path, so time is restored and callOnJoystick
	/// still runs.
	/// </summary>
	public override PrevReturnType Prev()
	{
		OnClickContinue(null);
		return PrevReturnType.Not;
	}

	private void OnClickContinue(GameObject sender)
	{
		// Restored before Close because LateInit set timeScale to 0 while the panel was open.
		Time.timeScale = GameDefine.DefaultTimeScale;
		Close();

		if (callOnJoystick != null)
			callOnJoystick();
	}

	public override void LateInit()
	{
		base.LateInit();
		// Enabled briefly so ResetPosition can snap the content back to its start. Scrolling then
		// stays on only with more than four rows; with exactly four, Option.Length > 4 is false
		// and the list stays fixed.
		ScrollView.enabled = true;
		ScrollView.ResetPosition();
        ScrollView.enabled = Option.Length > 4;
		// Passing null as the sender reuses the click handlers to draw the stored state. They also
		// write the same value back, which leaves the option unchanged.
		if (DataManager.GetGameOption(eGameOption.BackGroundSound) == true)
			onClickBgmOn(null);
		else
			onClickBgmOff(null);

		if (DataManager.GetGameOption(eGameOption.FxSound) == true)
			onClickSfxOn(null);
		else
			onClickSfxOff(null);

		if (DataManager.GetGameOption(eGameOption.ChattingMsgView) == true)
			onClickChatOn(null);
		else
			onClickChatOff(null);

		if (DataManager.GetGameOption(eGameOption.GamePerformance) == true)
			onClickGamePerformanceOn(null);
		else
			onClickGamePerformanceOff(null);

		// Pauses gameplay while the panel is shown; OnClickContinue undoes this on close.
		Time.timeScale = 0;
	}

	/// <summary>
	/// After each handler exactly one of the row's two Back highlights is active, and the matching
	/// value has been saved through DataManager.
	/// </summary>
	private void onClickBgmOn(GameObject sender)
	{
		Option[0].transform.FindChild("OnBtn").transform.FindChild("Back").gameObject.SetActive(true);
		Option[0].transform.FindChild("OffBtn").transform.FindChild("Back").gameObject.SetActive(false);
		DataManager.SetGameOption(eGameOption.BackGroundSound, true);
	}

	private void onClickBgmOff(GameObject sender)
	{
		Option[0].transform.FindChild("OnBtn").transform.FindChild("Back").gameObject.SetActive(false);
		Option[0].transform.FindChild("OffBtn").transform.FindChild("Back").gameObject.SetActive(true);
		DataManager.SetGameOption(eGameOption.BackGroundSound, false);
	}


	private void onClickSfxOn(GameObject sender)
	{
		Option[1].transform.FindChild("OnBtn").transform.FindChild("Back").gameObject.SetActive(true);
		Option[1].transform.FindChild("OffBtn").transform.FindChild("Back").gameObject.SetActive(false);
		DataManager.SetGameOption(eGameOption.FxSound, true);
	}

	private void onClickSfxOff(GameObject sender)
	{
		Option[1].transform.FindChild("OnBtn").transform.FindChild("Back").gameObject.SetActive(false);
		Option[1].transform.FindChild("OffBtn").transform.FindChild("Back").gameObject.SetActive(true);
		DataManager.SetGameOption(eGameOption.FxSound, false);
	}


	private void onClickChatOn(GameObject sender)
	{
		Option[2].transform.FindChild("OnBtn").transform.FindChild("Back").gameObject.SetActive(true);
		Option[2].transform.FindChild("OffBtn").transform.FindChild("Back").gameObject.SetActive(false);
		DataManager.SetGameOption(eGameOption.ChattingMsgView, true);
	}

	private void onClickChatOff(GameObject sender)
	{
		Option[2].transform.FindChild("OnBtn").transform.FindChild("Back").gameObject.SetActive(false);
		Option[2].transform.FindChild("OffBtn").transform.FindChild("Back").gameObject.SetActive(true);
		DataManager.SetGameOption(eGameOption.ChattingMsgView, false);
	}

	/// <summary>
	/// The performance row follows the same pattern as the others, using Option[3] and
	/// eGameOption.GamePerformance.
	/// </summary>
	private void onClickGamePerformanceOn(GameObject sender)
	{
		Option[3].transform.FindChild("OnBtn").transform.FindChild("Back").gameObject.SetActive(true);
		Option[3].transform.FindChild("OffBtn").transform.FindChild("Back").gameObject.SetActive(false);
		DataManager.SetGameOption(eGameOption.GamePerformance, true);
	}

	private void onClickGamePerformanceOff(GameObject sender)
	{
        Option[3].transform.FindChild("OnBtn").transform.FindChild("Back").gameObject.SetActive(false);
        Option[3].transform.FindChild("OffBtn").transform.FindChild("Back").gameObject.SetActive(true);
		DataManager.SetGameOption(eGameOption.GamePerformance, false);
	}
}
