/*
 * Each test starts from Town.Enter, so it gets a fresh guest account, then drives the screens with
 * Town.Click and waits on server replies with PlayerLoop.RunUntil. Expected label texts are
 * recomputed from the LowDataMgr tables and the NetData singleton and compared with what the
 * panels show. The sort tests skip the screens and call the Singleton sorters directly. Those
 * sorters keep their direction flag between calls, so expectations read it back rather than assume
 * a start direction.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Units, equipment and collection from the town: the unit screen with LeaderSettingPanel, EquipItemPanel, the
// collection and its hero board; then the sort and stat rules these screens show.
[Collection("engine")]
public class UnitsTests
{
    /// <summary>
    /// Every access returns the current NetData singleton, which server replies update, so a value
    /// read after a RunUntil reflects the replies received so far.
    /// </summary>
    static NetData Net { get { return Immortal<NetData>.instance; } }

    // The toast's message while it shows (it hides itself after two seconds).
    static string Toast()
    {
        // Returns null when no ToastMsgPanel is found, so a caller's Assert.Equal fails instead of
        // throwing. Callers read it a few frames after the click, well inside the toast's two
        // seconds.
        ToastMsgPanel toast = Object.FindObjectOfType<ToastMsgPanel>();
        return toast == null ? null : toast.MsgLbl.text;
    }

    /// <summary>
    /// The caller must already have chosen the unit with Town.ChooseUnit. The same three clicks
    /// toggle the lock, so calling it with SIMPLE and then OFF locks and then unlocks the same
    /// unit.
    /// </summary>
    static void LockByLeaderSetting(NetData.UnitData unit, uint expected)
    {
        Town.Click("UnitManagerPanel", "SettingBtn", 5);
        Town.Click("LeaderSettingPanel", "UnitLockObj", 5);
        Town.Click("LeaderSettingPanel", "ChangeBtn", 5);
        // The confirmation popup is awaited only after the reply has set the lock state, and it
        // must be dismissed before the next Town.Click on UnitManagerPanel.
        Assert.True(PlayerLoop.RunUntil(() => unit.pc_lock_state == expected, 300));
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("Popup/PopupBase") != null, 60));
        Town.Click("Popup/PopupBase", "OkBtn", 5);
    }

    [Fact]
    public void TheUnitScreenLocksAndUnlocksAHeroAndRefusesToSellALockedOne()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/UnitBtn");
        UnitManagerPanel panel = UIMgr.GetUI("UnitManagerPanel").GetComponent<UnitManagerPanel>();
        int count = Net.GetUnitDatas().Count;
        // The label is the unit count over the account's slot count; for example, 5 units and 30
        // slots read "5/30".
        Assert.Equal(count + "/" + Net.userInfo.pc_slot_cnt, panel.UnitCountLbl.text);

        // The leader is found by its LEADER lock type, not by position in the list.
        NetData.UnitData leader = new List<NetData.UnitData>(Net.GetUnitDatas().Values).Find(u => u.pc_lock_state == NetData.PC_LOCK_TYPE.LEADER);
        Town.ChooseUnit(leader.pc_gsn);
        Assert.Equal(NetData.UnitSlotData.CreateSlotData(leader, true).GetUnitName(), panel.MiniInfo.nameLbl.text);
        Town.Click("UnitManagerPanel", "SettingBtn", 5);
        Town.Click("LeaderSettingPanel", "SellBtn", 5);
        // Selling a leader is refused with locale 1452's toast, and the panel stays open with no
        // sell popup.
        Assert.Equal(LowDataMgr.GetLocale(1452).title, Toast());
        Assert.NotNull(UIMgr.GetUI("LeaderSettingPanel"));
        Assert.Null(UIMgr.GetUI("Popup/SellPopupbase"));
        Town.Click("LeaderSettingPanel", "CloseBtn", 5);

        // The first OFF-locked unit is locked, unlocked and then sold. The unchanged count at the
        // end of this block shows that toggling the lock removed nothing.
        NetData.UnitData other = new List<NetData.UnitData>(Net.GetUnitDatas().Values).Find(u => u.pc_lock_state == NetData.PC_LOCK_TYPE.OFF);
        Town.ChooseUnit(other.pc_gsn);
        LockByLeaderSetting(other, NetData.PC_LOCK_TYPE.SIMPLE);
        LockByLeaderSetting(other, NetData.PC_LOCK_TYPE.OFF);
        Assert.Equal(count, Net.GetUnitDatas().Count);

        // Unlocked, it sells for the price of its grade and level.
        uint gold = Net.Gold;
        Town.Click("UnitManagerPanel", "SettingBtn", 5);
        Town.Click("LeaderSettingPanel", "SellBtn", 5);
        // No RunUntil follows: Town.Click's default of 60 frames is what lets the sell reply
        // arrive before the count and gold checks.
        Town.Click("Popup/SellPopupbase", "OkBtn");
        Assert.Equal(count - 1, Net.GetUnitDatas().Count);
        // The expected gold comes from DataManager.GetUnitSellCost on the sold unit's star grade
        // and exp, read from the object captured before the sale.
        Assert.Equal(gold + DataManager.GetUnitSellCost(other.star_grade, other.pc_exp), Net.Gold);

        Town.Click("UnitManagerPanel", "CloseBtn");
        Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
    }

    [Fact]
    public void EquipItemPanelSellsAnUnlockedSwordRefusesTheLockedOneAndEquipsIt()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/UnitBtn");
        // This is the unit the panel selected on opening; the sword equipped later must end up
        // with this gsn as its target.
        uint unitGsn = UIMgr.GetUI("UnitManagerPanel").GetComponent<UnitManagerPanel>().SelectUnitGsn;
        Town.Click("UnitManagerPanel", "EquipBtn");
        EquipItemPanel equip = UIMgr.GetUI("EquipItemPanel").GetComponent<EquipItemPanel>();
        Town.Click("EquipItemPanel", "SellModeBtn", 5);

        // A slot with item_lock_state 2 counts as locked and any other state as unlocked. When
        // several match, the last one in the grid wins.
        UnitItemSlot locked = null, unlocked = null;
        foreach (UnitItemSlot slot in equip.grid.GetComponentsInChildren<UnitItemSlot>())
        {
            if (slot.ItemData.item_lock_state == 2) locked = slot;
            else unlocked = slot;
        }
        uint lockedGsn = locked.EquipItemGsn, soldGsn = unlocked.EquipItemGsn;
        uint gold = Net.userInfo.gold;

        UICamera.Click(locked.gameObject);
        PlayerLoop.RunFrames(5);
        // In sell mode a locked item is refused with locale 1448's description and adds nothing,
        // so the price label stays "0".
        Assert.Equal(LowDataMgr.GetLocale(1448).desc, Toast());
        Assert.Equal("0", equip.sellPriceLbl.text);

        UICamera.Click(unlocked.gameObject);
        PlayerLoop.RunFrames(5);
        EquipmentLowData.DataInfo data = LowDataMgr.GetEquipmentData(unlocked.ItemData.item_id);
        // The sell price is looked up in the enchant table by equipment type, star grade and
        // enchant grade together.
        uint price = LowDataMgr.GetEquipmentEnchantData(data.equipmentType, unlocked.ItemData.star_grade, unlocked.ItemData.enchant_grade).sellCost;
        Assert.Equal(price.ToString(), equip.sellPriceLbl.text);
        Town.Click("EquipItemPanel", "LeftPanel/SellBtn", 5);
        Town.Click("Popup/PopupBase", "OkBtn", 5);
        // Removal of the item and the gold gain are awaited separately, each for up to 300 frames;
        // the locked item must survive the sale.
        Assert.True(PlayerLoop.RunUntil(() => Net.GetItemData(soldGsn) == null, 300));
        Assert.True(PlayerLoop.RunUntil(() => Net.userInfo.gold == gold + price, 300));
        Assert.NotNull(Net.GetItemData(lockedGsn));

        // Back in equip mode the locked sword is the one listed: equipping unlocks it first.
        Town.Click("EquipItemPanel", "SellModeBtn", 5);
        Town.Click("EquipItemPanel", "LeftPanel/EquipBtn", 5);
        Town.Click("Popup/PopupBase", "OkBtn", 5);
        Assert.True(PlayerLoop.RunUntil(() => Net.GetItemData(lockedGsn).equip_target_gsn == unitGsn, 300));
        // Equipping leaves the item with lock state 0 as well as a target.
        Assert.Equal(0, Net.GetItemData(lockedGsn).item_lock_state);
        // After equipping, the panel hides itself instead of being destroyed, so the test waits on
        // activeSelf.
        Assert.True(PlayerLoop.RunUntil(() => !equip.gameObject.activeSelf, 60));

        Town.Click("UnitManagerPanel", "CloseBtn");
        Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
    }

    // Closed in sell mode with the second sword picked, EquipItemPanel opens again with its first sword picked.
    [Fact]
    public void EquipItemPanelClosedInSellModeOpensAgainWithItsFirstSwordPicked()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/UnitBtn");
        uint unitGsn = UIMgr.GetUI("UnitManagerPanel").GetComponent<UnitManagerPanel>().SelectUnitGsn;
        Town.Click("UnitManagerPanel", "EquipBtn");
        // The second slot is picked before switching to sell mode and closing. After reopening,
        // the unchanged EquipBtn therefore equips whatever the panel picked anew.
        Town.Click("EquipItemPanel", "LeftPanel/ScrollView/Grid/UnitItemSlot1", 5);
        Town.Click("EquipItemPanel", "SellModeBtn", 5);
        Town.Click("EquipItemPanel", "CloseBtn", 5);

        Town.Click("UnitManagerPanel", "EquipBtn");
        EquipItemPanel equip = UIMgr.GetUI("EquipItemPanel").GetComponent<EquipItemPanel>();
        // The first slot's gsn is read from the reopened grid; equipping it proves the earlier
        // pick of slot 1 was dropped.
        uint first = equip.grid.transform.Find("UnitItemSlot0").GetComponent<UnitItemSlot>().EquipItemGsn;
        Town.Click("EquipItemPanel", "LeftPanel/EquipBtn", 5);
        // The confirmation popup appears only for some items (the locked sword in the previous
        // test needed it), so it is dismissed only when shown.
        if (UIMgr.GetUI("Popup/PopupBase") != null && UIMgr.GetUI("Popup/PopupBase").activeSelf) Town.Click("Popup/PopupBase", "OkBtn", 5);
        Assert.True(PlayerLoop.RunUntil(() => !equip.gameObject.activeSelf, 300));
        Assert.Equal(unitGsn, Net.GetItemData(first).equip_target_gsn);
    }

    [Fact]
    public void EnchantingAnItemRaisesItsEnchantUntilTheTableEnds()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/UnitBtn");
        Town.Click("UnitManagerPanel", "EquipBtn");
        Town.Click("EquipItemPanel", "LeftPanel/UpgradeBtn");
        EquipmentEnchantPanel enchant = UIMgr.GetUI("Equipment/EquipmentEnchantPanel").GetComponent<EquipmentEnchantPanel>();
        // The panel's first parameter is the item's gsn, cast to uint.
        NetData.ItemData item = Net.GetItemData((uint)enchant.parameters[0]);
        EquipmentLowData.DataInfo data = LowDataMgr.GetEquipmentData(item.item_id);

        // Each click raises the enchant while the table has the next grade; at the last one the server refuses.
        for (int grade = item.enchant_grade; ; grade++)
        {
            bool next = LowDataMgr.GetEquipmentEnchantData(data.equipmentType, item.star_grade, grade + 1) != null;
            Town.Click("Equipment/EquipmentEnchantPanel", "EnchantBtn");
            Assert.Equal(next ? grade + 1 : grade, Net.GetItemData(item.item_gsn).enchant_grade);
            Assert.Equal("+" + Net.GetItemData(item.item_gsn).enchant_grade, enchant.EnchantLbl.text);
            // The expected stat is the grade row's value plus the enchant row's value at the
            // current enchant, shown on EquipItemPanel's first stat label.
            uint stat = LowDataMgr.GetEquipmentGradeData(item.item_id, item.star_grade).value + LowDataMgr.GetEquipmentEnchantData(data.equipmentType, item.star_grade, Net.GetItemData(item.item_gsn).enchant_grade).value;
            Assert.Equal(stat.ToString(), UIMgr.GetUI("EquipItemPanel").transform.Find("LeftPanel/Stat/value1/Lbl").GetComponent<UILabel>().text);
            if (!next) break;
        }

        Town.Click("Equipment/EquipmentEnchantPanel", "CloseBtn", 5);
        Town.Click("EquipItemPanel", "CloseBtn", 5);
        Town.Click("UnitManagerPanel", "CloseBtn");
        Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
    }

    [Fact]
    public void TheInventorysItemTabListsTheAccountsItems()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/InventoryBtn");
        Town.Click("Inventory/InventoryPanel", "ItemTabBtn");
        InventoryPanel inventory = UIMgr.GetUI("Inventory/InventoryPanel").GetComponent<InventoryPanel>();
        UnitItemSlot[] slots = inventory.ItemGrid.GetComponentsInChildren<UnitItemSlot>();
        // The slot count must equal the item count, and each slot must hold the very NetData
        // object for its gsn, not a copy.
        Assert.Equal(Net.GetItemDatas().Count, slots.Length);
        foreach (UnitItemSlot slot in slots) Assert.Same(Net.GetItemData(slot.EquipItemGsn), slot.ItemData);

        Town.Click("Inventory/InventoryPanel", "CloseBtn");
        Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
    }

    [Fact]
    public void TheCollectionShowsAHerosMaxStatsAndRefusesASourceNotYetOpen()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/CollectionBtn");
        GameObject panel = UIMgr.GetUI("Collection/CollectionPanel");
        CollectionCharModel model = panel.GetComponent<CollectionPanel>().Charmodelcs;

        // The first element's first hero is chosen as the screen opens; its stats are those of its top level.
        UnitLowData.GradeInfo grade = LowDataMgr.GetUnitGradeInfo(610, 0);
        // This screen shows stats at maxLevel steps of growth, while the detail panel and unit
        // screen below use maxLevel - 1. With atk 100, growth 5 and max 30, this label reads 250
        // and the detail panel's reads 245.
        UnitLowData.PerLevelUpInfo perLevel = LowDataMgr.GetUnitPerLevelUpData(grade.perLevelUpId);
        Assert.Equal(LowDataMgr.GetLocale(grade.stringId).title, model.charnamelabel.text);
        Assert.Equal((grade.atk + perLevel.atkPerLevel * grade.maxLevel).ToString(), model.atklabel.text);
        Assert.Equal((grade.hp + perLevel.hpPerLevel * grade.maxLevel).ToString(), model.hplabel.text);

        Town.Click("Collection/CollectionPanel", "RightTab/ZoneInfo");
        Town.Click("Collection/CollectionPanel", "CharRightGroup/ZoneInfo/ScrollView/Grid/Cell0");
        // The refusal is checked only for an account with no stage clears, comparing the popup's
        // literal message text.
        if (Net.StageClearList.Count == 0)
        {
            Assert.Equal("아직 입장할 수 없습니다.", UIMgr.GetUI("Popup/PopupBase").transform.Find("Message").GetComponent<UILabel>().text);
            Town.Click("Popup/PopupBase", "OkBtn", 5);
        }

        // The items tab has a row of each hero's equipment, the companions tab shows its first companion.
        Town.Click("Collection/CollectionPanel", "MainTab/Item");
        Assert.Equal(model.charnamelabel.text, panel.transform.Find("ItemGroup/ScrollView/Grid/Cell0/NameLbl").GetComponent<UILabel>().text);
        Town.Click("Collection/CollectionPanel", "MainTab/Rabbit");
        // The companion's expected name comes from grade info of id 61 through the one-argument
        // overload.
        Assert.Equal(LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeInfo(61).stringId).title, panel.transform.Find("RabbitGroup/Info/NameLbl").GetComponent<UILabel>().text);

        // Prev returns through the UI stack to the village, and 30 frames let it settle before the
        // check.
        Immortal<UIMgr>.instance.Prev();
        PlayerLoop.RunFrames(30);
        Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
    }

    [Fact]
    public void TheCollectionsDetailShowsTheHerosStatsAtTheChosenLevelWithinItsMaxLevel()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/CollectionBtn");
        Town.Click("Collection/CollectionPanel", "CharGroup/PropertiTab/Forest");
        Town.Click("Collection/CollectionPanel", "CharRightGroup/CharModel/DetailBtn");
        CollectionInfoPanel info = UIMgr.GetUI("CollectionInfoPanel").GetComponent<CollectionInfoPanel>();
        UnitLowData.GradeInfo grade = LowDataMgr.GetUnitGradeInfo(info.unitid, 0);
        UnitLowData.PerLevelUpInfo perLevel = LowDataMgr.GetUnitPerLevelUpData(grade.perLevelUpId);
        Assert.Equal(LowDataMgr.GetLocale(grade.stringId).title, info.NameLabel.text);
        Assert.Equal(grade.maxLevel.ToString(), info.MaxLevelLabel_Value.text);

        // Level 1 shows the grade's stats; each level adds the per-level growth; the level stays within 1 and the max.
        Town.Click("CollectionInfoPanel", "leveldownBtn", 5);
        Assert.Equal("1", info.curLevelLbl.text);
        Assert.Equal(grade.atk.ToString(), info.DamLbl.text);
        // maxLevel + 2 clicks overshoot on purpose, so the label stopping at maxLevel shows the
        // upper clamp.
        for (int i = 0; i < grade.maxLevel + 2; i++) Town.Click("CollectionInfoPanel", "levelupBtn", 1);
        Assert.Equal(grade.maxLevel.ToString(), info.curLevelLbl.text);
        Assert.Equal((grade.atk + perLevel.atkPerLevel * (grade.maxLevel - 1)).ToString(), info.DamLbl.text);
        Assert.Equal((grade.hp + perLevel.hpPerLevel * (grade.maxLevel - 1)).ToString(), info.HpLbl.text);

        Town.Click("CollectionInfoPanel", "CloseButton");
        Assert.False(info.gameObject.activeSelf);
        // Closing the detail must leave no BoardPanel object in the scene.
        Assert.Null(GameObject.Find("BoardPanel"));
        Immortal<UIMgr>.instance.Prev();
        PlayerLoop.RunFrames(30);
        Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
    }

    [Fact]
    public void TheHeroBoardOfTheCollectionAddsAndDeletesTheAccountsComment()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/CollectionBtn");
        Town.Click("Collection/CollectionPanel", "CharGroup/PropertiTab/Forest");
        Town.Click("Collection/CollectionPanel", "CharRightGroup/CharModel/UnitInfoBtn");
        int count = Net.UnitBoardList.Count;

        // The new comment's row is indexed by the count before adding; with 3 comments it appears
        // as Comment3.
        UICamera.Type(UIMgr.GetUI("AssessmentPanel").transform.Find("CommentInput").gameObject, "A fine knight.");
        Town.Click("AssessmentPanel", "AddBtn");
        Assert.Equal(count + 1, Net.UnitBoardList.Count);
        string row = "BoardGrid/Comment" + count;
        Assert.Equal("A fine knight.", UIMgr.GetUI("AssessmentPanel").transform.Find(row + "/CommentLbl").GetComponent<UILabel>().text);

        Town.Click("AssessmentPanel", row + "/DeleteBtn");
        Assert.Equal(count, Net.UnitBoardList.Count);
        Town.Click("AssessmentPanel", "CloseBtn");

        Immortal<UIMgr>.instance.Prev();
        PlayerLoop.RunFrames(30);
        Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
    }

    /// <summary>
    /// Builds a standalone slot with only id, star grade and registration time set, so the sort
    /// sees nothing else.
    /// </summary>
    static NetData.UnitSlotData Slot(uint pcId, int grade, double registered)
    {
        NetData.UnitSlotData slot = new NetData.UnitSlotData();
        slot.Setup(new NetData.UnitData { pc_id = pcId, star_grade = grade, pc_reg_dt = registered }, eInvenType.WakeUp);
        return slot;
    }

    [Fact]
    public void TheGradeSortBreaksTiesByRegistrationAndChoosingItAgainReversesTheOrder()
    {
        Town.Enter();
        // a and c tie on grade 2, and c was registered earlier (0 against 1); b has grade 1.
        // Ascending gives b, c, a and descending gives a, c, b, so the registration tie-break
        // flips with the direction.
        NetData.UnitSlotData a = Slot(610, 2, 1), b = Slot(620, 1, 2), c = Slot(610, 2, 0);
        List<NetData.UnitSlotData> list = new List<NetData.UnitSlotData> { a, b, c };

        Singleton<SorttingUnit>.instance.SorttingStart(list, SorttingUnit.SortState.Grade, false);
        // The direction flag is read after the call, because the singleton keeps it from earlier
        // calls; both outcomes are accepted.
        bool up = Singleton<SorttingUnit>.instance.m_bGrade;
        Assert.Equal(up ? new[] { b, c, a } : new[] { a, c, b }, list.ToArray());

        // Passing true as the third argument reverses the stored direction, which the next line
        // checks before the order.
        Singleton<SorttingUnit>.instance.SorttingStart(list, SorttingUnit.SortState.Grade, true);
        Assert.Equal(!up, Singleton<SorttingUnit>.instance.m_bGrade);
        Assert.Equal(up ? new[] { a, c, b } : new[] { b, c, a }, list.ToArray());
        Assert.Equal((int)SorttingUnit.SortState.Grade, Singleton<SorttingUnit>.instance.SortTabState);
    }

    [Fact]
    public void TheItemEnchantSortOrdersByEnchantAndChoosingItAgainReversesIt()
    {
        Town.Enter();
        // Enchants 3, 1 and 2 sort to b, c, a ascending and a, c, b descending.
        NetData.ItemData a = new NetData.ItemData { enchant_grade = 3 }, b = new NetData.ItemData { enchant_grade = 1 }, c = new NetData.ItemData { enchant_grade = 2 };
        List<NetData.ItemData> list = new List<NetData.ItemData> { a, b, c };

        Singleton<SorttingItem>.instance.SorttingStart(list, SorttingItem.SortState.Enchant, false);
        bool up = Singleton<SorttingItem>.instance.m_bEnchant;
        Assert.Equal(up ? new[] { b, c, a } : new[] { a, c, b }, list.ToArray());

        Singleton<SorttingItem>.instance.SorttingStart(list, SorttingItem.SortState.Enchant, true);
        Assert.Equal(up ? new[] { a, c, b } : new[] { b, c, a }, list.ToArray());
        Assert.Equal((int)SorttingItem.SortState.Enchant, Singleton<SorttingItem>.instance.SortTabState);
    }

    [Fact]
    public void AHerosAttackRisesWithItsLevelAndItsSword()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/UnitBtn");
        UnitManagerPanel panel = UIMgr.GetUI("UnitManagerPanel").GetComponent<UnitManagerPanel>();
        // The attack checked below is the grade's base plus maxLevel - 1 steps of growth; for
        // example, 100 + 5 × 29 = 245 at max level 30.
        Town.Click("UnitManagerPanel", "MaxLevelBtn");
        NetData.UnitData unit = Net.GetUnitData(panel.SelectUnitGsn);
        UnitLowData.GradeInfo grade = LowDataMgr.GetUnitGradeData(unit.pc_id, unit.star_grade, unit.pc_awaken_type);
        float atk = grade.atk + LowDataMgr.GetUnitPerLevelUpData(grade.perLevelUpId).atkPerLevel * (grade.maxLevel - 1);
        Assert.Equal(atk.ToString(), panel.MiniInfo.atkLbl.text);

        // The sword adds its grade's attack and its attack option.
        Town.Click("UnitManagerPanel", "EquipBtn");
        // The default click waits 60 frames for the reply. The first equipped item then adds its
        // grade value and its first main option to the attack.
        Town.Click("EquipItemPanel", "LeftPanel/EquipBtn");
        NetData.ItemData sword = Net.GetUnitEquippedItems(unit.pc_gsn)[0];
        atk += LowDataMgr.GetEquipmentGradeData(sword.item_id, sword.star_grade).value + sword.main_opt_value_arr[0];
        Assert.Equal(atk.ToString(), panel.MiniInfo.atkLbl.text);
    }
}
