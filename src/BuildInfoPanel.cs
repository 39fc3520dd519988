using UnityEngine;

/// <summary>
/// A building's info during the upgrade event, opened with the building id and its level.
/// Upgrade sends the level-up request and runs UpgradeCB when it succeeds; Close ends the event
/// through EndCB.
/// </summary>
public class BuildInfoPanel : UIBasePanel
{
	public UILabel NameLbl;
	public UILabel LevelLbl;
	public UILabel InfoLbl;
	public GameObject UpgradeBtn;
	public GameObject CloseBtn;

	public System.Action EndCB;
	public System.Action UpgradeCB;

	uint buildId;
	int buildLevel;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(UpgradeBtn).onClick = (sender) =>
		{
			Singleton<WebSender>.instance.P_BUILD_UPGRADE(buildId, (TinyJSON.Variant json) =>
			{
				if ((bool)json["success"] == false)
					return;

				buildLevel = Immortal<NetData>.instance.GetBuildData(buildId).building_level;
				SetInfo();

				if (UpgradeCB != null)
				{
					UpgradeCB();
				}
			});
		};

		UIEventListener.Get(CloseBtn).onClick = (sender) =>
		{
			if (EndCB != null)
			{
				EndCB();
			}
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		buildId = (uint)parameters[0];
		buildLevel = (int)parameters[1];
		SetInfo();
	}

	void SetInfo()
	{
		BuildLowData.DataInfo data = LowDataMgr.GetBuildData(buildId);
		NameLbl.text = LowDataMgr.GetLocale(data.stringId).title;
		LevelLbl.text = "Lv." + buildLevel;
		InfoLbl.text = LowDataMgr.GetLocale(data.infoString).desc;
		// The upgrade button goes once the building has reached its top level.
		UpgradeBtn.SetActive(buildLevel < data.maxLevel);
	}
}
