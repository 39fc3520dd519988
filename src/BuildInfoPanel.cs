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

		// An upgrade the gold (or, for a ruby building, the rubies) doesn't cover shows the shortfall and sends nothing.
		UIEventListener.Get(UpgradeBtn).onClick = (sender) =>
		{
			bool ruby = LowDataMgr.GetBuildData(buildId).buyCostType == 2;
			uint cost = LowDataMgr.GetBuildUpgradeData(buildId, buildLevel).upGradeCost;
			uint held = ruby ? Immortal<NetData>.instance.Cash : Immortal<NetData>.instance.Gold;
			if (held < cost)
			{
				Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(ruby ? 50052u : 50051u).desc, cost - held));
				return;
			}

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
