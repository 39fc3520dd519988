using System.Linq;
using UnityEngine;
using Xunit;

// The town's buildings: tapping one opens VillagePanel's build menu, from which its upgrade event or its own
// screen (summon, prayer) runs against the server stand-in. The Town scene is not written, so the test first
// makes the objects the scene holds (the buildings' "_Position" markers, the main camera) and places the
// account's buildings with StructureMgr.BuildAll, as TownState does once the scene is loaded.
[Collection("engine")]
public class BuildingTests
{
	static NetData Net { get { return Immortal<NetData>.instance; } }

	static StructureBase PlaceTown(uint buildId)
	{
		Town.Enter();
		StructureMgr mgr = Singleton<StructureMgr, StructureBase>.instance;
		if (!mgr.CreateBuildDic.ContainsKey(buildId) || mgr.CreateBuildDic[buildId].obj == null)
		{
			foreach (string marker in new[] { "Civilization_Castle_Position", "Build_Summon_Position", "Build_Mix_Position", "Build_Training_Position", "Build_Pray_Position", "Build_Extract_Position", "Build_Magic_Position" })
			{
				if (GameObject.Find(marker) == null)
					new GameObject(marker);
			}
			// The town's screens make themselves ready first (some switch the world camera off).
			Assert.True(PlayerLoop.RunUntil(() => TownState.IsUILoad, 600));
			if (Camera.main == null)
			{
				GameObject cam = new GameObject("Main Camera");
				cam.tag = "MainCamera";
				cam.AddComponent<Camera>();
				cam.AddComponent<CameraMouseZoom>();
				cam.AddComponent<CameraScript>();
			}
			mgr.ReSet();
			mgr.BuildAll();
			// The town's start, after the camera's move, may show the day's popups over the town.
			Assert.True(PlayerLoop.RunUntil(() => mgr.IsLoadSuccess, 600));
			PlayerLoop.RunFrames(90);
			CloseDaysPopups(null);
			// An earlier test's friend showdown comes back to the friend's town (whose buildings hide these): home first.
			if (VillagePanel.curVillage == VillagePanel.eVillage.FriendMenu)
				Town.Click("VillagePanel", "FriendMenu/HomeBtn", 30);
			Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
		}
		// A tap at the screen's middle on the building's collider, set in front of the main camera: InputManager hands it on.
		StructureBase building = mgr.CreateBuildDic[buildId]._base;
		Vector3 at = building.transform.position;
		building.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 20f;
		Input.mousePosition = new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2, 0f);
		Input.mouseHeld = true;
		PlayerLoop.RunFrames(1);
		Input.mouseHeld = false;
		PlayerLoop.RunFrames(10);
		building.transform.position = at;
		VillagePanel village = UIMgr.GetUI("VillagePanel").GetComponent<VillagePanel>();
		Assert.True(village.BuildMenu.activeSelf);
		Assert.Equal(LowDataMgr.GetLocale(LowDataMgr.GetBuildData(buildId).stringId).title, village.BuildNameLbl.text);
		return building;
	}

	// Closes the popups the town's start queued, one after another (each close opens the next); seen gets each one first.
	internal static void CloseDaysPopups(System.Action<GameObject> seen)
	{
		for (int i = 0; i < 10; i++)
		{
			string name = System.Array.Find(new[] { "AttendancePanel", "EventPopup/EventProductPopup", "EventPopup/SurpriseShopPopup" }, p => UIMgr.GetUI(p) != null && UIMgr.GetUI(p).activeSelf);
			if (name == null)
				return;
			GameObject open = UIMgr.GetUI(name);
			if (seen != null)
				seen(open);
			AttendancePanel attendance = open.GetComponent<AttendancePanel>();
			UICamera.Click(attendance != null ? attendance.CloseButton : open.transform.Find("CloseBtn").gameObject);
			PlayerLoop.RunFrames(10);
		}
	}

	static void BackToTown()
	{
		Town.Click("VillagePanel", "BuildMenu/BuildCloseBtn", 10);
		Assert.True(UIMgr.GetUI("VillagePanel").GetComponent<VillagePanel>().VillageMenu.activeSelf);
	}

	[Fact]
	public void TappingTheCastleUpgradesItThroughItsInfoPanelAndRefusesWhatTheGoldDoesNotCover()
	{
		PlaceTown(1001);
		int level = Net.GetBuildData(1001).building_level;
		uint gold = Net.Gold;
		uint cost = LowDataMgr.GetBuildUpgradeData(1001, level).upGradeCost;
		Assert.True(gold >= cost, "the guest's gold covers the castle's first upgrade");

		Town.Click("VillagePanel", "BuildMenu/UpgradeBtn", 0);
		Assert.True(Immortal<UIMgr>.instance.BuildBuyEventActive);
		Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("BuildInfoPanel") != null && UIMgr.GetUI("BuildInfoPanel").GetComponent<BuildInfoPanel>().LateInitLode && Immortal<UIMgr>.instance.UICamera.enabled, 3000));
		Town.Click("BuildInfoPanel", "UpgradeBtn", 0);
		Assert.True(PlayerLoop.RunUntil(() => Net.GetBuildData(1001).building_level == level + 1, 3000));
		Assert.Equal(gold - cost, Net.Gold);
		Assert.Equal("Lv." + (level + 1), UIMgr.GetUI("BuildInfoPanel").GetComponent<BuildInfoPanel>().LevelLbl.text);

		// The next level costs more than what is left: a popup tells the shortfall and nothing is sent.
		uint next = LowDataMgr.GetBuildUpgradeData(1001, level + 1).upGradeCost;
		Assert.True(Net.Gold < next);
		Town.Click("BuildInfoPanel", "UpgradeBtn", 30);
		Assert.Equal(level + 1, Net.GetBuildData(1001).building_level);
		Assert.Equal(string.Format(LowDataMgr.GetLocale(50051).desc, next - Net.Gold), UIMgr.GetUI("Popup/PopupBase").GetComponent<Popupbase>().MsgLbl.text);
		Town.Click("Popup/PopupBase", "OkBtn", 10);

		Town.Click("BuildInfoPanel", "CloseBtn", 120);
		Assert.False(Immortal<UIMgr>.instance.BuildBuyEventActive);
		Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
		BackToTown();
	}

	static T Screen<T>(string panel) where T : UIBasePanel
	{
		Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI(panel) != null && UIMgr.GetUI(panel).GetComponent<T>().LateInitLode, 3000));
		return UIMgr.GetUI(panel).GetComponent<T>();
	}

	[Fact]
	public void TheSummonGateCallsAHeroForRubiesAndRefusesTenThatTheRubiesDoNotCover()
	{
		PlaceTown(1021);
		Town.Click("VillagePanel", "BuildMenu/EnterBtn", 0);
		UnitSummonPanel summon = Screen<UnitSummonPanel>("Summon/UnitSummonPanel");
		uint cash = Net.Cash;
		int units = Net.GetUnitDatas().Count;
		uint cost = (uint)LowDataMgr.GetConfigValue("Summon_Ruby_Cost");
		Assert.True(cash >= cost, "the guest's rubies cover one summon");

		Town.Click("Summon/UnitSummonPanel", "OneBtn", 0);
		Assert.True(PlayerLoop.RunUntil(() => Net.Cash == cash - cost, 3000));
		Assert.Equal(units + 1, Net.GetUnitDatas().Count);
		Assert.True(DataManager.GetInvenType(Net.NewGachaData.listGacha[0].userPc.pc_position, InvenType.Inven), "a summoned hero is in the inventory");
		Assert.False(Net.UnitSummonRuby);
		Assert.Equal(LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeInfo(Net.NewGachaData.listGacha[0].userPc.pc_id, 0).stringId).title, summon.ResultLbl.text);

		// Ten cost more than what is left: a popup tells the shortfall and nothing is sent.
		uint ten = (uint)LowDataMgr.GetConfigValue("Summon_Ruby_Ten_Cost");
		Town.Click("Summon/UnitSummonPanel", "TenBtn", 30);
		Assert.Equal(units + 1, Net.GetUnitDatas().Count);
		Assert.Equal(string.Format(LowDataMgr.GetLocale(50052).desc, ten - Net.Cash), UIMgr.GetUI("Popup/PopupBase").GetComponent<Popupbase>().MsgLbl.text);
		Town.Click("Popup/PopupBase", "OkBtn", 10);

		Town.Click("Summon/UnitSummonPanel", "CloseBtn", 10);
		Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
		BackToTown();
	}

	[Fact]
	public void TheAltarsFreePrayerSpinsTheWheelToTheWonSlotAndPaysItsPrize()
	{
		PlaceTown(1071);
		Town.Click("VillagePanel", "BuildMenu/EnterBtn", 0);
		Screen<HopePanel>("HopePanel");
		uint gold = Net.Gold, cash = Net.Cash;

		Town.Click("HopePanel", "GatchButton", 0);
		HopeResultPanel result = Screen<HopeResultPanel>("HopeResultPanel");
		GachaLowData.PrayInfo prize = LowDataMgr.GetPrayInfos()[BuildPray.SelectIdx];
		Assert.Equal(prize.icon, result.ItemSprite.spriteName);
		uint goldWon = prize.rewardType == (byte)RewardType.Gold ? prize.count : 0, cashWon = prize.rewardType == (byte)RewardType.Ruby ? prize.count : 0;
		Assert.Equal(gold + goldWon, Net.Gold);
		Assert.Equal(cash + cashWon, Net.Cash);
		Assert.NotEqual(0ul, Net.GetBuildData(1071).building_value_dt);

		// The day's free prayer is used: another spin only shows a popup.
		Town.Click("HopeResultPanel", "SuccessButton", 10);
		Town.Click("HopePanel", "GatchButton", 10);
		Assert.NotNull(UIMgr.GetUI("Popup/PopupBase"));
		Assert.Equal(gold + goldWon, Net.Gold);
		Assert.Equal(cash + cashWon, Net.Cash);
		Town.Click("Popup/PopupBase", "OkBtn", 10);

		Town.Click("HopePanel", "CloseButton", 10);
		Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
		BackToTown();
	}

	[Fact]
	public void TheWorkshopFusesTheRecipesHeroesForGoldIntoItsHeroAndPresentsIt()
	{
		PlaceTown(1031);
		Town.Click("VillagePanel", "BuildMenu/EnterBtn", 0);
		UnitMixPanel mix = Screen<UnitMixPanel>("UnitMixPanel");
		BuildLowData.MixRecipeInfo recipe = LowDataMgr.GetBuildMixRecipeInfos()[0];
		uint ingredient = uint.Parse(recipe.recipe[0]);
		NetData.UnitData used = mix.unitList.Where(u => u.unitData.pc_id == ingredient).OrderBy(u => u.unitData.pc_gsn).Last().unitData;
		uint gold = Net.Gold;
		Assert.True(gold >= recipe.costGold, "the guest's gold covers the recipe");

		// The recipe's tile, then its ingredient slot, whose picker lists the fitting heroes.
		Town.Click("UnitMixPanel", "List/Grid/MixContent", 10);
		Assert.Equal(recipe.costGold.ToString("#,##0"), mix.GoldPrice.text);
		Town.Click("UnitMixPanel", "Recipe/SelectItem01", 0);
		UnitMixSelectPanel picker = Screen<UnitMixSelectPanel>("SummonMix/UnitMixSelectPanel");
		UnitMixSelectContent candidate = picker.SelectContentList.Find(c => c.unitdata.pc_gsn == used.pc_gsn);
		UICamera.Click(candidate.gameObject);
		Town.Click("SummonMix/UnitMixSelectPanel", "SelectButton", 10);
		Assert.True(mix.SelectContentList[0].ItemSelectCheck);

		// Two confirmations, then the request; the made hero is presented.
		Town.Click("UnitMixPanel", "MixBtn", 10);
		Town.Click("Popup/PopupBase", "OkBtn", 10);
		Town.Click("Popup/PopupBase", "OkBtn", 0);
		AwakenDirectionPanel made = Screen<AwakenDirectionPanel>("AwakenDirectionPanel");
		Assert.Equal(gold - recipe.costGold, Net.Gold);
		Assert.Null(Net.GetUnitData(used.pc_gsn));
		Assert.Equal(recipe.id, Net.NewGachaData.listGacha[0].userPc.pc_id);
		Assert.NotNull(Net.GetUnitData(Net.NewGachaData.listGacha[0].userPc.pc_gsn));
		Assert.Equal(LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeInfo(recipe.id, 0).stringId).title, made.NameLbl.text);

		Town.Click("AwakenDirectionPanel", "OkBtn", 10);
		// The picker hid itself and still heads UIMgr's list of shown panels: the first back only hides it again.
		Town.Click("UnitMixPanel", "PanelCloseBtn", 10);
		Town.Click("UnitMixPanel", "PanelCloseBtn", 10);
		Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
		BackToTown();
	}

	[Fact]
	public void TheTrainingGroundTrainsAHeroInItsNextSlotAndHandsItBack()
	{
		PlaceTown(1041);
		Town.Click("VillagePanel", "BuildMenu/EnterBtn", 0);
		Screen<UnitTrainningPanel>("UnitTrainningPanel");
		uint gsn = 0;
		foreach (uint unit in Net.GetUnitDatas().Keys)
		{
			if (!Net.BuildTrains.Exists(t => t.pc_gsn == unit)) gsn = unit;
		}
		int trainings = Net.BuildTrains.Count;
		uint exp = Net.GetUnitData(gsn).pc_exp;

		Town.Click("UnitTrainningPanel", "List/Grid/Unit_" + gsn + "/TrainBtn", 0);
		Assert.True(PlayerLoop.RunUntil(() => Net.BuildTrains.Count == trainings + 1, 3000));
		Assert.Equal(1041u, Net.BuildTrains.Find(t => t.pc_gsn == gsn).building_id);
		PlayerLoop.RunFrames(5);
		Assert.Equal(LowDataMgr.GetLocale(104103).title, UIMgr.GetUI("UnitTrainningPanel").transform.Find("List/Grid/Unit_" + gsn + "/StateLbl").GetComponent<UILabel>().text);

		Town.Click("UnitTrainningPanel", "List/Grid/Unit_" + gsn + "/CompleteBtn", 0);
		Assert.True(PlayerLoop.RunUntil(() => Net.BuildTrains.Count == trainings, 3000));
		Assert.True(Net.GetUnitData(gsn).pc_exp > exp, "the training gives the hero its exp row's levelUpExp");

		Town.Click("UnitTrainningPanel", "CloseBtn", 10);
		Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
		BackToTown();
	}

	[Fact]
	public void TappingATownUnitShowsItsInfo()
	{
		// TownState places the town units after the buildings, which need the scene: placed here as it does.
		Town.Enter();
		uint gsn = 0;
		foreach (uint unit in Net.GetUnitDatas().Keys) gsn = unit;
		if (!Net.VillageUnitDic.ContainsKey(gsn))
			UIHelper.CreateTownUnit(gsn, new GameObject("UnitParent"));
		GameObject walker = Net.VillageUnitDic[gsn].obj;

		walker.GetComponent<InputTownUnit>().InputEvent(new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.CLICK });
		UnitInfoPanel info = Screen<UnitInfoPanel>("UnitInfoPanel");
		Assert.True(info.bGetItemLink);
		Assert.True(info.BackGround.gameObject.activeSelf);
		info.Close();
		PlayerLoop.RunFrames(5);
		Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
	}

	[Fact]
	public void BuyingABuildingPlacesItAndPresentsItInThePurchaseEvent()
	{
		PlaceTown(1001);
		BackToTown();
		Assert.Null(Net.GetBuildData(1081));
		uint gold = Net.Gold;
		BuildLowData.DataInfo data = LowDataMgr.GetBuildData(1081);

		// What the shop popup's Buy runs for a building the account doesn't hold.
		ShopPanelScrollView.BuyBuild(1081);
		Assert.True(PlayerLoop.RunUntil(() => Net.GetBuildData(1081) != null, 3000));
		Assert.Equal(gold - data.buyCost, Net.Gold);
		Assert.True(Immortal<UIMgr>.instance.BuildBuyEventActive);
		BuildBuyInfoPanel info = null;
		Assert.True(PlayerLoop.RunUntil(() => (info = Object.FindObjectOfType<BuildBuyInfoPanel>()) != null && info.gameObject.activeSelf && Immortal<UIMgr>.instance.UICamera.enabled, 3000));
		Assert.True(Singleton<StructureMgr, StructureBase>.instance.CreateBuildDic[1081].obj.activeSelf);
		Assert.Equal(LowDataMgr.GetLocale(data.stringId).title, info.NameLbl.text);

		UICamera.Click(info.OkBtn);
		Assert.True(PlayerLoop.RunUntil(() => !Immortal<UIMgr>.instance.BuildBuyEventActive, 3000));
		Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
	}

	[Fact]
	public void TheMagicStoreSellsASlotsHeroForGoldAndRefusesWhatTheGoldDoesNotCover()
	{
		PlaceTown(1051);
		Town.Click("VillagePanel", "BuildMenu/EnterBtn", 0);
		Screen<MagicShopInfoPanel>("MagicShopInfoPanel");
		Assert.True(PlayerLoop.RunUntil(() => Net.MagicStoreList.Count > 0 && UIMgr.GetUI("MagicShopInfoPanel").transform.Find("List/Grid/Slot_1") != null, 3000));
		NetData.HonorStoreInfo cheap = Net.MagicStoreList.Find(s => s.slot_number == 1);
		NetData.HonorStoreInfo dear = Net.MagicStoreList.Find(s => s.slot_number == 2);
		uint gold = Net.Gold;
		int units = Net.GetUnitDatas().Count;
		Assert.True(gold >= cheap.product_cost && gold < dear.product_cost);

		Town.Click("MagicShopInfoPanel", "List/Grid/Slot_1/BuyBtn", 0);
		Assert.True(PlayerLoop.RunUntil(() => Net.GetUnitDatas().Count == units + 1, 3000));
		Assert.Equal(gold - (uint)cheap.product_cost, Net.Gold);
		Assert.True(PlayerLoop.RunUntil(() => Net.MagicStoreList.Find(s => s.slot_number == 1).product_buy_type == 1, 3000));
		PlayerLoop.RunFrames(5);
		Assert.True(UIMgr.GetUI("MagicShopInfoPanel").transform.Find("List/Grid/Slot_1/SoldLbl").gameObject.activeSelf);

		// The second slot costs more than the gold: a popup tells the shortfall and nothing is sent.
		Town.Click("MagicShopInfoPanel", "List/Grid/Slot_2/BuyBtn", 30);
		Assert.Equal(units + 1, Net.GetUnitDatas().Count);
		Assert.Equal(string.Format(LowDataMgr.GetLocale(50051).desc, dear.product_cost - Net.Gold), UIMgr.GetUI("Popup/PopupBase").GetComponent<Popupbase>().MsgLbl.text);
		Town.Click("Popup/PopupBase", "OkBtn", 10);

		Town.Click("MagicShopInfoPanel", "CloseBtn", 10);
		Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
		BackToTown();
	}
}
