/*
 * Lists the unequipped inventory items that share one item id, shows the chosen item's stats, and
 * lets the player equip it on a unit, open enchanting, or switch to a sell mode that multi-selects
 * items and sells them. LateInit reads its parameters, clears the detail area and builds the list.
 * CreateList and SellItemInfoSetting apply the same NetData filter and reuse pooled slots in
 * CreateObjects. In normal mode a slot click makes that slot prevSlot and fills the detail view;
 * in sell mode clicks toggle entries in sellitemDic and recompute the price. A successful equip or
 * sell reply updates local data, runs ItemCallback and the one-shot SetDataCall, then refreshes or
 * closes.
 */
using UnityEngine;
using System.Collections.Generic;
using TinyJSON;


public class EquipItemPanel : UIBasePanel 
{
    private UIButton CloseBtn;
    private UIButton EquipBtn;
    private UIButton UpgradeBtn;
    private UIButton SellBtn;

    public EquipItemCourseMenu CourseMenu;
    public GameObject UnitManagementSlot;

    /// <summary>
    /// Single slot instance created in Init under UnitManagementSlot that shows the selected item
    /// in the detail area; it is hidden whenever nothing is selected.
    /// </summary>
    UnitItemSlot inventoryslot;

    private UILabel ItemNameLbl;
    private UILabel MainStat;
    private UILabel SubOption;
    /// <summary>
    /// ItemInfoSetting maps status entries 2 to 5 onto these four labels.
    /// </summary>
    private UILabel[] MainOption = new UILabel[4];

    public UILabel sellPriceLbl;

    public UIGrid grid;

    private GameObject preFab;

    /// <summary>
    /// Invoked with unitGsn after a successful equip or sell, or after a failed transcend refresh;
    /// LateInit sets it only when a third parameter is passed.
    /// </summary>
    public System.Action<uint> ItemCallback;
    /// <summary>
    /// One-shot: cleared right after it is invoked, so it runs for at most one equip or sell.
    /// </summary>
    public System.Action SetDataCall;    
    /// <summary>
    /// One-shot, run and cleared by Prev.
    /// </summary>
    public System.Action CloseCallBack;

    /// <summary>
    /// Gsn sent in the equip request; set by a normal-mode slot click and reset to 0 in LateInit.
    /// </summary>
    private uint selectedItemGsn;
    private uint unitGsn;
    /// <summary>
    /// Filter for the list: only items with this item_id are shown.
    /// </summary>
    public uint itemId;

    private Dictionary<uint, UnitItemSlot> sellitemDic = new Dictionary<uint, UnitItemSlot>();      // 판매할 item gsn, 슬롯

    /// <summary>
    /// Pool of list slots that only grows; slots beyond the current item count are hidden, not
    /// destroyed.
    /// </summary>
    private List<UnitItemSlot> CreateObjects = new List<UnitItemSlot>();

    public GameObject btnSellMode;

    public GameObject sellPriceBase;

    private bool bSell = false;

    /// <summary>
    /// Slot currently selected in normal mode; equip and upgrade do nothing while it is null.
    /// </summary>
    UnitItemSlot prevSlot;

    public override void Init()
    {
        base.Init();
        CloseBtn = Find<UIButton>("CloseBtn");
        EquipBtn = Find<UIButton>("LeftPanel/EquipBtn");
        UpgradeBtn = Find<UIButton>("LeftPanel/UpgradeBtn");
        SellBtn = Find<UIButton>("LeftPanel/SellBtn");

        // The detail slot is built from the same prefab as the list slots, then reset to the
        // anchor's origin and unit scale.
        inventoryslot = ((GameObject)Instantiate(Resources.Load("UI/UnitItemSlot"))).GetComponent<UnitItemSlot>();
        inventoryslot.transform.parent = UnitManagementSlot.transform;
        inventoryslot.transform.localPosition = Vector3.zero;
        inventoryslot.transform.localScale = Vector3.one;

        ItemNameLbl = Find<UILabel>(transform, "ItemNameLbl");
        grid = Find<UIGrid>(transform, "LeftPanel/ScrollView/Grid");
        // Cached prefab used to grow the CreateObjects pool.
        preFab = Resources.Load("UI/UnitItemSlot") as GameObject;
        Transform Stat = transform.FindChild("LeftPanel/Stat");
        MainStat = Stat.FindChild("value1").GetComponent<UILabel>();
        SubOption = Stat.FindChild("value2").GetComponent<UILabel>();
        MainOption[0] = Stat.FindChild("value3").GetComponent<UILabel>();
        MainOption[1] = Stat.FindChild("value4").GetComponent<UILabel>();
        MainOption[2] = Stat.FindChild("value5").GetComponent<UILabel>();
        MainOption[3] = Stat.FindChild("value6").GetComponent<UILabel>();

        UIEventListener.Get(CloseBtn.gameObject).onClick = delegate(GameObject obj)
            {
                Immortal<UIMgr>.instance.Prev(1);                
                TutorialMgr.SendEvent("CLICK_EQUIP_ITEM_CLOSE");
            };

        UIEventListener.Get(EquipBtn.gameObject).onClick = OnClickEquipBtn;
        UIEventListener.Get(UpgradeBtn.gameObject).onClick = OnClickUpgradeBtn;
        UIEventListener.Get(SellBtn.gameObject).onClick = OnClickSellBtn;

        UIEventListener.Get(btnSellMode).onClick = OnClickSellMode;
    }

    /// <summary>
    /// Runs CloseCallBack once and clears it, so a later Prev does not repeat it; the panel is
    /// hidden, not destroyed.
    /// </summary>
    public override PrevReturnType Prev()
    {
        if (CloseCallBack != null)
        {
            CloseCallBack();
            CloseCallBack = null;
        }

        return PrevReturnType.Hide;
    }
	
	/// <summary>
	/// Expects parameters [0] unit gsn and [1] item id together, plus an optional [2] callback.
	/// With only two parameters, ItemCallback keeps whatever value it already had.
	/// </summary>
	public override void LateInit()
	{
        base.LateInit();
        selectedItemGsn = 0;
        if(null != parameters && 1 < parameters.Length)
        {
            unitGsn = (uint)parameters[0];
            itemId = (uint)parameters[1];
        }
        if (null != parameters && 2 < parameters.Length)
        {
            ItemCallback = parameters[2] as System.Action<uint>;
        }

        // 비우기
        inventoryslot.gameObject.SetActive(false);
        ItemNameLbl.gameObject.SetActive(false);
		MainStat.gameObject.SetActive(false);
        SubOption.gameObject.SetActive(false);
        for(int index = 0; index < MainOption.Length; ++index)
        {
            MainOption[index].gameObject.SetActive(false);
        }

        // 장착 버튼은 따로 비활성화 처리.
        EquipBtn.SetState(UIButtonColor.State.Disabled, true);
        // The collider is turned off as well as the visual state, so the button takes no clicks
        // until OnClickInvenSlot re-enables both.
        EquipBtn.GetComponent<BoxCollider>().enabled = false;


        CourseMenu.ShowList();

        // The sell state is reset before the list is built, so its first slot is picked in normal
        // mode. SetBtnSellMode then redraws the slots for normal mode.
        bSell = false;
        // Runs after the fields above are reset; its auto-click on the first slot needs bSell to
        // be false.
        CreateList();
        
        TutorialMgr.SendEvent("OPEN_EQUIP_ITEM");
        // Must be empty before SetBtnSellMode, because SellItemInfoSetting draws each slot's sell
        // mark from this dictionary.
        sellitemDic.Clear();
        SetBtnSellMode();
	}

    /// <summary>
    /// Gathers the matching items, grows the pool to fit, and fills the slots. For example, 5 items
    /// with 3 pooled slots adds 2 slots; 2 items with 5 slots hides slots 2 to 4. Slot order
    /// follows the NetData dictionary's enumeration. With no items, nothing is selected and
    /// prevSlot is left unchanged.
    /// </summary>
    private void CreateList()
    {
        List<NetData.ItemData> item = new List<NetData.ItemData>();

        Dictionary<uint, NetData.ItemData> unit = Immortal<NetData>.instance.GetItemDatas();

        foreach(KeyValuePair<uint, NetData.ItemData> temps in unit)
        {
            // Skips items already equipped on some target, as well as items of another id.
            if(temps.Value.equip_target_gsn != 0)
                continue;

            if (itemId != temps.Value.item_id)
                continue;

            item.Add(temps.Value);
        }

        if (item.Count > CreateObjects.Count)
        {
            int addCount = item.Count - CreateObjects.Count;
            for (int i = 0; i < addCount; i++)
            {
                GameObject obj = Instantiate(preFab) as GameObject;
                obj.transform.AttachTo(grid.transform);
                CreateObjects.Add(obj.GetComponent<UnitItemSlot>());
            }
        }

        for (int i = 0; i < CreateObjects.Count; i++)
        {
            CreateObjects[i].gameObject.SetActive(i < item.Count);

            if (i < item.Count)
            {
                CreateObjects[i].name = "UnitItemSlot" + i.ToString();
                CreateObjects[i].Setup(item[i], UnitItemSlot.eItemType.Armor);//슬롯 셋팅          
                CreateObjects[i].CallBack = OnClickInvenSlot;

                // Auto-clicks the first visible slot; in normal mode this selects it and enables
                // the equip button.
                if (i == 0)
                {
                    OnClickInvenSlot(CreateObjects[i]);
                }
            }
        }
        // Re-lays out the grid after slots are shown or hidden.
        grid.Reposition();
    }

    /// <summary>
    /// Sends the equip request for selectedItemGsn. For an item in lock state 2, a confirmation
    /// popup comes first, then a P_ITEM_LOCK request, and equip is sent only after that succeeds.
    /// Any nonzero ecode stops the chain without feedback, logging only in TestMode. Cancelling the
    /// popup does nothing.
    /// </summary>
    void OnClickEquipBtn(GameObject sender)
    {
        if (null == prevSlot)
            return;

        // The item is looked up by selectedItemGsn; if NetData no longer has it, no request is
        // sent.
        NetData.ItemData itemdata = Immortal<NetData>.instance.GetItemData(selectedItemGsn);
        if (null != itemdata)
        {
            if (itemdata.item_lock_state == 2)      // 장착잠금
            {
                StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(90132).title, delegate
                    {
                        Singleton<WebSender>.instance.P_ITEM_LOCK(selectedItemGsn, delegate(Variant response)
                            {
                                if ((string)response["ecode"] != "0")
                                {
                                    if (GameDefine.TestMode)
                                    {
                                        Debug.Log("아이템 잠금 에러");
                                    }
                                    return;
                                }

                                Singleton<WebSender>.instance.P_ITEM_EQUIP(unitGsn, selectedItemGsn, 0, delegate(Variant response2)
                                    {
                                        if ((string)response2["ecode"] != "0")
                                        {
                                            if (GameDefine.TestMode)
                                            {
                                                Debug.Log("아이템장착에러");
                                            }
                                            return;
                                        }

                                        ResetChangeItemData();                                        
                                    });
                            });
                    }, delegate { }));
            }
            else
            {
                Singleton<WebSender>.instance.P_ITEM_EQUIP(unitGsn, selectedItemGsn, 0, delegate(Variant response)
                {
                    if ((string)response["ecode"] != "0")
                    {
                        if (GameDefine.TestMode)
                        {
                            Debug.Log("아이템장착에러");
                        }
                        return;
                    }

                    ResetChangeItemData();                    
                });
            }
        }
    }

    /// <summary>
    /// 장착 변경 데이터 갱신
    /// </summary>
    private void ResetChangeItemData()
    {
        if (ItemCallback != null)
        {
            ItemCallback(unitGsn);
        }

        if (SetDataCall != null)
        {
            SetDataCall();
            SetDataCall = null;
        }

        Immortal<UIMgr>.instance.RefreshUI();
        Immortal<UIMgr>.instance.Prev(1);

        TutorialMgr.SendEvent("CLICK_SELF_EQUIP_TARGET");
    }

    /// <summary>
    /// Opens the enchant panel for the selected item. The result callback finds the pooled slot
    /// with the returned gsn, refills it from fresh NetData, reselects it and redraws the details;
    /// it stops at the first match.
    /// </summary>
    void OnClickUpgradeBtn(GameObject obj)
    {
        if (null == prevSlot)
            return;

        System.Action<uint> callBack = (uint itemGsn) =>
        {
            for (int i = 0; i < CreateObjects.Count; ++i)
            {
                if (CreateObjects[i] == null)
                    continue;

                if (CreateObjects[i].ItemData.item_gsn == itemGsn)
                {
                    CreateObjects[i].Setup(Immortal<NetData>.instance.GetItemData(itemGsn), UnitItemSlot.eItemType.Armor);                    
                    CreateObjects[i].SetSelect(true);

                    ItemInfoSetting(CreateObjects[i].ItemData);
                    break;
                }
            }
        };

        TutorialMgr.SendEvent("CLICK_ENCHANT_ITEM");
        GameObject go = UIMgr.Open("Equipment/EquipmentEnchantPanel", prevSlot.ItemData.item_gsn, callBack);
        go.GetComponent<EquipmentEnchantPanel>().TranscendFailCallBack = () =>
            {
                // prevSlot is cleared so that CreateList's auto-select decides whether any item
                // remains; if it is still null afterwards, the list is empty and the panel closes.
                prevSlot = null;
                CreateList();

                if (prevSlot == null)
                    Close();

                if (ItemCallback != null)
                    ItemCallback(unitGsn);
            };
    }

    /// <summary>
    /// Acts only in sell mode with at least one item marked. If any marked item's star_grade is at
    /// or above the configured limit, an extra warning popup comes before the confirmation. For
    /// example, with a limit of 5 and items of 3 and 5 stars, the warning is shown. Both paths send
    /// the same request and run the same success handling.
    /// </summary>
    void OnClickSellBtn(GameObject obj)
    {
        if (0 < sellitemDic.Count && bSell)
        {
            byte grade = (byte)LowDataMgr.GetConfigValue("Item_selllimit");     // limit 등급 이상 들어있으면
            bool bGradeCheck = false;
            // Snapshot of the marked gsns, used by the request and by its callback.
            List<uint> sellItemList = new List<uint>();
            foreach (uint gsn in sellitemDic.Keys)
            {
                sellItemList.Add(gsn);

                if (Immortal<NetData>.instance.GetItemData(gsn).star_grade >= grade)
                {
                    bGradeCheck = true;
                }
            }

            if (bGradeCheck)    // 한개라도 등급 이상 있으면 
            {
                // ~~ 등급 이상 장비 판매 주의 팝업 
                StartCoroutine(UIHelper.ErrPopup(string.Format(LowDataMgr.GetLocale(90139).desc, grade), delegate()
                {
                    StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(90112).desc, delegate()
                    {
                        Singleton<WebSender>.instance.P_ITEM_SELL(sellItemList,
                            delegate(Variant response)
                            {
                                if ((string)response["ecode"] != "0")
                                {
                                    if (GameDefine.TestMode)
                                    {
                                        Debug.Log("아이템 판매 오류");
                                    }
                                    return;
                                }

                                // If the selected item was sold, prevSlot is dropped, and
                                // SellItemInfoSetting then falls back to the first visible slot.
                                if (null != prevSlot && sellItemList.Contains(prevSlot.EquipItemGsn))
                                {
                                    prevSlot = null;
                                }

                                CourseMenu.ClearContents();
                                for (int index = 0; index < sellItemList.Count; ++index)
                                {
                                    // Sold items are removed from local data, so the redraw below
                                    // excludes them.
                                    Immortal<NetData>.instance.RemoveItemData(sellItemList[index]);
                                }

                                if (ItemCallback != null)
                                {
                                    ItemCallback(unitGsn);
                                }

                                if (SetDataCall != null)
                                {
                                    SetDataCall();
                                    SetDataCall = null;
                                }

                                // Clears the marks, redraws the list from the updated data, and
                                // empties the detail area.
                                sellitemDic.Clear();
                                SellItemInfoSetting();
                                ResetLeftUI();
                            });
                    }));
                }));
            }
            else // 등급 이상 없으면
            {
                // The confirmation shows the total that SellCalc last wrote into sellPriceLbl.
                StartCoroutine(UIHelper.ErrPopup(string.Format(LowDataMgr.GetLocale(90138).desc, sellPriceLbl.text), delegate()
                {
                    Singleton<WebSender>.instance.P_ITEM_SELL(sellItemList,
                            delegate(Variant response)
                            {
                                if ((string)response["ecode"] != "0")
                                {
                                    if (GameDefine.TestMode)
                                    {
                                        Debug.Log("아이템 판매 오류");
                                    }
                                    return;
                                }

                                if (null != prevSlot && sellItemList.Contains(prevSlot.EquipItemGsn))
                                {
                                    prevSlot = null;
                                }

                                CourseMenu.ClearContents();
                                for (int index = 0; index < sellItemList.Count; ++index)
                                {
                                    Immortal<NetData>.instance.RemoveItemData(sellItemList[index]);
                                }

                                if (ItemCallback != null)
                                {
                                    ItemCallback(unitGsn);
                                }

                                if (SetDataCall != null)
                                {
                                    SetDataCall();
                                    SetDataCall = null;
                                }

                                sellitemDic.Clear();
                                SellItemInfoSetting();
                                ResetLeftUI();
                            });
                }));
            }
        }
    }

    /// <summary>
    /// Hides the detail area; unlike LateInit, it leaves the equip button's state unchanged.
    /// </summary>
    void ResetLeftUI()
    {
        MainStat.gameObject.SetActive(false);
        SubOption.gameObject.SetActive(false);
        for (int index = 0; index < MainOption.Length; ++index)
        {
            MainOption[index].gameObject.SetActive(false);
        }

        ItemNameLbl.gameObject.SetActive(false);
        inventoryslot.gameObject.SetActive(false);
    }

    /// <summary>
    /// 장비아이템 보관함 아이템 슬롯
    /// </summary>
    void OnClickInvenSlot(UnitItemSlot sender)
    {
        UnitItemSlot itemslot = sender;

        if (bSell) // 선택 모드인가
        {
            NetData.ItemData itemdata = Immortal<NetData>.instance.GetItemData(sender.EquipItemGsn);
            if (null != itemdata)
            {
                // Items in lock state 2 cannot be marked for sale; a toast is shown instead.
                if (itemdata.item_lock_state == 2)
                {
                    Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(1448).desc);
                    return;
                }
            }

            // 판매리스트 추가
            if (sellitemDic.ContainsKey(itemslot.EquipItemGsn))
            {
                itemslot.SetSelect(false);
                sellitemDic.Remove(itemslot.EquipItemGsn);
            }
            else
                sellitemDic.Add(itemslot.EquipItemGsn, itemslot);

            SellItemInfoSetting();        // 다시 세팅    
            SellCalc();
        }
        else // 판매 모드 아닌 경우
        {
            if (null != prevSlot)
            {
                prevSlot.SetSelect(false);
            }

            selectedItemGsn = itemslot.EquipItemGsn;
            itemslot.SetSelect(true);

            prevSlot = itemslot;

            ItemInfoSetting(itemslot.ItemData);         // 세팅
            EquipBtn.SetState(UIButtonColor.State.Normal, true);
            EquipBtn.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Shows the detail slot, hides all option labels, then shows only the filled ones. Status
    /// entry 0 goes to MainStat, 1 to SubOption, and 2 to 5 to MainOption[i - 2]; for example,
    /// entry 4 lands in MainOption[2]. Entries with an empty StatName are skipped and their labels
    /// stay hidden.
    /// </summary>
    public void ItemInfoSetting(NetData.ItemData item)
    {
        inventoryslot.gameObject.SetActive(true);
        inventoryslot.Setup(item, UnitItemSlot.eItemType.Armor, false);

        MainStat.gameObject.SetActive(true);
        SubOption.gameObject.SetActive(false);
        for (int i = 0; i < MainOption.Length; ++i)
        {
            MainOption[i].gameObject.SetActive(false);
        }

        List<NetData.EquipItemStatusInfo> StatusInfo = Immortal<NetData>.instance.GetItemStatusInfo(item, 0);
        for (int i = 0; i < StatusInfo.Count; i++)
        {
            if (StatusInfo[i].StatName == string.Empty)
                continue;

            UILabel statLbl = null;
            UILabel statVlaue = null;

            // Together, MainStat, SubOption and the four MainOption labels cover six entries.
            switch (i)
            {
                case 0:
                    statLbl = MainStat;
                    statVlaue = MainStat.transform.FindChild("Lbl").GetComponent<UILabel>();
                    break;
                case 1:
                    statLbl = SubOption;
                    statVlaue = SubOption.transform.FindChild("Lbl").GetComponent<UILabel>();
                    break;
                default:
                    statLbl = MainOption[i - 2];
                    statVlaue = MainOption[i - 2].transform.FindChild("Lbl").GetComponent<UILabel>();
                    break;
            }

            statLbl.text = StatusInfo[i].StatName;
            statVlaue.text = StatusInfo[i].StatValue;
            statLbl.gameObject.SetActive(true);
        }

        ItemNameLbl.gameObject.SetActive(true);
        ItemNameLbl.text = UIHelper.MakeItemName(item.item_gsn);
    }

    /// <summary>
    /// Uses the same filter and pool growth as CreateList, but sets each slot up with a third
    /// argument of true and assigns no click callback. It marks a slot's SelectPanel only if its
    /// gsn is in sellitemDic.
    /// </summary>
    private void SellItemInfoSetting()
    {
        List<NetData.ItemData> item = new List<NetData.ItemData>();

        Dictionary<uint, NetData.ItemData> unit = Immortal<NetData>.instance.GetItemDatas();

        foreach (KeyValuePair<uint, NetData.ItemData> temps in unit)
        {
            if (temps.Value.equip_target_gsn != 0)
                continue;

            if (itemId != temps.Value.item_id)
                continue;

            item.Add(temps.Value);
        }

        if (CreateObjects.Count < item.Count)
        {
            int index = item.Count - CreateObjects.Count;

            for (int i = 0; i < index; ++i)
            {
                GameObject obj = Instantiate(preFab) as GameObject;
                obj.transform.AttachTo(grid.transform);
                CreateObjects.Add(obj.GetComponent<UnitItemSlot>());
            }
        }

        // Clears the marks on every pooled slot first, hidden ones included.
        for (int i = 0; i < CreateObjects.Count; i++)
        {
            CreateObjects[i].SelectPanel.gameObject.SetActive(false);
        }

        //아이템 판매 재세팅
        for (int i = 0; i < CreateObjects.Count; ++i)
        {
            CreateObjects[i].gameObject.SetActive(i < item.Count);

            if (i < item.Count)
            {
                CreateObjects[i].name = "UnitItemSlot" + i.ToString();
                CreateObjects[i].Setup(item[i], UnitItemSlot.eItemType.Armor, true);

                // Fallback target: leaving sell mode re-clicks prevSlot, so this gives it a slot
                // without highlighting it.
                if (i == 0 && null == prevSlot)
                {
                    prevSlot = CreateObjects[i];
                }

                if (sellitemDic.ContainsKey(CreateObjects[i].EquipItemGsn))
                {
                    CreateObjects[i].SelectPanel.gameObject.SetActive(true);
                }
                else
                {
                    CreateObjects[i].SelectPanel.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 판매 모드 on/off
    /// </summary>
    void OnClickSellMode(GameObject sender)
    {
        bSell = !bSell;
        sellitemDic.Clear();
        SetBtnSellMode();
    }

    /// <summary>
    /// 판매 모드 활성화 / 비활성화
    /// </summary>
    void SetBtnSellMode()
    {
        SellItemInfoSetting();
        if (bSell)
        {
            btnSellMode.transform.FindChild("BackGround").gameObject.SetActive(true);
            SellBtn.gameObject.SetActive(true);

            if (null != prevSlot)
            {
                prevSlot.SetSelect(false);
            }
        }
        else
        {
            btnSellMode.transform.FindChild("BackGround").gameObject.SetActive(false);
            
            if (null != prevSlot)
            {                                
                OnClickInvenSlot(prevSlot);
                CourseMenu.ShowList();
            }

            SellBtn.gameObject.SetActive(false);
        }

        OnPriceBase(bSell);
    }

    /// <summary>
    /// 가격 포맷 애니메이션
    /// </summary>
    void OnPriceBase(bool bOn)
    {
        TweenScale ts = sellPriceBase.GetComponent<TweenScale>();
        sellPriceLbl.text = "0";

        if (bOn)
        {
            ts.from = sellPriceBase.transform.localScale;
            ts.to = Vector3.one;
            ts.duration = 0.05f;
        }
        else
        {
            ts.from = sellPriceBase.transform.localScale;
            ts.to = new Vector3(0, 1, 1);
            ts.duration = 0.05f;
        }

        ts.ResetToBeginning();
        ts.PlayForward();

    }

    /// <summary>
    /// Sums sellCost from the enchant table for each marked item, keyed by its equipmentType,
    /// star_grade and enchant_grade; gsns missing from NetData are skipped. For example, items
    /// costing 120 and 300 show "420".
    /// </summary>
    private void SellCalc()
    {
        uint priceSum = 0;
        foreach (uint kv in sellitemDic.Keys)
        {
            NetData.ItemData data = Immortal<NetData>.instance.GetItemData(kv);
            if (null != data)
            {
                EquipmentLowData.DataInfo dataInfo = LowDataMgr.GetEquipmentData(data.item_id);
                EquipmentLowData.EnchantmentInfo info = LowDataMgr.GetEquipmentEnchantData(dataInfo.equipmentType, data.star_grade, data.enchant_grade);
                priceSum += info.sellCost;
            }
        }
        sellPriceLbl.text = priceSum.ToString();
    }
}
