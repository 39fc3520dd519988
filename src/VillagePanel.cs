using UnityEngine;

/// <summary>
/// The town's main screen, with the account's nickname, level and assets. Opened with the menu to
/// show: the village menu, a building's menu (with the building id) or a friend's town.
/// </summary>
public class VillagePanel : UIBasePanel
{
	public enum eVillage
	{
		VillageMenu,
		BuildMenu,
		FriendMenu,
	}

	// The menu shown last; the town's buildings read it.
	public static eVillage curVillage = eVillage.VillageMenu;

	public UILabel NicknameLbl;
	public UILabel LevelLbl;
	public UILabel GoldLbl;
	public UILabel CashLbl;

	public GameObject VillageMenu;
	public GameObject BattleBtn;
	public GameObject UnitBtn;
	public GameObject InventoryBtn;
	public GameObject ShopBtn;
	public GameObject CollectionBtn;
	public GameObject OptionBtn;
	public GameObject RaidBtn;
	public GameObject WorldBossBtn;
	public GameObject InfiniteBtn;

	public GameObject BuildMenu;
	public UILabel BuildNameLbl;
	public UILabel BuildLevelLbl;
	public GameObject UpgradeBtn;
	public GameObject BuildCloseBtn;

	uint buildId;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(BattleBtn).onClick = (sender) =>
		{
			Hide();
			UIMgr.Open("MapSelectPanel");
		};

		UIEventListener.Get(UnitBtn).onClick = (sender) =>
		{
			UIMgr.GoToUnitManagement(UnitManagerPanel.PanelType.None);
		};

		UIEventListener.Get(InventoryBtn).onClick = (sender) =>
		{
			UIMgr.GoToInventory();
		};

		UIEventListener.Get(ShopBtn).onClick = (sender) =>
		{
			UIMgr.GoToShop(ShopType.Cash, ShopCashType.Gold);
		};

		UIEventListener.Get(CollectionBtn).onClick = (sender) =>
		{
			UIMgr.GoToCollection();
		};

		UIEventListener.Get(OptionBtn).onClick = (sender) =>
		{
			UIMgr.GoToGameOption();
		};

		UIEventListener.Get(RaidBtn).onClick = (sender) =>
		{
			Immortal<NetData>.instance.curRaidType = eRaidType.Main;
			UIMgr.Open("Raid/RaidPanel", Immortal<NetData>.instance.curRaidType, false);
		};

		UIEventListener.Get(WorldBossBtn).onClick = (sender) =>
		{
			UIMgr.Open("WorldBoss/WorldBossSelectPanel");
		};

		UIEventListener.Get(InfiniteBtn).onClick = (sender) =>
		{
			UIMgr.Open("InfiniteTop/InfiniteTopPanel");
		};

		UIEventListener.Get(UpgradeBtn).onClick = (sender) =>
		{
			Immortal<UIMgr>.instance.SetBuildUpgradeEvent(buildId, false);
		};

		// Leaving a building's menu drops its selection mark and goes back to the village menu.
		UIEventListener.Get(BuildCloseBtn).onClick = (sender) =>
		{
			Singleton<StructureMgr, StructureBase>.instance.DestroySelectFx();
			Show(eVillage.VillageMenu);
		};

		Singleton<EventListner>.instance.RegisterListner("OnUpdateAssets", OnUpdateAssets);
	}

	public override void LateInit()
	{
		base.LateInit();

		curVillage = parameters.Length > 0 ? (eVillage)parameters[0] : eVillage.VillageMenu;
		buildId = parameters.Length > 1 ? (uint)parameters[1] : 0;

		VillageMenu.SetActive(curVillage == eVillage.VillageMenu);
		BuildMenu.SetActive(curVillage == eVillage.BuildMenu);

		SetAccountInfo();
		if (curVillage == eVillage.BuildMenu)
		{
			SetBuildInfo();
		}

		UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Village);
	}

	void SetAccountInfo()
	{
		NetData netData = Immortal<NetData>.instance;
		NicknameLbl.text = netData.Nickname;
		LevelLbl.text = "Lv." + netData.UserLevel;
		GoldLbl.text = netData.Gold.ToString("N0");
		CashLbl.text = netData.Cash.ToString("N0");
	}

	void SetBuildInfo()
	{
		BuildLowData.DataInfo data = LowDataMgr.GetBuildData(buildId);
		int level = Immortal<NetData>.instance.GetBuildData(buildId).building_level;

		BuildNameLbl.text = LowDataMgr.GetLocale(data.stringId).title;
		BuildLevelLbl.text = "Lv." + level;
		// A building at its top level can't be upgraded.
		UpgradeBtn.SetActive(level < data.maxLevel);
	}

	void OnUpdateAssets(object obj)
	{
		SetAccountInfo();
	}

	public override void OnDestroy()
	{
		Singleton<EventListner>.instance.RemoveEvent("OnUpdateAssets", OnUpdateAssets);
		base.OnDestroy();
	}
}
