using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shop's product list for one tab: the buildings on the Build tab, else the visible store
/// rows of the tab's category. Each slot shows a product's name and price; a click opens
/// ShopPopupPanel with the slot's data and the purchase to run when Buy passes its checks.
/// </summary>
public class ShopPanelScrollView : MonoBehaviour
{
	public class Slotdata
	{
		public uint itemid;
		public bool isbuild;
		public bool isSpecial;
		public bool isSapphire;
	}

	public UIScrollView ScrollView;
	public UIGrid Grid;
	public GameObject SlotPrefab;

	// The section the list starts with (its goods come first).
	[HideInInspector]
	public ShopCashType curCashType = ShopCashType.None;

	private ShopType curShopType;
	private List<Slotdata> itemlist = new List<Slotdata>();
	private List<GameObject> slotList = new List<GameObject>();

	/// <summary>
	/// Rebuilds the list for the tab. selectItemId, when not 0, opens that product's popup.
	/// </summary>
	public void SetList(ShopType type, uint selectItemId, bool resetPosition)
	{
		curShopType = type;
		itemlist.Clear();

		if (type == ShopType.Build)
		{
			foreach (BuildLowData.DataInfo data in LowDataMgr.GetBuildBuffInfoList())
			{
				Slotdata slot = new Slotdata();
				slot.itemid = data.id;
				slot.isbuild = true;
				itemlist.Add(slot);
			}
		}
		else if (TabCategory.ContainsKey(type))
		{
			List<StoreLowData.DataInfo> rows = new List<StoreLowData.DataInfo>();
			foreach (StoreLowData.DataInfo data in LowDataMgr.GetStoreDic().Values)
			{
				if (data.category == (uint)TabCategory[type] && data.visible)
					rows.Add(data);
			}
			rows.Sort((a, b) =>
			{
				int section = (CashType(b) == curCashType).CompareTo(CashType(a) == curCashType);
				return section != 0 ? section : a.storeId.CompareTo(b.storeId);
			});

			foreach (StoreLowData.DataInfo data in rows)
			{
				Slotdata slot = new Slotdata();
				slot.itemid = data.storeId;
				slot.isSpecial = type == ShopType.Special;
				slot.isSapphire = type == ShopType.Sapphire;
				itemlist.Add(slot);
			}
		}

		for (int i = 0; i < slotList.Count; i++)
		{
			Destroy(slotList[i]);
		}
		slotList.Clear();

		for (int i = 0; i < itemlist.Count; i++)
		{
			GameObject go = Instantiate(SlotPrefab) as GameObject;
			go.name = "Slot" + i;
			go.transform.parent = Grid.transform;
			go.transform.localScale = Vector3.one;
			go.SetActive(true);
			FillSlot(go, itemlist[i]);
			slotList.Add(go);
		}
		Grid.repositionNow = true;

		if (resetPosition)
			ScrollView.ResetPosition();

		Slotdata select = itemlist.Find(s => s.itemid == selectItemId);
		if (selectItemId != 0 && select != null)
			OpenPopup(select);
	}

	// The store category each tab lists.
	static readonly Dictionary<ShopType, eShopCategory> TabCategory = new Dictionary<ShopType, eShopCategory>
	{
		{ ShopType.Cash, eShopCategory.CASH_SHOP },
		{ ShopType.Special, eShopCategory.SPECIAL_SHOP },
		{ ShopType.InGame, eShopCategory.INGAME_SHOP },
		{ ShopType.Package, eShopCategory.PACKAGE_SHOP },
		{ ShopType.Sapphire, eShopCategory.GUILD_SHOP },
		{ ShopType.Honor, eShopCategory.HONOR_SHOP },
	};

	// The section of the cash shop a product belongs to, by what it sells (ShopPopupPanel's icons).
	static ShopCashType CashType(StoreLowData.DataInfo data)
	{
		switch (data.sellType)
		{
			case 3: return ShopCashType.Gold;
			case 10:
			case 13: return ShopCashType.Energy;
			case 12: return ShopCashType.Ruby;
		}
		return ShopCashType.None;
	}

	void FillSlot(GameObject go, Slotdata slot)
	{
		UILabel name = UIBasePanel.Find<UILabel>(go.transform, "NameLbl");
		UILabel price = UIBasePanel.Find<UILabel>(go.transform, "PriceLbl");
		if (slot.isbuild)
		{
			BuildLowData.DataInfo data = LowDataMgr.GetBuildData(slot.itemid);
			name.text = LowDataMgr.GetLocale(data.stringId).title;
			price.text = data.buyCost.ToString("N0");
		}
		else
		{
			StoreLowData.DataInfo data = LowDataMgr.GetStoreData(slot.itemid);
			name.text = LowDataMgr.GetLocale(data.stringId).title;
			// Goods paid with real money show the market's price.
			if (data.buyCostType == 4)
				UIMgr.SetCountryCost(price, data);
			else
				price.text = data.buyCost.ToString("N0");
		}
		UIEventListener.Get(go).onClick = (sender) => OpenPopup(slot);
	}

	// A building's Buy runs its purchase (or, when held, its upgrade) event.
	void OpenPopup(Slotdata slot)
	{
		System.Action buy = () => Buy(LowDataMgr.GetStoreData(slot.itemid));
		if (slot.isbuild)
			buy = () => BuyBuild(slot.itemid);
		UIMgr.Open("Shop/ShopPopupPanel", curShopType, slot, buy);
	}

	// The purchase as MiniShopItem makes it: real money through the market, the rest by the
	// store's buy request. The new balances reach the screens through the reply's user info.
	void Buy(StoreLowData.DataInfo data)
	{
		if (data.buyCostType == 4)
		{
			UIHelper.Payment(data.storeId, GameDefine.MaketType == eMaketType.IOS ? data.iOSproductId : data.productId, data, delegate(bool Endvalue)
			{
				if (Endvalue == true)
					Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(2568).desc);
			});
			return;
		}

		Singleton<WebSender>.instance.P_SHOP_BUY((int)data.storeId, delegate(TinyJSON.Variant json)
		{
			// Goods that come by mail show in the mail box.
			if ((string)json["ecode"] == "0")
			{
				Singleton<EventListner>.instance.TriggerEvent("OnNewMailCheck");
				Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(2571).title, null, false);
			}
		});
	}

	// A held building goes to the upgrade event; another is bought, placed and shown by the purchase event.
	public static void BuyBuild(uint buildId)
	{
		if (Immortal<NetData>.instance.GetBuildData(buildId) != null)
		{
			Immortal<UIMgr>.instance.SetBuildUpgradeEvent(buildId, true);
			return;
		}

		Singleton<WebSender>.instance.BUILD_BUY(buildId, (json) =>
		{
			if ((bool)json["success"] == false)
				return;

			Singleton<StructureMgr, StructureBase>.instance.NewCreateBuild();
			Immortal<UIMgr>.instance.SetBuildBuyEvent(buildId);
		});
	}
}
