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

	// The account's part of the screen; a click shows the account's level and buffs.
	public GameObject AccountGroup;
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
	public GameObject MailBtn;
	public GameObject GuildBtn;
	public GameObject FriendBtn;
	public GameObject MissionBtn;
	public GameObject ChatBtn;
	public GameObject RaidBtn;
	public GameObject WorldBossBtn;
	public GameObject InfiniteBtn;
	public GameObject PvpBtn;
	public GameObject ArenaBtn;
	public GameObject HonorBtn;
	public GameObject SparringBtn;
	public GameObject QuarryBtn;

	public GameObject BuildMenu;
	public UILabel BuildNameLbl;
	public UILabel BuildLevelLbl;
	public GameObject UpgradeBtn;
	public GameObject EnterBtn;
	public GameObject BuildCloseBtn;

	public GameObject FriendMenu;
	public GameObject HomeBtn;
	public GameObject ShowdownBtn;

	uint buildId;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(AccountGroup).onClick = (sender) =>
		{
			UIMgr.Open("AccountBuffPanel");
		};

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

		UIEventListener.Get(MailBtn).onClick = (sender) =>
		{
			UIMgr.GoToMail();
		};

		// The guild's screen: the player's own guild once the server names one, else the create/join/search screen.
		UIEventListener.Get(GuildBtn).onClick = (sender) =>
		{
			Singleton<WebSender>.instance.P_GUILD_INFO((response) =>
			{
				if ((string)response["ecode"] != "0")
					return;
				UIMgr.Open(Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position == 0 ? "Guild/GuildPanel" : "Guild/MyGuildPanel");
			});
		};

		UIEventListener.Get(FriendBtn).onClick = (sender) =>
		{
			UIMgr.GoToFriendPanel();
		};

		UIEventListener.Get(MissionBtn).onClick = (sender) =>
		{
			UIMgr.GoToMission();
		};

		UIEventListener.Get(ChatBtn).onClick = (sender) =>
		{
			UIMgr.Open("Chatting/ChattingPanel");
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

		UIEventListener.Get(PvpBtn).onClick = (sender) =>
		{
			UIMgr.Open("Pvp/PvpPanel", PvpPanel.PvpMode.PVP);
		};

		UIEventListener.Get(ArenaBtn).onClick = (sender) =>
		{
			UIMgr.Open("Pvp/PvpPanel", PvpPanel.PvpMode.Arena);
		};

		UIEventListener.Get(HonorBtn).onClick = (sender) =>
		{
			UIMgr.Open("Pvp/PvpPanel", PvpPanel.PvpMode.Honor);
		};

		UIEventListener.Get(SparringBtn).onClick = (sender) =>
		{
			UIMgr.Open("Sparring/SparringPanel");
		};

		UIEventListener.Get(QuarryBtn).onClick = (sender) =>
		{
			UIMgr.GoToQuarry();
		};

		UIEventListener.Get(UpgradeBtn).onClick = (sender) =>
		{
			Immortal<UIMgr>.instance.SetBuildUpgradeEvent(buildId, false);
		};

		// Enters the building's own screen: summon (1021), fusion (1031), training (1041), magic store (1051), prayer (1071).
		UIEventListener.Get(EnterBtn).onClick = (sender) =>
		{
			switch (buildId)
			{
				case 1021: UIMgr.GoToSummonPanel(); break;
				case 1031: Hide(); UIMgr.Open("UnitMixPanel"); break;
				case 1041: UIMgr.GoToTraining(); break;
				case 1051: Hide(); UIMgr.Open("MagicShopInfoPanel"); break;
				case 1071: Hide(); UIMgr.Open("HopePanel"); break;
			}
		};

		// Leaving a building's menu drops its selection mark and goes back to the village menu.
		UIEventListener.Get(BuildCloseBtn).onClick = (sender) =>
		{
			Singleton<StructureMgr, StructureBase>.instance.DestroySelectFx();
			Show(eVillage.VillageMenu);
		};

		// Leaving a friend's town builds the player's own buildings again.
		UIEventListener.Get(HomeBtn).onClick = (sender) =>
		{
			Immortal<NetData>.instance.friendVisitInfo.Clear();
			Show(eVillage.VillageMenu);
			Singleton<StructureMgr, StructureBase>.instance.BuildAll();
		};

		// A showdown with the friend whose town is shown: the friend's first five units (FriendPvpInfo) against the
		// player's PvP deck, else the player's first five units; PVPGameInfo comes back to the friend's town at its end.
		UIEventListener.Get(ShowdownBtn).onClick = (sender) =>
		{
			NetData netData = Immortal<NetData>.instance;
			if (netData.pvpDeckList.Count == 0)
				netData.pvpDeckList = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Take(netData.GetUnitDatas().Keys, 5));
			Singleton<WebSender>.instance.P_FRIEND_PVPINFO(UIHelper.SelectFriendUserKey, (info) =>
			{
				if ((string)info["ecode"] != "0")
					return;
				Singleton<WebSender>.instance.P_FRIEND_PVPSTART((start) =>
				{
					if ((string)start["ecode"] != "0")
						return;
					PVPGameInfo.PvpType = ePVPTYPE.FRIEND_PVP;
					Immortal<SceneManager>.instance.ActionEvent(_ACTION.PLAY_PVP);
				});
			});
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
		FriendMenu.SetActive(curVillage == eVillage.FriendMenu);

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
		// In a friend's town the name and level are the friend's.
		if (curVillage == eVillage.FriendMenu)
		{
			NicknameLbl.text = netData.friendVisitInfo.accountInfo.nickname;
			LevelLbl.text = "Lv." + DataManager.GetAccountLevel(netData.friendVisitInfo.accountInfo.account_exp);
		}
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
		EnterBtn.SetActive(buildId == 1021 || buildId == 1031 || buildId == 1041 || buildId == 1051 || buildId == 1071);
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
