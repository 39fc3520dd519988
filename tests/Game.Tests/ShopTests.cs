using UnityEngine;
using Xunit;

// The shop opened with the town's ShopBtn, its goods bought against the server stand-in (data/Store_Data.json:
// on the Cash tab Gold x1,000 for 10 rubies, then Ruby x10 for KRW 1,100 (the gold first, as the town opens it);
// on the In-Game tab Energy x10 for 500 gold and Energy x100 for 5,000 gold).
[Collection("engine")]
public class ShopTests
{
	static NetData Net { get { return Immortal<NetData>.instance; } }

	// From the town: the shop, its tab, the tab's slot, then Buy on the slot's popup.
	static void Buy(string tab, string slot)
	{
		Town.Click("VillagePanel", "VillageMenu/ShopBtn");
		Town.Click("Shop/ShopPanel", "TabGroup/" + tab);
		Town.Click("Shop/ShopPanel", "ScrollView/Grid/" + slot);
		Town.Click("Shop/ShopPopupPanel", "BuyButton");
	}

	static string Message()
	{
		GameObject popup = UIMgr.GetUI("Popup/PopupBase");
		return popup != null && popup.activeSelf ? popup.transform.Find("Message").GetComponent<UILabel>().text : null;
	}

	static void CloseMessageAndLeave()
	{
		if (Message() != null)
			Town.Click("Popup/PopupBase", "OkBtn");
		GameObject shopPopup = UIMgr.GetUI("Shop/ShopPopupPanel");
		if (shopPopup != null && shopPopup.activeSelf)
			Town.Click("Shop/ShopPopupPanel", "CloseButton");
		Town.Click("AssetInfoPanel", "TitleGroup/TitleBackPanel/BackBtn");
		Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
	}

	[Fact]
	public void AGoldPurchaseLowersTheGoldShownAndAddsWhatWasBought()
	{
		Town.Enter();
		uint gold = Net.Gold, energy = Net.userInfo.energy;

		Buy("InGame", "Slot0");

		Assert.Equal("The purchase is complete.", Message());
		Assert.Equal(gold - 500, Net.Gold);
		Assert.Equal(energy + 10, Net.userInfo.energy);
		Assert.Contains(Net.shopInfoList, s => s.product_id == 3001);
		CloseMessageAndLeave();
		Assert.Equal((gold - 500).ToString("N0"), UIMgr.GetUI("VillagePanel").GetComponent<VillagePanel>().GoldLbl.text);
	}

	// Every tab lists its goods (the Build tab the buildings with a stat option).
	[Fact]
	public void EachTabListsItsGoods()
	{
		Town.Enter();
		Town.Click("VillagePanel", "VillageMenu/ShopBtn");
		Town.Click("Shop/ShopPanel", "TabGroup/Build");
		Town.Click("Shop/ShopPanel", "ScrollView/Grid/Slot0");
		Assert.Equal("Ready to buy", UIMgr.GetUI("Shop/ShopPopupPanel").GetComponent<ShopPopupPanel>().ItemBuyTypeLbl.text);
		Town.Click("Shop/ShopPopupPanel", "CloseButton");
		foreach (string tab in new[] { "Special", "Package", "Sapphire", "Honor" })
		{
			Town.Click("Shop/ShopPanel", "TabGroup/" + tab);
			Assert.NotNull(UIMgr.GetUI("Shop/ShopPanel").transform.Find("ScrollView/Grid/Slot0"));
		}
		CloseMessageAndLeave();
	}

	[Fact]
	public void BuyingWithTooLittleGoldShowsTheShortfallAndSendsNothing()
	{
		Town.Enter();
		uint gold = Net.Gold;
		Assert.True(gold < 5000);

		Buy("InGame", "Slot1");

		Assert.Equal(string.Format("Not enough gold: {0} more needed.", 5000 - gold), Message());
		Assert.Equal(gold, Net.Gold);
		CloseMessageAndLeave();
	}

	[Fact]
	public void ACashPurchaseEndsUnpaidUnlessTheStoreTakesThePayment()
	{
		Town.Enter();
		uint cash = Net.Cash;

		// The new account is a guest's: the code asks first, and the player buys as a guest.
		Buy("Cash", "Slot1");
		Town.Click("Popup/PopupThreeBtn", "Btn2");
		Assert.Null(Message());
		Assert.Equal(cash, Net.Cash);
		CloseMessageAndLeave();

		// Paid: the receipt goes to the server, the rubies arrive and the purchase is consumed (nothing to restore).
		StoreBilling.Paid = true;
		try
		{
			Buy("Cash", "Slot1");
			Town.Click("Popup/PopupThreeBtn", "Btn2");
		}
		finally
		{
			StoreBilling.Paid = false;
		}
		Assert.Equal(LowDataMgr.GetLocale(2568).desc, Message());
		Assert.Equal(cash + 10, Net.Cash);
		bool restore = false;
		Immortal<MinNativeMgr>.instance.GetGoogleConsumeList(data => restore = true);
		Assert.False(restore);
		CloseMessageAndLeave();
	}

	// ReadyPanel, RaidResultPanel and InGameRevivePanel open the mini shop with false when rubies run short.
	[Fact]
	public void TheMiniShopListsTheMarketGoodsAndItsPurchaseEndsUnpaid()
	{
		Town.Enter();
		uint cash = Net.Cash;
		UIMgr.Open("Shop/MiniShopPanel", false);
		PlayerLoop.RunFrames(5);

		Town.Click("Shop/MiniShopPanel", "Grid/Item0");
		Assert.Equal("Buy this product for 1100?", Message());
		Town.Click("Popup/PopupBase", "OkBtn");
		Town.Click("Popup/PopupThreeBtn", "Btn2");
		Assert.Null(Message());
		Assert.Equal(cash, Net.Cash);
		Town.Click("Shop/MiniShopPanel", "CloseBtn");
		Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
	}

	// The town's popup queue (StructureMgr.StartTown, after the Town scene's buildings, which are not written here)
	// opens the package popup with the first package EventProductMgr queued: account.json's condition package.
	[Fact]
	public void AnEventPackagesMarketPurchaseEndsUnpaid()
	{
		Town.Enter();
		EventProductMgr.ShowEventProductSave();
		UIMgr.Open("EventPopup/EventProductPopup", Net.eventPopupQue.Dequeue());
		PlayerLoop.RunFrames(5);
		EventProductPopup popup = UIMgr.GetUI("EventPopup/EventProductPopup").GetComponent<EventProductPopup>();
		Assert.Equal("Starter Pack", popup.Labels[0].text);
		Assert.Equal("KRW 3,300", popup.Labels[4].text);

		Town.Click("EventPopup/EventProductPopup", "BuyBtn");
		Assert.Equal("Buy this product for KRW 3,300?", Message());
		Town.Click("Popup/PopupBase", "OkBtn");
		Town.Click("Popup/PopupBase", "OkBtn");
		Assert.Null(Message());
		Assert.Empty(Net.productInfoList);

		// Paid: the purchase counts against the package's limit and the popup closes.
		StoreBilling.Paid = true;
		try
		{
			Town.Click("EventPopup/EventProductPopup", "BuyBtn");
			Town.Click("Popup/PopupBase", "OkBtn");
			Town.Click("Popup/PopupBase", "OkBtn");
		}
		finally
		{
			StoreBilling.Paid = false;
		}
		Assert.Equal(LowDataMgr.GetLocale(2569).title, Message());
		Assert.Equal(1, Net.productInfoList.Find(p => p.product_gsn == 1).buy_cnt);
		Assert.Null(UIMgr.GetUI("EventPopup/EventProductPopup"));
		Town.Click("Popup/PopupBase", "OkBtn");
	}

	// The same queue opens the surprise shop with the surprise products on sale (account.json's store_type 4 product).
	[Fact]
	public void TheSurpriseShopsMarketPurchaseEndsUnpaid()
	{
		Town.Enter();
		Net.SurpriseShopListUpdate();
		UIMgr.Open("EventPopup/SurpriseShopPopup", Net.SurpriseShopList);
		PlayerLoop.RunFrames(5);

		Town.Click("EventPopup/SurpriseShopPopup", "Grid/Product0");
		Assert.Equal("Buy this product for KRW 5,500?", Message());
		Town.Click("Popup/PopupBase", "OkBtn");
		Assert.Null(Message());
		Assert.DoesNotContain(Net.productInfoList, p => p.product_gsn == 2);
		Town.Click("EventPopup/SurpriseShopPopup", "CloseBtn");
		Assert.Null(UIMgr.GetUI("EventPopup/SurpriseShopPopup"));
	}

	// The town's start (StructureMgr.StartTown, which runs once the Town scene's buildings stand; the scene is not
	// written, so the test starts it) queues the day's popups: the attendance, then the event package EventProductMgr
	// sorted out (account.json's condition package), then the surprise shop.
	[Fact]
	public void TownStartQueuesAttendanceThenTheEventPackage()
	{
		Town.Enter();
		PlayerPrefs.DeleteKey("last_check_dt");
		// NetData keeps the purchases of the accounts before (another test's package bought) over the new login.
		Net.productInfoList.Clear();
		typeof(StructureMgr).GetMethod("StartTown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.Invoke(Singleton<StructureMgr, StructureBase>.instance, null);
		PlayerLoop.RunFrames(5);
		Assert.True(Net.bEventPopupCheck);

		var shown = new System.Collections.Generic.List<string>();
		BuildingTests.CloseDaysPopups(popup =>
		{
			EventProductPopup package = popup.GetComponent<EventProductPopup>();
			shown.Add(package != null ? package.Labels[0].text : popup.GetComponent<UIBasePanel>().GetType().Name);
		});
		Assert.Contains("SurpriseShopPopup", shown);
		Assert.True(shown.Contains("AttendancePanel") && shown.IndexOf("AttendancePanel") < shown.IndexOf("Starter Pack"), string.Join(", ", shown));
		Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
	}
}
