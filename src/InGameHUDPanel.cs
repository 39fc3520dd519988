using UnityEngine;

/// <summary>
/// The battle HUD of the stage, raid and world boss modes: the time left, the boss's pattern
/// messages (HUD_RAIDMSG), the dodge cool time, the party panel of the player's units and the
/// pause button.
/// </summary>
public class InGameHUDPanel : UIBasePanel
{
	public GameObject MsgInfo;
	public UILabel MsgLbl;
	public UILabel TimeLbl;
	public GameObject PauseBtn;
	public PCInfoComponent PartyInfo;

	// Seconds since the last dodge; the dodge is ready at EvasionMaxTime.
	public float EvasionTime;
	private float EvasionMaxTime;

	private float msgHideTime;

	public override void Init()
	{
		base.Init();

		// The config value is in milliseconds; the dodge is ready from the start.
		EvasionTime = EvasionMaxTime = LowDataMgr.GetConfigValue("Unit_Dodge_CoolTime") / 1000f;
		MsgInfo.SetActive(false);

		PartyInfo.Init(G_GameInfo.PlayerController);

		UIEventListener.Get(PauseBtn).onClick = (sender) =>
		{
			UIMgr.Open("InGame/InGamePausePanel", G_GameInfo.GameMode);
		};

		Singleton<EventListner>.instance.RegisterListner("HUD_RAIDMSG", SetRaidMessage);
	}

	public override void OnDestroy()
	{
		Singleton<EventListner>.instance.RemoveEvent("HUD_RAIDMSG", SetRaidMessage);
		base.OnDestroy();
	}

	void Update()
	{
		if (EvasionTime < EvasionMaxTime)
			EvasionTime = System.Math.Min(EvasionMaxTime, EvasionTime + Time.deltaTime);

		if (MsgInfo.activeSelf && msgHideTime <= Time.time)
			MsgInfo.SetActive(false);

		PartyInfo.Init(G_GameInfo.PlayerController);

		UIEventListener.Get(PauseBtn).onClick = (sender) =>
		{
			UIMgr.Open("InGame/InGamePausePanel", G_GameInfo.GameMode);
		};
	}

	// Shows the seconds left as minutes:seconds.
	public void TimeUpdate(int seconds)
	{
		seconds = System.Math.Max(0, seconds);
		TimeLbl.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
	}

	public bool OnEvasionCheck()
	{
		return EvasionTime >= EvasionMaxTime;
	}

	// Shows the message for three seconds.
	void SetRaidMessage(object msg)
	{
		MsgLbl.text = (string)msg;
		MsgInfo.SetActive(true);
		msgHideTime = Time.time + 3f;
	}
}
