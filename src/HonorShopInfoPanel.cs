/*
 * Shows the detail popup for one honor-shop product and runs its purchase. Init caches the child
 * transforms, the four skill slots and the button handlers once. LateInit then reads the store
 * entry, the gacha data and two optional callbacks from the panel parameters and calls SetInfo,
 * which picks the unit, equipment or item layout from reward_type and fills it. The buy handler
 * checks inventory space and the pearl balance, asks for confirmation and sends the buy request;
 * on success it marks the entry bought, fires the buy callback once and closes. SetInfo expects
 * StoreInfo and GachaData to be set already.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HonorShopInfoPanel : UIBasePanel {
	/// <summary>
	/// Every child transform, collected once in Init and passed to each UIMgr.FindElement lookup on
	/// this panel.
	/// </summary>
	Transform[] trn = null;
	UISprite[] SkillSlot = null;
	UISprite[] SkillSlotSelectSprite = null;

	public GameObject CloseBtn;
	public GameObject CancelBtn;
	public GameObject BuyBtn;
	public GameObject TiePanel;
	string ItemName = string.Empty;
	NetData.GachaData GachaData = null;
	NetData.HonorStoreInfo StoreInfo;

	/// <summary>
	/// Skills shown for the current unit, rebuilt on each unit SetInfo; entry i matches
	/// SkillSlot[i].
	/// </summary>
	List<SkillTablesLowData.ActionInfo> SelectSkillList = new List<SkillTablesLowData.ActionInfo>();
	/// <summary>
	/// Pool of hero tier icons. Entry 0 is the template found in Init and is never destroyed; the
	/// other entries are clones parented to the grid. SetInfo grows or shrinks the list to match
	/// the equipment's hero list.
	/// </summary>
	List<GameObject> TieCreateObjList = new List<GameObject>();

	System.Action BuyCallBack = null;
	System.Action GoInvenCallBack = null;
	/// <summary>
	/// Counts the options SubOptionData actually displayed; it is reset after the sub option, so
	/// only the four main options count toward the name prefix.
	/// </summary>
	byte OptionCount = 0;

	public override void Init() {
		base.Init();

		// Passing true includes inactive children, so panels that start hidden can still be found
		// and toggled later.
		trn = gameObject.GetComponentsInChildren<Transform>(true);
		TieCreateObjList.Add(UIMgr.FindElement(trn, "TieObject"));

		SkillSlot = new UISprite[4];
		SkillSlot[0] = UIMgr.FindElement(trn, "SkillSlotObj_1").GetComponent<UISprite>();
		SkillSlot[1] = UIMgr.FindElement(trn, "SkillSlotObj_2").GetComponent<UISprite>();
		SkillSlot[2] = UIMgr.FindElement(trn, "SkillSlotObj_3").GetComponent<UISprite>();
		SkillSlot[3] = UIMgr.FindElement(trn, "SkillSlotObj_4").GetComponent<UISprite>();

		SkillSlotSelectSprite = new UISprite[4];
		SkillSlotSelectSprite[0] = UIMgr.FindElement(trn, "SkillSlotObj_1", "SelectSprite").GetComponent<UISprite>();
		SkillSlotSelectSprite[1] = UIMgr.FindElement(trn, "SkillSlotObj_2", "SelectSprite").GetComponent<UISprite>();
		SkillSlotSelectSprite[2] = UIMgr.FindElement(trn, "SkillSlotObj_3", "SelectSprite").GetComponent<UISprite>();
		SkillSlotSelectSprite[3] = UIMgr.FindElement(trn, "SkillSlotObj_4", "SelectSprite").GetComponent<UISprite>();
		for(int i=0;i<SkillSlotSelectSprite.Length;i++)
			SkillSlotSelectSprite[i].gameObject.SetActive(false);

		UIEventListener.Get(CloseBtn).onClick = delegate(GameObject sender) {
			Close();
		};

		UIEventListener.Get(CancelBtn).onClick = delegate(GameObject sender) {
			Close();
		};

		UIEventListener.Get(BuyBtn).onClick = delegate(GameObject sender) {
			// reward_type 1 is a unit. When the unit slot count has reached capacity, a popup
			// offers the inventory instead and the return stops the purchase.
			if(GachaData.reward_type == 1) {
				if(Immortal<NetData>.instance.InvenSlot >= Immortal<NetData>.instance.pc_slot_cnt) {
					Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(50082).desc,
						() => {
							if (GoInvenCallBack != null)
								GoInvenCallBack();
							Close();
							UIMgr.Open("Inventory/InventoryPanel");
						},
						() => {
						},
						LowDataMgr.GetLocale(50111).title,
						LowDataMgr.GetLocale(1028).title,
						LowDataMgr.GetLocale(50000).title
					);
					return;
				}
			}
			else if(GachaData.reward_type == 2) {
				// Equipment checks the separate item inventory capacity, and its confirm opens the
				// inventory on tab 1.
				if(Immortal<NetData>.instance.ItemInvenSlot >= Immortal<NetData>.instance.item_slot_cnt) {
					Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(50083).desc,
						() => {
							if (GoInvenCallBack != null)
								GoInvenCallBack();
							Close();
							UIMgr.Open("Inventory/InventoryPanel").GetComponent<InventoryPanel>().SetItemTab(1);
						},
						() => {
						},
						LowDataMgr.GetLocale(50111).title,
						LowDataMgr.GetLocale(1028).title,
						LowDataMgr.GetLocale(50000).title
					);
					return;
				}
			}

			int cost = StoreInfo.product_cost;
			// With cost 300 and 120 pearls, the shortage message is formatted with 180.
			if (cost > Immortal<NetData>.instance.userInfo.pearl) {
				Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(1786).desc, cost - Immortal<NetData>.instance.userInfo.pearl), () => {
				}, null, null, null, null);
				return;
			}

			// The popup type follows reward_type: 1 gives UNITBUY, 2 gives EQUIPBUY, anything else
			// gives ITEMBUY, so the initial value is always overwritten.
			ePopupType type = ePopupType.UNITBUY;
			if(GachaData.reward_type == 1) type = ePopupType.UNITBUY;
			else if(GachaData.reward_type == 2) type = ePopupType.EQUIPBUY;
			else type = ePopupType.ITEMBUY;


			Immortal<UIMgr>.instance.OpenPopup(type, ItemName, StoreInfo.product_cost, LowDataMgr.GetGachaHonorData(StoreInfo.gacha_honor_id).itemLink, eAssetType.PEARL, StoreInfo.product_star_grade, (type1) => {
				// Only a true result from the confirm popup sends the buy request.
				if(type1) {
					Singleton<WebSender>.instance.P_HONOR_SHOP_BUY(StoreInfo.slot_number, StoreInfo.gacha_honor_id, (response) => {
						// Any ecode other than "0" leaves the panel open and the entry unchanged.
						if((string)response["ecode"] != "0") return;

						// A product_buy_type of 1 is the bought state that
						// PvpHonorShopContent.FillSlot checks.
						StoreInfo.product_buy_type = 1;
						if (BuyCallBack != null) {
							BuyCallBack();
							// Cleared after the call, so the callback fires at most once.
							BuyCallBack = null;
						}
						Close();
					});
				}
			});
		};
	}

	public override void LateInit() {
		base.LateInit();
		// Parameter order is store entry, gacha data, buy callback, inventory callback. A missing
		// entry keeps the earlier value, and an entry of the wrong type becomes null through as.
		if(parameters.Length > 0) StoreInfo = parameters[0] as NetData.HonorStoreInfo;
		if(parameters.Length > 1) GachaData = parameters[1] as NetData.GachaData;
		if (parameters.Length > 2) BuyCallBack = parameters[2] as System.Action;
		if (parameters.Length > 3) GoInvenCallBack = parameters[3] as System.Action;

		SetInfo();
	}

	public void SetInfo() {
		// itemLink is a unit, equipment or item id, depending on reward_type.
		GachaLowData.HonorStoreInfo HonorData = LowDataMgr.GetGachaHonorData(StoreInfo.gacha_honor_id);
		uint id = HonorData.itemLink;

		/// Hero ==> 1
		/// Equip ==> 2
		/// Icon ==> 0
		if(GachaData.reward_type == 1) {
			SetMainPanel(1);

			UnitLowData.DataInfo unitDataInfo = LowDataMgr.GetUnitData(id);
			// The grade 0 row supplies the name, the resource and the stats shown below.
			UnitLowData.GradeInfo gradeInfo = LowDataMgr.GetUnitGradeInfo(id, 0);
			ResourceLowData.UnitInfo res = LowDataMgr.GetUnitResourceData(gradeInfo.resource);

			if(unitDataInfo != null) {
				ItemName = LowDataMgr.GetLocale(gradeInfo.stringId).title;

				Immortal<AtlasMgr>.instance.SetUnitTex(UIMgr.FindElement(trn, "TargetIcon", "UnitIcon").GetComponent<UISprite>(), res.icon);

				UIMgr.FindElement(trn, "UnitPanel", "NameLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(gradeInfo.stringId).title;

				UIHelper.ChangeGradeSprite(UIMgr.FindElement(trn, "UnitPanel", "StarSprite").GetComponent<UISprite>(), StoreInfo.product_star_grade, 1.5f);

				UIMgr.FindElement(trn, "UnitPanel", "TypeSprite").GetComponent<UISprite>().spriteName = unitDataInfo.propertyIcon;
				switch (unitDataInfo.profession) {
				case (byte)Profession.Knight:
					UIMgr.FindElement(trn, "UnitPanel", "classIcon").GetComponent<UISprite>().spriteName = "n_icon_unittype_01";
					UIMgr.FindElement(trn, "TypeLabel", "TypeValueLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(1212).title;
					break;
				case (byte)Profession.Wizard:
					UIMgr.FindElement(trn, "UnitPanel", "classIcon").GetComponent<UISprite>().spriteName = "n_icon_unittype_03";
					UIMgr.FindElement(trn, "TypeLabel", "TypeValueLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(1213).title;
					break;
				case (byte)Profession.Archer:
					UIMgr.FindElement(trn, "UnitPanel", "classIcon").GetComponent<UISprite>().spriteName = "n_icon_unittype_04";
					UIMgr.FindElement(trn, "TypeLabel", "TypeValueLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(1214).title;
					break;
				}

				UIMgr.FindElement(trn, "DataPanel", "LevelLabel").GetComponent<UILabel>().text = "Lv." + gradeInfo.maxLevel;
				UIMgr.FindElement(trn, "DamLabel", "DamValueLabel").GetComponent<UILabel>().text = UnitSummonPanel.SetValueComma((int)gradeInfo.atk);
				UIMgr.FindElement(trn, "DefLabel", "DefValueLabel").GetComponent<UILabel>().text = UnitSummonPanel.SetValueComma((int)gradeInfo.def);
				UIMgr.FindElement(trn, "HpLabel", "HpValueLabel").GetComponent<UILabel>().text = UnitSummonPanel.SetValueComma((int)gradeInfo.hp);
				
				SelectSkillList.Clear();
				// Skills are looked up for the unit's defaultGrade, and at most four are shown.
				List<SkillTablesLowData.ActionInfo> skillList = LowDataMgr.GetSkillActions(id, unitDataInfo.defaultGrade);
				if (skillList != null) {
					for(int i=0;i<SkillSlot.Length;i++) {

						if (skillList.Count > i) {
							SkillSlot[i].gameObject.SetActive(true);
							SelectSkillList.Add(skillList[i]);
							SkillSlot[i].spriteName = skillList[i].icon;

							// Skills with an index below defaultGrade are opaque and later ones
							// get alpha 0x64. With defaultGrade 2 and four skills, slots 0 and 1
							// are opaque and slots 2 and 3 are dimmed.
							if (unitDataInfo.defaultGrade > i)
								SkillSlot[i].color = new Color32(0xff, 0xff, 0xff, 0xff);
							else
								SkillSlot[i].color = new Color32(0xff, 0xff, 0xff, 0x64);
						}
						else
							SkillSlot[i].gameObject.SetActive(false);
					}
				}
				else {
					for(int i=0;i<SkillSlot.Length;i++) {
						SkillSlot[i].gameObject.SetActive(false);
					}
				}
			}
		}
		else if (GachaData.reward_type == 2) {
			SetMainPanel(2);

			EquipmentLowData.DataInfo lowDataInfo = LowDataMgr.GetEquipmentData(id);

			if (lowDataInfo != null) {
				// 티어 
				TiePanel.SetActive(lowDataInfo.equipmentType <= 6);

				ItemName = LowDataMgr.GetLocale(lowDataInfo.stringId).title;


				// 이미지 셋팅
				UIMgr.FindElement(trn, "EquipItemIcon").GetComponent<UISprite>().spriteName = lowDataInfo.icon;

				// 성급
				UIHelper.ChangeGradeSprite(UIMgr.FindElement(trn, "EquipItemIcon", "StarIconSprite").GetComponent<UISprite>(), StoreInfo.product_star_grade, 0.82f);


				// 젬 슬롯 숨기기
				UIMgr.FindElement(trn, "EquipItemIcon", "GemPanel").SetActive(lowDataInfo.gemSlotCnt > 0);

				// 장비 타입정보
				EquipmentLowData.GradeInfo gradeInfo = LowDataMgr.GetEquipmentGradeData(id, StoreInfo.product_star_grade);
				EquipmentLowData.AbilityInfo ablilityInfo = LowDataMgr.GetEquipmentAbilityInfo((ushort)gradeInfo.abilityType);
				UIMgr.FindElement(trn, "MainStatusLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(ablilityInfo.stringId).title;
				// valueType 2 is a percentage divided by 10000 before the % sign, so 50000 shows
				// as 5%.
				if(gradeInfo.valueType == 2) UIMgr.FindElement(trn, "MainStatusLabel", "ValueLabel").GetComponent<UILabel>().text = string.Format("{0}{1}", gradeInfo.value / 10000, "%");
				else UIMgr.FindElement(trn, "MainStatusLabel", "ValueLabel").GetComponent<UILabel>().text = string.Format("{0}{1}", gradeInfo.value, "");


				// For equipmentType above 6 whose grade row lists sub options, the entry's sub
				// option is replaced by the first listed id at that option's maxValue.
				if (lowDataInfo.equipmentType > 6 && gradeInfo.subOptionId.Count > 0) {
					StoreInfo.product_sub_opt_id = uint.Parse(gradeInfo.subOptionId[0].ToString());
					EquipmentLowData.OptionInfo optInfo = LowDataMgr.GetEquipmentOptionData(StoreInfo.product_sub_opt_id);
					StoreInfo.product_sub_opt_value = optInfo.maxValue;
				}

				// An id of 0 hides the sub status label.
				SubOptionData(StoreInfo.product_sub_opt_id, (uint)StoreInfo.product_sub_opt_value, "SubStatusLabel", "ValueLabel");


				OptionCount = 0;

				SubOptionData(StoreInfo.product_main_opt_id_1, (uint)StoreInfo.product_main_opt_value_1, "MainAddStatus1_Label", "ValueLabel");
				SubOptionData(StoreInfo.product_main_opt_id_2, (uint)StoreInfo.product_main_opt_value_2, "MainAddStatus2_Label", "ValueLabel");
				SubOptionData(StoreInfo.product_main_opt_id_3, (uint)StoreInfo.product_main_opt_value_3, "MainAddStatus3_Label", "ValueLabel");
				SubOptionData(StoreInfo.product_main_opt_id_4, (uint)StoreInfo.product_main_opt_value_4, "MainAddStatus4_Label", "ValueLabel");

				// The name prefix is chosen by the number of shown main options; for example, two
				// non-zero main option ids pick the prefix for 2.
				EquipmentLowData.OptionGradeNameInfo optionGradeInfo = LowDataMgr.GetEquipmentPrefixInfo(OptionCount);

				ItemName = LowDataMgr.GetLocale(lowDataInfo.stringId).title;
				ItemName += LowDataMgr.GetLocale(optionGradeInfo.stringId).title;
				// The colorStringId locale text is a format string whose {0} receives the base
				// name plus the prefix.
				ItemName = string.Format(LowDataMgr.GetLocale(optionGradeInfo.colorStringId).title, ItemName);

				UIMgr.FindElement(trn, "EquipItemPanel", "NameLabel").GetComponent<UILabel>().text = ItemName;

				// 티어 UnitIcon 생성
				GameObject grid = UIMgr.FindElement(trn, "UIGrid");
				// Resizes the pool to the hero count. With 5 heroes and 2 pooled icons, 3 clones
				// of the template are added; copying localScale keeps the template size after
				// reparenting.
				if (lowDataInfo.heroId.list.Count > TieCreateObjList.Count) {
					for(int i=0, len=lowDataInfo.heroId.list.Count-TieCreateObjList.Count; i<len;i++) {
						GameObject createObj = Instantiate(TieCreateObjList[0]) as GameObject;
						createObj.transform.parent = grid.transform;
						createObj.transform.localScale = TieCreateObjList[0].transform.localScale;
						TieCreateObjList.Add(createObj);
					}
				}
				else if(lowDataInfo.heroId.list.Count < TieCreateObjList.Count) {
					// With zero heroes, every clone is destroyed from the end and the template is
					// kept but hidden.
					if(lowDataInfo.heroId.list.Count == 0) {
						for(int i=0, len=TieCreateObjList.Count-1; i<len; i++) {
							Destroy(TieCreateObjList[TieCreateObjList.Count - 1]);
							TieCreateObjList.RemoveAt(TieCreateObjList.Count-1);
						}
						TieCreateObjList[0].SetActive(false);
					}
					else {
						// Otherwise the surplus is removed from the end; 5 pooled icons and 3
						// heroes removes 2.
						for(int i=TieCreateObjList.Count-lowDataInfo.heroId.list.Count, len = 0;i>len;i--) {
							Destroy(TieCreateObjList[TieCreateObjList.Count - 1]);
							TieCreateObjList.RemoveAt(TieCreateObjList.Count-1);
						}
					}
				}


				Dictionary<uint, NetData.UnitData> getUnitDatas = Immortal<NetData>.instance.GetUnitDatas();
				int cnt = 0;
				List<uint> getPc_ids = new List<uint>();
				// Uses two passes so owned heroes take the first icons. Pass 0 handles heroes that
				// match an owned unit with pc_state 0, records them and shows LockSprite when that
				// unit is not in the inventory. Pass 1 places the remaining heroes with LockSprite
				// hidden.
				for(int k=0;k<2;k++) {
					for (int i=0;i<lowDataInfo.heroId.list.Count;i++) {
						uint pc_id = uint.Parse(lowDataInfo.heroId.list[i].ToString());

						bool isPc = false;
						if(k==0) {
							foreach(var v in getUnitDatas) {
								if(v.Value.pc_state != 0) continue;
								if(v.Value.pc_id == pc_id) {
									isPc = true;
									getPc_ids.Add(pc_id);
									UIMgr.FindElement(TieCreateObjList[cnt], "LockSprite").SetActive(DataManager.GetInvenType(v.Value.pc_position, InvenType.Inven) == false);
									break;
								}
							}

							if(isPc == false) {
								continue;
							}
						}
						else {
							if(getPc_ids.Contains(pc_id) == true) continue;
							UIMgr.FindElement(TieCreateObjList[cnt], "LockSprite").SetActive(false);
						}

						

						// If the grade row is missing, the icon position is still used up by cnt++
						// but is not activated.
						UnitLowData.GradeInfo lowDataGridInfo = LowDataMgr.GetUnitGradeInfo(pc_id, 0);
						if (lowDataGridInfo != null) {
							TieCreateObjList[cnt].SetActive(true);
							GameObject obj = UIMgr.FindElement(TieCreateObjList[cnt], "UnitIcon");
							obj.SetActive(true);
							UIMgr.FindElement(TieCreateObjList[cnt], "NameLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(lowDataGridInfo.stringId).title;
							UISprite sprite = obj.GetComponent<UISprite>();
							Immortal<AtlasMgr>.instance.SetUnitTex(sprite, LowDataMgr.GetUnitResourceData(lowDataGridInfo.resource).icon);

							// Owned units from pass 0 are opaque; the others get alpha 0x64.
							if(k==0 && isPc==true)
								sprite.color = new Color32(0xff, 0xff, 0xff, 0xff);
							else
								sprite.color = new Color32(0xff, 0xff, 0xff, 0x64); // 보유 중이지 않은 유닛
						}
						cnt++;
					}
				}
					

				// 정렬
				grid.GetComponent<UIGrid>().repositionNow = true;
				GameObject ScrollView = UIMgr.FindElement(trn, "ListPanel");
				ScrollView.transform.localPosition = new Vector3(0, ScrollView.transform.localPosition.y, 0);
				UIMgr.FindElement(trn, "ListPanel").GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
				// Scrolling is turned off when there are fewer than 7 icons.
				if(TieCreateObjList.Count < 7) ScrollView.GetComponent<UIScrollView>().enabled = false;
				else ScrollView.GetComponent<UIScrollView>().enabled = true;
			}	
		}
		else {
			SetMainPanel(0);

			ItemLowData.DataInfo itemInfo = LowDataMgr.GetItemLowdata(id);
			if (itemInfo != null) {
				// The popup name carries the count, e.g. " x3", while the panel label shows only
				// the name.
				ItemName = LowDataMgr.GetLocale(itemInfo.stringId).title + " x" + StoreInfo.product_cnt;

				UIMgr.FindElement(trn, "TargetIcon", "ItemIcon").GetComponent<UISprite>().spriteName = itemInfo.icon;
				UIMgr.FindElement(trn, "TargetIcon", "ItemIcon").GetComponent<UISprite>().MakePixelPerfect();

				UIMgr.FindElement(trn, "ItemPanel", "NameLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(itemInfo.stringId).title;
				UIMgr.FindElement(trn, "ItemPanel", "ItemInfoLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(itemInfo.stringId).desc;
			}
		}
	}

	/// <summary>
	/// Shows one option label, or hides it when id is 0. The shown number is value times
	/// multiplyValue: a value of 25 with multiplyValue 0.1 shows "2.5%" when valMesure is 2, and
	/// otherwise is truncated to 2. Each shown option adds one to OptionCount.
	/// </summary>
	void SubOptionData(uint id, uint value, string info, string valueinfo) {
		if(id != 0) {
			EquipmentLowData.OptionInfo option = LowDataMgr.GetEquipmentOptionData(id);
			EquipmentLowData.AbilityInfo ability = LowDataMgr.GetEquipmentAbilityInfo((ushort)option.abilityType);
			UIMgr.FindElement(trn, info).SetActive(true);
			UIMgr.FindElement(trn, info).GetComponent<UILabel>().text = LowDataMgr.GetLocale(option.stringId).title;

			float optionValue = value * option.multiplyValue;

			if (ability.valMesure == 2) UIMgr.FindElement(trn, info, valueinfo).GetComponent<UILabel>().text = string.Format("{0:N1}%", optionValue);
			else UIMgr.FindElement(trn, info, valueinfo).GetComponent<UILabel>().text = string.Format("{0}", (uint)optionValue);

			OptionCount++;
		}
		else {
			UIMgr.FindElement(trn, info).SetActive(false);
		}
	}

	/// <summary>
	/// Shows one info panel and its matching target icon: 0 for item, 1 for unit, 2 for equipment.
	/// Any other value changes nothing.
	/// </summary>
	void SetMainPanel(int idx) {
		/// 0 ==> 아이템
		/// 1 ==> 유닛
		/// 2 ==> 장비
		if(idx == 0) {
			UIMgr.FindElement(trn, "ItemPanel").SetActive(true);
			UIMgr.FindElement(trn, "UnitPanel").SetActive(false);
			UIMgr.FindElement(trn, "EquipItemPanel").SetActive(false);

			UIMgr.FindElement(trn, "TargetIcon", "ItemIcon").SetActive(true);
			UIMgr.FindElement(trn, "TargetIcon", "UnitIcon").SetActive(false);
			UIMgr.FindElement(trn, "TargetIcon", "EquipItemIcon").SetActive(false);
		}
		else if(idx == 1) {
			UIMgr.FindElement(trn, "ItemPanel").SetActive(false);
			UIMgr.FindElement(trn, "UnitPanel").SetActive(true);
			UIMgr.FindElement(trn, "EquipItemPanel").SetActive(false);

			UIMgr.FindElement(trn, "TargetIcon", "ItemIcon").SetActive(false);
			UIMgr.FindElement(trn, "TargetIcon", "UnitIcon").SetActive(true);
			UIMgr.FindElement(trn, "TargetIcon", "EquipItemIcon").SetActive(false);
		}
		else if(idx == 2) {
			UIMgr.FindElement(trn, "ItemPanel").SetActive(false);
			UIMgr.FindElement(trn, "UnitPanel").SetActive(false);
			UIMgr.FindElement(trn, "EquipItemPanel").SetActive(true);

			UIMgr.FindElement(trn, "TargetIcon", "ItemIcon").SetActive(false);
			UIMgr.FindElement(trn, "TargetIcon", "UnitIcon").SetActive(false);
			UIMgr.FindElement(trn, "TargetIcon", "EquipItemIcon").SetActive(true);
		}
	}
}
