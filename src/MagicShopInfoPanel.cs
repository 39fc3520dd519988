using UnityEngine;

/// <summary>
/// The magic store's screen: the store's slots (BUILD_MAGICSTORE), each with its product (the honor gacha row of
/// gacha_honor_id), its gold price and Buy (BUILD_MAGICSTORE_BUY); a bought slot (product_buy_type 1) shows as
/// sold. SetViewData gives a reward slot its grade frame: the star grade of a unit or equipment reward; other
/// rewards have none.
/// </summary>
public class MagicShopInfoPanel : UIBasePanel
{
	public GameObject Grid;
	public GameObject RowPrefab;
	public GameObject CloseBtn;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(CloseBtn).onClick = (sender) => Immortal<UIMgr>.instance.Prev();
	}

	public override void LateInit()
	{
		base.LateInit();
		Singleton<WebSender>.instance.BUILD_MAGICSTORE(false, Refresh);
	}

	void Refresh(TinyJSON.Variant json)
	{
		if ((bool)json["success"] == false)
			return;

		for (int i = Grid.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(Grid.transform.GetChild(i).gameObject);
		}

		foreach (NetData.HonorStoreInfo store in Immortal<NetData>.instance.MagicStoreList)
		{
			GameObject row = Instantiate(RowPrefab) as GameObject;
			row.name = "Slot_" + store.slot_number;
			row.transform.parent = Grid.transform;
			row.transform.localScale = Vector3.one;
			row.SetActive(true);

			GachaLowData.HonorStoreInfo product = LowDataMgr.GetGachaHonorData(store.gacha_honor_id);
			uint nameId = product.rewardType == 1 ? LowDataMgr.GetUnitGradeInfo(product.itemLink, 0).stringId
				: product.rewardType == 2 ? LowDataMgr.GetEquipmentData(product.itemLink).stringId : LowDataMgr.GetItemLowdata(product.itemLink).stringId;
			Find<UILabel>(row.transform, "NameLbl").text = string.Format("{0} x{1}", LowDataMgr.GetLocale(nameId).title, store.product_cnt);
			Find<UILabel>(row.transform, "PriceLbl").text = store.product_cost.ToString("N0");
			Find<UILabel>(row.transform, "SoldLbl").text = LowDataMgr.GetLocale(105103).title;
			Find(row.transform, "SoldLbl").SetActive(store.product_buy_type == 1);

			GameObject buy = Find(row.transform, "BuyBtn");
			buy.SetActive(store.product_buy_type != 1);
			NetData.HonorStoreInfo slot = store;
			UIEventListener.Get(buy).onClick = (sender) => Buy(slot);
		}
		Grid.GetComponent<UIGrid>().repositionNow = true;
	}

	// A price the gold doesn't cover shows the shortfall and sends nothing.
	void Buy(NetData.HonorStoreInfo slot)
	{
		uint gold = Immortal<NetData>.instance.Gold;
		if (gold < slot.product_cost)
		{
			Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(50051).desc, slot.product_cost - gold));
			return;
		}

		Singleton<WebSender>.instance.BUILD_MAGICSTORE_BUY(slot.slot_number, slot.gacha_honor_id, (json) =>
		{
			if ((bool)json["success"])
				Singleton<WebSender>.instance.BUILD_MAGICSTORE(false, Refresh);
		});
	}

	public static void SetViewData(GameObject slotObj, NetData.GachaData data)
	{
		UISprite gradeSprite = UIBasePanel.Find<UISprite>(slotObj.transform, "GradeSprite");
		if (data.reward_type == 1)
		{
			gradeSprite.gameObject.SetActive(true);
			UIHelper.ChangeGradeSprite(gradeSprite, data.userPc.star_grade, 1f, data.userPc.pc_awaken_type, data.userPc.pc_transcend_grade);
		}
		else if (data.reward_type == 2)
		{
			gradeSprite.gameObject.SetActive(true);
			UIHelper.ChangeGradeSprite(gradeSprite, data.userItem.star_grade, 1f);
		}
		else
		{
			gradeSprite.gameObject.SetActive(false);
		}
	}
}
