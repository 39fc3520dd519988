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
			foreach (string marker in new[] { "Civilization_Castle_Position", "Build_Summon_Position", "Build_Mix_Position", "Build_Training_Position", "Build_Pray_Position" })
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
			Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
		}
		StructureBase building = mgr.CreateBuildDic[buildId]._base;
		building.InputEvent(new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.CLICK });
		PlayerLoop.RunFrames(10);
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
		Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("BuildInfoPanel") != null && UIMgr.GetUI("BuildInfoPanel").GetComponent<BuildInfoPanel>().LateInitLode && Immortal<UIMgr>.instance.UICamera.enabled, 300));
		Town.Click("BuildInfoPanel", "UpgradeBtn", 0);
		Assert.True(PlayerLoop.RunUntil(() => Net.GetBuildData(1001).building_level == level + 1, 300));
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
}
