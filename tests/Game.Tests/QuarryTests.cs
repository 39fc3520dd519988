using System;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The quarry: from the town's mine the player takes a free floor by an expedition (paid with energy) against
// the guards the server names, the battle runs in the PvP state, its result is sent and shown; a held floor
// is harvested; the town comes back.
[Collection("engine")]
public class QuarryTests
{
	static NetData Net { get { return Immortal<NetData>.instance; } }

	// Opens the own mine, picks the floor's expedition and the team (every unit the grid lists, up to three).
	static void SetExpedition(int floor)
	{
		Town.Click("VillagePanel", "VillageMenu/QuarryBtn");
		Town.Click("QuarryPanel", "Floor" + floor + "/StartBtn");
		Transform grid = UIMgr.GetUI("QuarrySettingPanel").transform.Find("ScrollView/Grid");
		for (int i = 0; i < grid.childCount && i < 3; i++)
		{
			if (grid.GetChild(i).gameObject.activeSelf)
				UICamera.Click(grid.GetChild(i).gameObject);
		}
		PlayerLoop.RunFrames(5);
	}

	[Fact]
	public void AnExpeditionIsPaidFoughtShownAndAWonFloorIsHarvested()
	{
		Town.Enter();
		double energy = Net.Energy;
		Net.ClearTargetUnitDatas();
		SetExpedition(1);
		// The floor's guard the server names stands in the enemy slot.
		Assert.NotEqual(0u, UIMgr.GetUI("QuarrySettingPanel").transform.Find("EnermyRoot1").GetComponent<DeffenseSlot>().unitGsn);
		Town.Click("QuarrySettingPanel", "StartButton", 1);
		Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo is PVPGameInfo && G_GameInfo.GameInfo.GameLive, 600));
		Assert.Equal(ePVPTYPE.MINE, PVPGameInfo.PvpType);
		Assert.Equal(energy - LowDataMgr.GetConfigValue("Build_Mine_Energy_Cost"), Net.Energy);
		Assert.NotEmpty(((PVPGameInfo)G_GameInfo.GameInfo).GetEnemyPlayerController().Units);

		Assert.True(PlayerLoop.RunUntil(() => Town.Shown("MineRewardPanel"), 20000));
		// A won battle holds the floor.
		bool won = Net.MineInfoDic.ContainsKey(1);
		Assert.Equal(won ? string.Format(LowDataMgr.GetLocale(5112).desc, 1) : LowDataMgr.GetLocale(5117).desc,
			UIMgr.GetUI("MineRewardPanel").transform.Find("InfoLabel").GetComponent<UILabel>().text);
		Town.Click("MineRewardPanel", "ExitBtn", 1);
		Town.Back();

		// A held floor offers the harvest instead of the expedition.
		Town.Click("VillagePanel", "VillageMenu/QuarryBtn");
		Transform floor1 = UIMgr.GetUI("QuarryPanel").transform.Find("Floor1");
		Assert.Equal(won, floor1.Find("HarvestBtn").gameObject.activeSelf);
		Assert.Equal(!won, floor1.Find("StartBtn").gameObject.activeSelf);
		if (won)
		{
			ulong before = Net.MineInfoDic[1].last_harvest_dt;
			Town.Click("QuarryPanel", "Floor1/HarvestBtn");
			Assert.True(Net.MineInfoDic[1].last_harvest_dt >= before);
		}
		Town.Click("QuarryPanel", "CloseBtn");
	}

	// The raid screen flies the town's camera to the mine building; the Town scene is not written, so the test
	// makes the camera and stands an object in for the selected building.
	[Fact]
	public void ARaidMatchesAnotherAccountsMinePaysATicketAndShowsTheLoot()
	{
		Town.Enter();
		if (Camera.main == null)
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
		}
		GameObject selected = StructureBase.SelectBuild;
		StructureBase.SelectBuild = new GameObject("Build_Mine");

		Town.Click("VillagePanel", "VillageMenu/QuarryBtn");
		Town.Click("QuarryPanel", "RaidBtn");
		uint before = Net.Gold, price = LowDataMgr.GetBuildMineMatchPrice(Net.MineMatchCount);
		Town.Click("MineStartPanel", "SeachButton");
		// The search takes its price.
		Assert.Equal(before - price, Net.Gold);
		Assert.NotEqual(Net.Nickname, Net.MatchTargetName);
		Assert.True(Net.MatchMineInfoDic.ContainsKey(1));
		Assert.True(UIMgr.GetUI("QuarryPanel").transform.Find("Floor1/StartBtn").gameObject.activeSelf);
		Assert.False(UIMgr.GetUI("QuarryPanel").transform.Find("Floor2/StartBtn").gameObject.activeSelf);

		int tickets = Net.GetDailyTicket(DailyTicketType.Mine).daily_ticket_cnt;
		uint gold = Net.Gold;
		Town.Click("QuarryPanel", "Floor1/StartBtn");
		Transform grid = UIMgr.GetUI("QuarrySettingPanel").transform.Find("ScrollView/Grid");
		for (int i = 0; i < 3; i++)
			UICamera.Click(grid.GetChild(i).gameObject);
		Town.Click("QuarrySettingPanel", "StartButton", 1);
		Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo is PVPGameInfo && G_GameInfo.GameInfo.GameLive, 600));
		Assert.Equal(ePVPTYPE.MINE_MATCH, PVPGameInfo.PvpType);
		Assert.Equal(tickets - 1, Net.GetDailyTicket(DailyTicketType.Mine).daily_ticket_cnt);

		Assert.True(PlayerLoop.RunUntil(() => Town.Shown("MineMatchRewardPanel"), 20000));
		Assert.Equal(gold + Net.MatchMingLootAssetInfo.loot_gold_value, Net.Gold);
		Town.Click("MineMatchRewardPanel", "ExitBtn", 1);
		Town.Back();
		StructureBase.SelectBuild = selected;
	}

	// A won raid (a revenge on data/account.json's Arden, u1) pays what Arden's floor 1 made since its last harvest,
	// by the raid screen's estimate: the ruby as cash, the diamond as sapphire and the essence as its material.
	[Fact]
	public void AWonRaidPaysTheFloorsRubyDiamondAndEssence()
	{
		Town.Enter();
		bool started = false, ended = false;
		Singleton<WebSender>.instance.BUILD_MINE_MATCH(true, 1, "u1", json => Singleton<WebSender>.instance.BUILD_MINE_MATCHSTART(1, new long[] { 1 }, start => started = true));
		Assert.True(PlayerLoop.RunUntil(() => started, 600));
		NetData.MineInfo mine = Net.MatchMineInfoDic[1];
		BuildLowData.MineInfo row = LowDataMgr.GetBuildMineInfo(mine.mine_id);
		uint cash = Net.Cash, sapphire = Net.userInfo.sapphire;
		Singleton<WebSender>.instance.BUILD_MINE_MATCHRESULT(true, 1f, json => ended = true);
		Assert.True(PlayerLoop.RunUntil(() => ended, 600));
		double seconds = Immortal<TimeMgr>.instance.RealTime - mine.last_harvest_dt / 1000.0;
		Assert.Equal(cash + Math.Min((uint)(seconds / mine.ruby_prod_value), row.rubyMakeMax), Net.Cash);
		Assert.Equal(sapphire + Math.Min((uint)(seconds / mine.diamond_prod_value), row.diaMakeMax), Net.userInfo.sapphire);
		Assert.Equal(Math.Min((uint)(seconds / mine.essence_prod_value), row.itemMakeMax), (uint)(Net.GetMaterialItemData((int)mine.essence_id)?.cnt ?? 0));
	}

	// A new account's history is empty. Once another account (on its own connection, which holds a floor too)
	// raided the own floor, the history lists that raid; its revenge matches that raider's mine once, and a second
	// start of a mine battle while one runs is refused by the server.
	[Fact]
	public void ALostDefenceIsRevengedOnceAndASecondStartIsRefused()
	{
		Town.Enter();
		Town.Click("VillagePanel", "VillageMenu/QuarryBtn");
		Town.Click("QuarryPanel", "HistoryBtn");
		Assert.True(UIMgr.GetUI("QuarryHistoryPanel").GetComponent<QuarryHistoryPanel>().NotStrLabel.gameObject.activeSelf);
		Town.Click("QuarryHistoryPanel", "CloseButton");
		Town.Click("QuarryPanel", "CloseBtn");
		bool held = false;
		Singleton<WebSender>.instance.BUILD_MINE_START(1, new long[] { 1 }, json => Singleton<WebSender>.instance.BUILD_MINE_RESULT(true, 1f, res => held = true));
		Assert.True(PlayerLoop.RunUntil(() => held, 600));
		var raider = new HttpClient(new HttpClientHandler { UseProxy = false, CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Auth.ActionUrl) };
		foreach (string call in new[] { "/user/join {\"platform_id\":\"raider\",\"nickname\":\"Raider\"}", "/mine/take/start {\"floor_number\":1}", "/mine/take/end {\"win\":true}",
			"/mine/pvp/match {\"revenge\":true,\"userkey\":\"" + Net.accountinfo.userkey + "\"}", "/mine/pvp/start {\"floor_number\":1}", "/mine/pvp/end {\"win\":true}" })
			Assert.Contains("\"ecode\":\"0\"", raider.PostAsync(call.Split(' ')[0], new StringContent(call.Substring(call.IndexOf(' ') + 1))).Result.Content.ReadAsStringAsync().Result);

		Town.Click("VillagePanel", "VillageMenu/QuarryBtn");
		Town.Click("QuarryPanel", "HistoryBtn");
		Transform row = UIMgr.GetUI("QuarryHistoryPanel").transform.Find("ScrollView/Grid").GetChild(0);
		Assert.Equal("Raider", row.Find("Center/NameLabel").GetComponent<UILabel>().text);
		Assert.True(row.Find("Center/RevengeButton").gameObject.activeSelf);
		UICamera.Click(row.Find("Center/RevengeButton").gameObject);
		PlayerLoop.RunFrames(60);
		Assert.Null(UIMgr.GetUI("QuarryHistoryPanel"));
		Assert.Equal("Raider", Net.MatchTargetName);
		Assert.True(Town.Shown("QuarryPanel"));
		Assert.False(UIMgr.GetUI("QuarryPanel").transform.Find("HistoryBtn").gameObject.activeSelf);

		string second = null;
		Singleton<WebSender>.instance.BUILD_MINE_MATCHSTART(1, new long[] { 1 }, json =>
			Singleton<WebSender>.instance.BUILD_MINE_START(2, new long[] { 1 }, again => second = (string)again["ecode"]));
		Assert.True(PlayerLoop.RunUntil(() => second != null, 600));
		Assert.Equal("E_20120", second);
		Singleton<WebSender>.instance.BUILD_MINE_MATCHRESULT(false, 1f);
		PlayerLoop.RunFrames(30);
		Town.Click("QuarryPanel", "CloseBtn");
	}
}
