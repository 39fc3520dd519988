using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shop's product list for one tab. Each slot shows a product's name and price; a click opens
/// ShopPopupPanel with the slot's data.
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

		// Buildings are the only products the tables can list; store rows are looked up by id.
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

		for (int i = 0; i < slotList.Count; i++)
		{
			Destroy(slotList[i]);
		}
		slotList.Clear();

		for (int i = 0; i < itemlist.Count; i++)
		{
			GameObject go = Instantiate(SlotPrefab) as GameObject;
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

	void FillSlot(GameObject go, Slotdata slot)
	{
		BuildLowData.DataInfo data = LowDataMgr.GetBuildData(slot.itemid);
		UIBasePanel.Find<UILabel>(go.transform, "NameLbl").text = LowDataMgr.GetLocale(data.stringId).title;
		UIBasePanel.Find<UILabel>(go.transform, "PriceLbl").text = data.buyCost.ToString("N0");
		UIEventListener.Get(go).onClick = (sender) => OpenPopup(slot);
	}

	// A building's Buy runs its purchase (or, when held, its upgrade) event.
	void OpenPopup(Slotdata slot)
	{
		UIMgr.Open("Shop/ShopPopupPanel", curShopType, slot, slot.isbuild ? (System.Action)(() => BuyBuild(slot.itemid)) : null);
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
