/*
 * Lists the unit's unequipped inventory items, lets the player pick one to equip in place of the
 * current item, sell several at once, or open enchanting. CreateList fills the grid and, outside
 * sell mode, auto-selects the first slot through OnClickInvenSlot, which records it in prevSlot
 * and fills the detail labels through ItemInfoSetting. The sell toggle runs OnClickTrnaferBtn,
 * which swaps Modebtn's click handler between the equip-change flow and the sell flow and moves
 * selection state between prevSlot and sellitemDic. Server requests run behind confirmation
 * popups, and on success the local item data is updated and the list is rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;
using TinyJSON;
using System;

/// <summary>
/// parentPanel supplies unitGsn (the unit being edited) and itemGsn (its current item in this slot,
/// 0 when empty); both steer the list filter and the equip request.
/// </summary>
public class ChangeEquipmentMenu : ListBase<EquipmentManagePanel>
{
    private UnitItemSlot inventoryslot;
    private UILabel ItemNameLbl, MainStat, SubOption;
    /// <summary>
    /// Labels for status entries 2 to 5; entries 0 and 1 go to MainStat and SubOption.
    /// </summary>
    private UILabel[] MainOption = new UILabel[4];
    private UIToggle SellModeBtn;
    private Transform SellModeTr;
    private UILabel SelectedCount, Price;
    private UIButton Modebtn;
    private UIButton EnchantBtn;
    public UIScrollView ScrollView;
    private UIGrid grid;
    private GameObject preFab;
    /// <summary>
    /// The slot selected in change mode. The equip, enchant and leave-sell-mode paths all read it,
    /// and selecting in sell mode leaves it untouched.
    /// </summary>
    private UnitItemSlot prevSlot;
    /// <summary>
    /// Slots picked for sale, keyed by EquipItemGsn. The slot is stored so its highlight can be
    /// cleared when sell mode ends.
    /// </summary>
    public Dictionary<uint, UnitItemSlot> sellitemDic = new Dictionary<uint, UnitItemSlot>();

    protected override void Init()
    {
        base.Init();
        // A standalone preview slot shown beside the stats. It is separate from the list slots, so
        // selecting it never affects the grid.
        inventoryslot = ((GameObject)Instantiate(Resources.Load("UI/UnitItemSlot"))).GetComponent<UnitItemSlot>();
        inventoryslot.transform.parent = UIBasePanel.Find(transform, "UnitManagementSlot").transform;
        inventoryslot.transform.localPosition = Vector3.zero;
        inventoryslot.transform.localScale = Vector3.one;
        ItemNameLbl = UIBasePanel.Find<UILabel>(transform, "ItemNameLbl");
        ScrollView = UIBasePanel.Find<UIScrollView>(transform, "ScrollView");
        grid = UIBasePanel.Find<UIGrid>(transform, "ScrollView/Grid");
        SellModeBtn = UIBasePanel.Find<UIToggle>(transform, "SellModeBtn");
        Transform t = transform.FindChild("Stat");
        MainStat = t.FindChild("value1").GetComponent<UILabel>();
        SubOption = t.FindChild("value2").GetComponent<UILabel>();
        MainOption[0] = t.FindChild("value3").GetComponent<UILabel>();
        MainOption[1] = t.FindChild("value4").GetComponent<UILabel>();
        MainOption[2] = t.FindChild("value5").GetComponent<UILabel>();
        MainOption[3] = t.FindChild("value6").GetComponent<UILabel>();

        SellModeTr = UIBasePanel.Find<Transform>(transform, "SellModeTr");
        SelectedCount = UIBasePanel.Find<UILabel>(SellModeTr, "SelectedCount");
        Price = UIBasePanel.Find<UILabel>(SellModeTr, "Price");
        Modebtn = UIBasePanel.Find<UIButton>(transform, "ChangeBtn");
        EnchantBtn = UIBasePanel.Find<UIButton>(transform, "EnchantBtn");

        // Only the toggle's handler is fixed here; Modebtn's handler is reassigned by
        // OnClickTrnaferBtn each time the mode changes.
        UIEventListener.Get(SellModeBtn.gameObject).onClick = OnClickTrnaferBtn;
        UIEventListener.Get(Modebtn.gameObject).onClick = OnClickEquiChangeBtn;
        UIEventListener.Get(EnchantBtn.gameObject).onClick = OnEnchantButtonClk;

        preFab = Resources.Load("UI/UnitItemSlot") as GameObject;
    }


    public override void ShowList(int type, params object[] args)
    {
        // The toggle is forced off and the mode handler runs directly, so every opening starts in
        // change mode with an empty sell selection.
        SellModeBtn.value = false;
        OnClickTrnaferBtn(null);
        MainStat.gameObject.SetActive(false);
        SubOption.gameObject.SetActive(false);
        for(int i=0; i<MainOption.Length; i++)
            MainOption[i].gameObject.SetActive(false);
        inventoryslot.gameObject.SetActive(false);
        ItemNameLbl.gameObject.SetActive(false);
        CreateList();
    }
    
    private void CreateList()
    {
        ClearContents();

        int lastindex = 0;
        
        Dictionary<uint, NetData.ItemData> inveData = Immortal<NetData>.instance.GetItemDatas();
      
        foreach(KeyValuePair<uint, NetData.ItemData> pair in inveData)
        {
            // Skips the item the unit already holds. It also skips items equipped on any unit,
            // since equip_target_gsn is nonzero for those.
            if (parentPanel.itemGsn == pair.Key)
                continue;
            if (pair.Value.equip_target_gsn != 0)
                continue;
            // When the unit holds an item, only items with the same item_id are offered. When
            // itemGsn is 0, every unequipped item is listed.
            if (parentPanel.itemGsn != 0 && pair.Value.item_id != inveData[parentPanel.itemGsn].item_id)
                continue;

            GameObject equipInvenItemSlotObj = AddContents(preFab, grid.transform);
            UnitItemSlot itemSlot = equipInvenItemSlotObj.GetComponent<UnitItemSlot>();
            itemSlot.Setup(pair.Value, UnitItemSlot.eItemType.Armor, true);
            itemSlot.CallBack = OnClickInvenSlot;
            // lastindex only detects the first added slot. That slot is auto-selected so the
            // detail pane is filled, but not in sell mode, where a click would mark it for sale.
            if (lastindex == 0 && !SellModeBtn.value)
            {
                OnClickInvenSlot(itemSlot);
            }
            lastindex++;
        }

        // Both the visual state and the collider are switched, so an empty list shows the buttons
        // as disabled and they also ignore clicks.
        if (contentsList.Count == 0)
        {
            Modebtn.SetState(UIButtonColor.State.Disabled, true);
            Modebtn.GetComponent<BoxCollider>().enabled = false;
            EnchantBtn.SetState(UIButtonColor.State.Disabled, true);
            EnchantBtn.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            Modebtn.SetState(UIButtonColor.State.Normal, true);
            Modebtn.GetComponent<BoxCollider>().enabled = true;
            EnchantBtn.SetState(UIButtonColor.State.Normal, true);
            EnchantBtn.GetComponent<BoxCollider>().enabled = true;
        }

        ScrollView.ResetPosition();
        grid.Reposition();
    }

    /// <summary>
    /// The preview and name are always updated. In sell mode the click is handed to OnClickSellMode
    /// before prevSlot changes, so the change-mode selection survives.
    /// </summary>
    private void OnClickInvenSlot(UnitItemSlot sender)
    {
        UnitItemSlot slot = sender;
        NetData.ItemData selectItem = slot.ItemData;
        EquipmentLowData.DataInfo selectItemData = LowDataMgr.GetEquipmentData(selectItem.item_id);

        inventoryslot.gameObject.SetActive(true);
        inventoryslot.Setup(selectItem, UnitItemSlot.eItemType.Armor, true);
        inventoryslot.SetSelect(false);
        ItemNameLbl.gameObject.SetActive(true);
        ItemNameLbl.text = LowDataMgr.GetLocale(selectItemData.stringId).title;

        if (SellModeBtn.value)
        {
            OnClickSellMode(slot);
            return;
        }

        if (prevSlot != null)
            prevSlot.SetSelect(false);
        slot.SetSelect(true);
        prevSlot = slot;

        ItemInfoSetting(slot.ItemData);
    }

    /// <summary>
    /// Sub and main option labels are hidden first, so an item with fewer stats leaves no stale
    /// rows from the previous item. A null item hides the whole pane.
    /// </summary>
    public void ItemInfoSetting(NetData.ItemData itemData)
    {
        SubOption.gameObject.SetActive(false);
        for (int i = 0; i < MainOption.Length; i++)
            MainOption[i].gameObject.SetActive(false);

        if (itemData == null)
        {
            inventoryslot.gameObject.SetActive(false);
            ItemNameLbl.gameObject.SetActive(false);
            MainStat.gameObject.SetActive(false);
            return;
        }
       
        inventoryslot.gameObject.SetActive(true);
        inventoryslot.SetSelect(false);
        MainStat.gameObject.SetActive(true);
        ItemNameLbl.gameObject.SetActive(true);

        // Entry index picks the label: 0 goes to MainStat, 1 to SubOption, and i goes to
        // MainOption[i-2]. For example, entry 3 fills MainOption[1]. The mapping expects at most
        // six entries.
        List<NetData.EquipItemStatusInfo> statusList = Immortal<NetData>.instance.GetItemStatusInfo(itemData, 0);
        for(int i=0; i<statusList.Count; i++)
        {
            // A skipped entry from index 1 up keeps its label hidden from the reset above.
            if (statusList[i].StatName == string.Empty)
                continue;
            UILabel statLabel = null;
            UILabel statLbl = null;
            switch (i)
            {
                case 0:
                    statLabel = MainStat;
                    statLbl = MainStat.transform.FindChild("Lbl").GetComponent<UILabel>();
                    break;
                case 1:
                    statLabel = SubOption;
                    statLbl = SubOption.transform.FindChild("Lbl").GetComponent<UILabel>();
                    break;
                default:
                    statLabel = MainOption[i-2];
                    statLbl = MainOption[i - 2].transform.FindChild("Lbl").GetComponent<UILabel>();
                    break;
            }
            statLabel.text = statusList[i].StatName;
            statLbl.text = statusList[i].StatValue;
            statLabel.gameObject.SetActive(true);
        }
        // Replaces the locale title set by OnClickInvenSlot with the helper-built item name.
        ItemNameLbl.text = UIHelper.MakeItemName(itemData.item_gsn, true, false);
    }

    private void OnClickSellMode(UnitItemSlot slot)
    {
        NetData.ItemData data = Immortal<NetData>.instance.GetItemData(slot.EquipItemGsn);
        // Locked items (lock state 2) are refused with a toast and never enter the sale set.
        if (data!=null && data.item_lock_state == 2)
        {
            //               잠금 설비를 판매할 수 없습니다
            Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(1448).desc);
            slot.SetSelect(false);
            return;
        }
        slot.SetSelect(true);
        // A second click on a selected slot unselects it and removes it, so each click toggles
        // membership.
        if (sellitemDic.ContainsKey(slot.EquipItemGsn))
        {
            slot.SetSelect(false);
            sellitemDic.Remove(slot.EquipItemGsn);
        }
        else
            sellitemDic.Add(slot.EquipItemGsn, slot);

        // While anything remains selected, the pane shows the clicked item, even if that click
        // just removed it.
        if (sellitemDic.Count > 0)
            ItemInfoSetting(slot.ItemData);
        else
            ItemInfoSetting((NetData.ItemData)null);

        SelectedCount.text = sellitemDic.Count.ToString();
        // The total is rebuilt from the whole set on each click from each item's enchant-table
        // sellCost, looked up by equipment type, star grade and enchant grade. For example, picked
        // items worth 100 and 250 show "350".
        uint costPrice = 0;
        foreach (uint k in sellitemDic.Keys)
        {
            NetData.ItemData item = Immortal<NetData>.instance.GetItemData(k);
            EquipmentLowData.DataInfo originData = LowDataMgr.GetEquipmentData(item.item_id);
            EquipmentLowData.EnchantmentInfo enchantData = LowDataMgr.GetEquipmentEnchantData(originData.equipmentType, item.star_grade, item.enchant_grade);

            costPrice += enchantData.sellCost;
        }
        Price.text = costPrice.ToString();
    }

    /// <summary>
    /// Needs a change-mode selection. prevSlot is read again inside the callbacks, so it uses
    /// whatever slot is selected when the confirm button is pressed.
    /// </summary>
    private void OnClickEquiChangeBtn(GameObject sender)
    {
        if (prevSlot == null)
            return;

        StartCoroutine(
            UIHelper.ErrPopup(
                LowDataMgr.GetLocale(90132).desc,
                () =>
                {
                    NetData.ItemData itemInfo = Immortal<NetData>.instance.GetItemData(prevSlot.EquipItemGsn);
                    if (itemInfo != null)
                    {
                        // For a locked item the lock request goes first, and the equip request is
                        // chained in its callback only if it succeeds.
                        if (itemInfo.item_lock_state == 2)
                        {
                            Singleton<WebSender>.instance.P_ITEM_LOCK(prevSlot.EquipItemGsn, (response) =>
                            {
                                // Any ecode other than "0" ends the chain silently, with a log
                                // only in test mode, so no local data changes.
                                if ((string)response["ecode"] != "0")
                                {
                                    if (GameDefine.TestMode)
                                        Debug.Log("아이템 잠금 에러");

                                    return;
                                }

                                Singleton<WebSender>.instance.P_ITEM_EQUIP(parentPanel.unitGsn, prevSlot.EquipItemGsn, 0, (response2) =>
                                {
                                    if ((string)response2["ecode"] != "0")
                                    {
                                        if (GameDefine.TestMode)
                                            Debug.Log("아이템 장착 에러");
                                        return;
                                    }
                                    ResetChangeItemData();
                                });
                            });
                        }
                        else
                        {
                            Singleton<WebSender>.instance.P_ITEM_EQUIP(parentPanel.unitGsn, prevSlot.EquipItemGsn, 0, (response) =>
                            {
                                if ((string)response["ecode"] != "0")
                                {
                                    if (GameDefine.TestMode)
                                        Debug.Log("아이템 장착 에러");
                                    return;
                                }
                                ResetChangeItemData();
                            });
                        }
                    }
                },
                () =>
                {
                    return;
                }));
    }

    /// <summary>
    /// Runs after a successful equip. The old item's gsn is removed from local data and the new
    /// item becomes parentPanel.itemGsn.
    /// </summary>
    private void ResetChangeItemData()
    {
        if (parentPanel.itemGsn != 0)
            Immortal<NetData>.instance.RemoveItemData(parentPanel.itemGsn);
        // Must come before CreateList. The rebuild filters on the new itemGsn, and its auto-select
        // replaces prevSlot.
        parentPanel.itemGsn = prevSlot.EquipItemGsn;
        ItemInfoSetting((NetData.ItemData)null);
        CreateList();
        parentPanel.UpdateLeftData(parentPanel.unitGsn, parentPanel.itemGsn);
    }

    /// <summary>
    /// Keys are copied into a list that the request and the success callback share after
    /// sellitemDic is cleared.
    /// </summary>
    private void OnClickSellBtn(GameObject sender)
    {
        List<uint> delList = new List<uint>();
        foreach (uint k in sellitemDic.Keys)
            delList.Add(k);

        if (delList.Count == 0)
        {
            Immortal<UIMgr>.instance.OpenToastPanel("판매할 아이템을 선택해주세요");
            return;
        }

        // 선택한 설비 %0를 팔겠습니까?
        StartCoroutine(UIHelper.ErrPopup(
            string.Format(LowDataMgr.GetLocale(90138).desc, Price.text), 
            // 네
            delegate ()
            {
                // Runs only on the popup's confirm button. The removals, the list rebuild and the
                // counter reset happen only after the server answers with ecode "0".
                Singleton<WebSender>.instance.P_ITEM_SELL(delList, (response) =>
                     {
                         if ((string)response["ecode"] != "0")
                         {
                             if (GameDefine.TestMode)
                                 Debug.Log("아이템 판매 에러");
                             return;
                         }
                         for (int i = 0; i < delList.Count; i++)
                             Immortal<NetData>.instance.RemoveItemData(delList[i]);

                         ItemInfoSetting((NetData.ItemData)null);
                         // Cleared before the rebuild. Because sell mode is still on, CreateList
                         // auto-selects nothing and the counters start again at zero.
                         sellitemDic.Clear();
                         CreateList();
                         SelectedCount.text = "0";
                         Price.text = "0";
                     });
            }
            ));
    }
    
    /// <summary>
    /// The toggle already holds its new value when this runs, so value true means sell mode was
    /// just entered.
    /// </summary>
    private void OnClickTrnaferBtn(GameObject sender)
    {
        UILabel btnLbl = Modebtn.transform.FindChild("Lbl").GetComponent<UILabel>();
        SellModeTr.gameObject.SetActive(SellModeBtn.value);
        EnchantBtn.gameObject.SetActive(!SellModeBtn.value);
        if (SellModeBtn.value)
        {
            UIEventListener.Get(Modebtn.gameObject).onClick = OnClickSellBtn;
            btnLbl.text = "판매";
            SelectedCount.text = "0";
            Price.text = "0";
            // Only the highlight is cleared. prevSlot keeps its reference so the selection can be
            // restored when sell mode ends.
            if (prevSlot != null)
                prevSlot.SetSelect(false);
            SellModeBtn.transform.FindChild("BackGround").gameObject.SetActive(true);
            
        }
        else
        {
            foreach (UnitItemSlot v in sellitemDic.Values)
            {
                // Skips entries whose slot is null, which in Unity also covers destroyed objects.
                if (v == null)
                    continue;
                v.SetSelect(false);
            }
            sellitemDic.Clear();

            ItemInfoSetting((NetData.ItemData)null);
            // Runs after the sell set is cleared and the toggle is off, so OnClickInvenSlot takes
            // the change-mode path and highlights prevSlot again.
            if (prevSlot != null)
                OnClickInvenSlot(prevSlot);

            UIEventListener.Get(Modebtn.gameObject).onClick = OnClickEquiChangeBtn;
            btnLbl.text = "교체";
            SellModeBtn.transform.FindChild("BackGround").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the enchant panel with the selected item's gsn and a refresh callback.
    /// </summary>
    private void OnEnchantButtonClk(GameObject obj)
    {
        if (prevSlot == null || prevSlot.ItemData == null)
            return;

        // The explicit Action<uint> type selects the gsn overload of ItemInfoSetting instead of
        // the ItemData one.
        System.Action<uint> reSet = ItemInfoSetting;
        GameObject loadObj = UIMgr.Open("Equipment/EquipmentEnchantPanel", new object[] { prevSlot.ItemData.item_gsn, reSet });
        loadObj.GetComponent<EquipmentEnchantPanel>().TranscendFailCallBack = () =>
            {
                // 초월실패시에는 리셋한다
                prevSlot = null;
                // A failed transcend clears the selection and rebuilds the list, so the first
                // listed item is then auto-selected as prevSlot.
                CreateList();
            };
    }


    /// <summary>
    /// Refresh callback for the enchant panel. It finds the item by gsn and redraws prevSlot, the
    /// preview and the details. It needs prevSlot to be set, and an unknown gsn changes nothing.
    /// </summary>
    public void ItemInfoSetting(uint itemGsn)
    {
        Dictionary<uint, NetData.ItemData> inveData = Immortal<NetData>.instance.GetItemDatas();
        foreach (KeyValuePair<uint, NetData.ItemData> pair in inveData)
        {
            if (pair.Key != itemGsn)
                continue;

            prevSlot.Setup(pair.Value, UnitItemSlot.eItemType.Armor, true);
            prevSlot.SetSelect(true);
            inventoryslot.Setup(pair.Value, UnitItemSlot.eItemType.Armor, true);
            ItemInfoSetting(pair.Value);
            break;
        }
    }
}
