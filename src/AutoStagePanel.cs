using UnityEngine;

/// <summary>
/// Turns the repeat mode on or off: with AUTO the stage mode's auto start, with AUTO_RAID the
/// raid's auto start and its automatic energy purchase. Closing hides it and runs EndCallBack.
/// </summary>
public class AutoStagePanel : UIBasePanel
{
	public GAME_MODE _GAMEMODE = GAME_MODE.AUTO_RAID;
	public System.Action EndCallBack;

	public GameObject AutoStartBtn;
	public UILabel AutoStartLbl;
	public GameObject EnergyBuyBtn;
	public UILabel EnergyBuyLbl;
	public GameObject CloseBtn;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(AutoStartBtn).onClick = (sender) =>
		{
			if (_GAMEMODE == GAME_MODE.AUTO)
				SingleGameInfo.AutoStartActive = !SingleGameInfo.AutoStartActive;
			else
				RaidGameInfo.AutoStartActive = !RaidGameInfo.AutoStartActive;
			Refresh();
		};

		UIEventListener.Get(EnergyBuyBtn).onClick = (sender) =>
		{
			RaidGameInfo.AutoEnergyBuyActive = !RaidGameInfo.AutoEnergyBuyActive;
			Refresh();
		};

		UIEventListener.Get(CloseBtn).onClick = (sender) =>
		{
			Hide();
			if (EndCallBack != null)
				EndCallBack();
		};
	}

	public override void LateInit()
	{
		base.LateInit();
		Refresh();
	}

	void Refresh()
	{
		bool raid = _GAMEMODE != GAME_MODE.AUTO;
		bool autoStart = raid ? RaidGameInfo.AutoStartActive : SingleGameInfo.AutoStartActive;

		AutoStartLbl.text = "반복 모드 " + (autoStart ? "ON" : "OFF");
		EnergyBuyLbl.text = "에너지 자동 구매 " + (RaidGameInfo.AutoEnergyBuyActive ? "ON" : "OFF");
		EnergyBuyBtn.SetActive(raid);
	}
}
