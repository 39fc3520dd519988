/*
 * Fills one slot of the honor shop list from a store entry. Init takes the entry from the first
 * data argument, or hides the slot contents when no data is given. FillSlot then shows the icon,
 * star grade and name by the honor table reward type, and builds a GachaData description for units
 * and equipment. It ends with either the bought state or the price and a lock label decided by
 * IsSlotLock from the player's honor rank.
 */
using UnityEngine;

public class PvpHonorShopContent : SlotBase {
	#region Public Members

	public GameObject 	Center = null;
	public GameObject 	BuyPanel = null; //구매
	public GameObject 	SuccessPanel = null; //구매성공
	public GameObject 	TargetPanel = null; // 물품정보

	public UISprite 	PriceIcon;
	public UILabel 		PriceLabel;
	public UISprite 	StarSprite;

	public UISprite 	UnitIcon;
	public UISprite 	CommonIcon;
	public UISprite 	EquipItemIcon;
	public UISprite 	AddSprite;


	public UILabel 		NameLabel;
	public UILabel 		LockLbl;

	public NetData.HonorStoreInfo	StoreInfo = null;
	/// <summary>
	/// Rebuilt in FillSlot with the reward type and a unit or item description of the product.
	/// </summary>
	public NetData.GachaData GachaData = new NetData.GachaData();


	/// <summary>
	/// Result of IsSlotLock from the last FillSlot with an entry; true until then.
	/// </summary>
	public bool Lock = true;
	
	#endregion
	
	#region Life Cycle
	/// <summary>
	/// Null or empty data hides Center, clears StoreInfo and skips base.Init; otherwise the entry
	/// is stored before base.Init runs.
	/// </summary>
	public override void Init(params object[] _baseData) {
        if (_baseData == null || _baseData.Length == 0) {
            Center.SetActive(false);
			StoreInfo = null;
        }
        else {
			Center.SetActive(true);
			if(_baseData.Length>0) StoreInfo = _baseData[0] as NetData.HonorStoreInfo;

			base.Init(_baseData);
        }
    }
	
	public override void FillSlot()
	{
		base.FillSlot();

		// A slot without an entry is left unchanged.
		if(StoreInfo != null) {
			SuccessPanel.SetActive(false);
			BuyPanel.SetActive(true);
			TargetPanel.SetActive(true);
			Lock = IsSlotLock();

			LockLbl.gameObject.SetActive(Lock);
			GachaLowData.HonorStoreInfo gachaLowData = LowDataMgr.GetGachaHonorData(StoreInfo.gacha_honor_id);
			// Every icon, the star and AddSprite are hidden first, so only the icon for the reward
			// type appears; an unknown type leaves them all hidden.
			UnitIcon.gameObject.SetActive(false);
			EquipItemIcon.gameObject.SetActive(false);
			CommonIcon.gameObject.SetActive(false);

			StarSprite.gameObject.SetActive(false);
			AddSprite.gameObject.SetActive(false);

			if(gachaLowData != null) {
				// The reward type is copied even if the later table lookup finds nothing.
				GachaData.reward_type = gachaLowData.rewardType;

				switch(gachaLowData.rewardType) {
				case 1:/// 유닛
					UnitLowData.GradeInfo unitData = LowDataMgr.GetUnitGradeInfo(gachaLowData.itemLink, 0);
					if(unitData != null) {
						ResourceLowData.UnitInfo res = LowDataMgr.GetUnitResourceData(unitData.resource);
						UnitIcon.gameObject.SetActive(true);
						Immortal<AtlasMgr>.instance.SetUnitTex(UnitIcon, res.icon);
						StarSprite.gameObject.SetActive(true);
						UIHelper.ChangeGradeSprite(StarSprite, StoreInfo.product_star_grade, 0.82f);

						GachaData.userPc = new NetData.UnitData();
						GachaData.userPc.pc_id = unitData.groupId;
						GachaData.userPc.star_grade = StoreInfo.product_star_grade;
						NameLabel.text = LowDataMgr.GetLocale(unitData.stringId).title;
					}
					break;
				case 2:/// 장비
					EquipmentLowData.DataInfo equipmentData = LowDataMgr.GetEquipmentData(gachaLowData.itemLink);
					if (equipmentData != null) {
						EquipItemIcon.gameObject.SetActive(true);
						EquipItemIcon.spriteName = equipmentData.icon;
						StarSprite.gameObject.SetActive(true);
						UIHelper.ChangeGradeSprite(StarSprite, StoreInfo.product_star_grade, 0.82f);

						GachaData.userItem = new NetData.ItemData();
						GachaData.userItem.enchant_grade = StoreInfo.product_enchant_grade;
						GachaData.userItem.star_grade = StoreInfo.product_star_grade;
						// Four option slots; a slot whose id is not taken keeps 0.
						GachaData.userItem.main_opt_id_arr = new uint[4];
						GachaData.userItem.main_opt_value_arr = new int[4];
						if(StoreInfo.product_main_opt_id_1 > 0) {
							GachaData.userItem.main_opt_id_arr[0] = StoreInfo.product_main_opt_id_1;
							GachaData.userItem.main_opt_value_arr[0] = StoreInfo.product_main_opt_value_1;
						}
						if(StoreInfo.product_main_opt_id_2 > 1) {
							GachaData.userItem.main_opt_id_arr[1] = StoreInfo.product_main_opt_id_2;
							GachaData.userItem.main_opt_value_arr[1] = StoreInfo.product_main_opt_value_2;
						}
						if(StoreInfo.product_main_opt_id_3 > 2) {
							GachaData.userItem.main_opt_id_arr[2] = StoreInfo.product_main_opt_id_3;
							GachaData.userItem.main_opt_value_arr[2] = StoreInfo.product_main_opt_value_3;
						}
						if(StoreInfo.product_main_opt_id_4 > 3) {
							GachaData.userItem.main_opt_id_arr[3] = StoreInfo.product_main_opt_id_4;
							GachaData.userItem.main_opt_value_arr[3] = StoreInfo.product_main_opt_value_4;
						}
						NameLabel.text = LowDataMgr.GetLocale(equipmentData.stringId).title;
					}
					break;
				case 7:/// 아이콘
					ItemLowData.DataInfo commonData = LowDataMgr.GetItemLowdata(gachaLowData.itemLink);
					if (commonData != null) {
						CommonIcon.gameObject.SetActive(true);
						CommonIcon.spriteName = commonData.icon;
						CommonIcon.MakePixelPerfect();
						NameLabel.text = string.Format("{0} x{1}", LowDataMgr.GetLocale(commonData.stringId).title, StoreInfo.product_cnt);
					}
					break;
				}
			}

			PriceIcon.spriteName = "n_icon_pearl_01";
			PriceIcon.MakePixelPerfect();
			PriceIcon.transform.localScale = Vector3.one * 0.7f;

			// A bought entry shows the success panel instead of the buy panel and skips the lock
			// text and the price.
			if(StoreInfo.product_buy_type == 1) {
				SuccessPanel.SetActive(true);
				BuyPanel.SetActive(false);
				SuccessPanel.transform.FindChild("SuccessLabel").GetComponent<UILabel>().text = string.Format("구매 완료");
			}
			else {
				if(Lock == true) {
					// Slot numbers 1 to 10 each map to a lock message; any other number keeps the
					// previous label text.
					switch(StoreInfo.slot_number) {
					case 1: LockLbl.text = LowDataMgr.GetLocale(1791).title; break;
					case 2: LockLbl.text = LowDataMgr.GetLocale(1799).title; break;
					case 3: LockLbl.text = LowDataMgr.GetLocale(1799).title; break;
					case 4: LockLbl.text = LowDataMgr.GetLocale(1798).title; break;
					case 5: LockLbl.text = LowDataMgr.GetLocale(1797).title; break;
					case 6: LockLbl.text = LowDataMgr.GetLocale(1796).title; break;
					case 7: LockLbl.text = LowDataMgr.GetLocale(1795).title; break;
					case 8: LockLbl.text = LowDataMgr.GetLocale(1794).title; break;
					case 9: LockLbl.text = LowDataMgr.GetLocale(1793).title; break;
					case 10: LockLbl.text = LowDataMgr.GetLocale(1792).title; break;
					}
				}

				// N0 adds digit group separators, so 12000 shows as 12,000 in a culture that uses
				// commas.
				PriceLabel.text = StoreInfo.product_cost.ToString("N0");
			}
		}
	}


	/// <summary>
	/// A slot is open when slot_number is at most the maximum slot count minus the tier's
	/// slotOpenCount. With a maximum of 10 and slotOpenCount 4, slots 1 to 6 are open and 7 to 10
	/// are locked. When no tier info is found, the slot is locked.
	/// </summary>
	bool IsSlotLock() {
		int maxSlotCount = (int)LowDataMgr.GetConfigValue("HonorStore_Slot_Max");
		PvPHonorLowData.HonorTierInfo info =  LowDataMgr.getPvpHonorTierInfo(Immortal<NetData>.instance.honorMainInfo.my_rank);
		if(info != null) {
			int openCount = maxSlotCount - (int)info.slotOpenCount;
			if(StoreInfo.slot_number <= openCount) return false;
		}

		return true;
	}
	#endregion
}
