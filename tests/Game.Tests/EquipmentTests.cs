/*
 * Plays the hero's equipment screens through Town clicks and checks NetData after each step. Each
 * test starts from ToTheSwords, which enters the town, opens the unit screen and then its
 * equipment list, and returns the chosen hero's gsn. The tests then equip the first listed sword,
 * confirming a popup when one appears. NetData, the low-data tables and the stat generator supply
 * the expected values. Each test closes its panels back to the village at the end.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The hero's equipment beyond equip and sale: taking an item off in UnitInfoPanel, transcending it in
// EquipmentEnchantPanel up to the last grade the table holds, setting a gem into it; then the gem's stat rule.
[Collection("engine")]
public class EquipmentTests
{
    static NetData Net { get { return Immortal<NetData>.instance; } }

    // From the town to EquipItemPanel's swords of the unit screen's chosen hero, whose gsn it returns.
    static uint ToTheSwords()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/UnitBtn");
        uint unitGsn = UIMgr.GetUI("UnitManagerPanel").GetComponent<UnitManagerPanel>().SelectUnitGsn;
        Town.Click("UnitManagerPanel", "EquipBtn");
        return unitGsn;
    }

    [Fact]
    public void TheHerosInfoTakesItsSwordOffAndTheEnchantScreenTranscendsItWhileTheTableHasAGrade()
    {
        uint unitGsn = ToTheSwords();
        Town.Click("EquipItemPanel", "LeftPanel/EquipBtn");
        // Equipping may ask for confirmation through PopupBase, so OK is clicked only when that
        // popup is open.
        if (UIMgr.GetUI("Popup/PopupBase") != null) Town.Click("Popup/PopupBase", "OkBtn");
        List<NetData.ItemData> equipped = Net.GetUnitEquippedItems(unitGsn);
        // Exactly one item is worn after the equip; that item is the sword taken off below.
        Assert.Single(equipped);
        NetData.ItemData sword = equipped[0];

        Town.Click("UnitManagerPanel", "MiniInfo/InfoBtn");
        UnitInfoPanel info = UIMgr.GetUI("UnitInfoPanel").GetComponent<UnitInfoPanel>();
        Assert.Equal(UIHelper.MakeItemName(sword.item_gsn), info.EquipLbl.text);
        Town.Click("UnitInfoPanel", "UnEquipBtn");
        Assert.Empty(Net.GetUnitEquippedItems(unitGsn));
        // Taking the sword off clears the label to an empty string and hides the unequip button.
        Assert.Equal("", info.EquipLbl.text);
        Assert.False(info.UnEquipBtn.activeSelf);
        Town.Click("UnitInfoPanel", "CloseBtn", 5);

        // Each transcend takes the sword one grade up while Equipment_Grade has the next; then the server refuses.
        Town.Click("UnitManagerPanel", "EquipBtn");
        Town.Click("EquipItemPanel", "LeftPanel/UpgradeBtn");
        EquipmentEnchantPanel enchant = UIMgr.GetUI("Equipment/EquipmentEnchantPanel").GetComponent<EquipmentEnchantPanel>();
        // The enchant panel's first parameter is the gsn of the item it was opened for.
        NetData.ItemData item = Net.GetItemData((uint)enchant.parameters[0]);
        // The loop starts at the item's current grade and has no exit condition of its own. It
        // breaks after the first click for which Equipment_Grade has no row at grade + 1. Example:
        // an item at grade 2 whose table ends at 3 is clicked twice, expecting grade 3 and then
        // grade 3 again.
        for (int grade = item.star_grade; ; grade++)
        {
            bool next = LowDataMgr.GetEquipmentGradeData(item.item_id, grade + 1) != null;
            Town.Click("Equipment/EquipmentEnchantPanel", "TranscendBtn");
            Assert.Equal(next ? grade + 1 : grade, Net.GetItemData(item.item_gsn).star_grade);
            // The panel's grade label must match NetData's grade after every click, whether the
            // server accepted the transcend or refused it.
            Assert.Equal(Net.GetItemData(item.item_gsn).star_grade.ToString(), enchant.GradeLbl.text);
            if (!next) break;
        }

        Town.Click("Equipment/EquipmentEnchantPanel", "CloseBtn", 5);
        Town.Click("EquipItemPanel", "CloseBtn", 5);
        Town.Click("UnitManagerPanel", "CloseBtn");
        Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
    }

    [Fact]
    public void TheHerosInfoShowsTheAttackWithoutTheSwordOnceItIsTakenOff()
    {
        uint unitGsn = ToTheSwords();
        // The hero's attack before the sword is put on.
        string bare = NetData.UnitSlotData.CreateSlotData(Net.GetUnitData(unitGsn), true).GetUnitStatus("Atk").ToString();
        Town.Click("EquipItemPanel", "LeftPanel/EquipBtn");
        if (UIMgr.GetUI("Popup/PopupBase") != null) Town.Click("Popup/PopupBase", "OkBtn");
        Town.Click("UnitManagerPanel", "MiniInfo/InfoBtn");
        UnitInfoPanel info = UIMgr.GetUI("UnitInfoPanel").GetComponent<UnitInfoPanel>();
        Assert.NotEqual(bare, info.AtkLbl.text);
        Town.Click("UnitInfoPanel", "UnEquipBtn");
        Assert.Equal(bare, info.AtkLbl.text);
        Town.Click("UnitInfoPanel", "CloseBtn", 5);
        Town.Click("EquipItemPanel", "CloseBtn", 5);
        Town.Click("UnitManagerPanel", "CloseBtn");
    }

    [Fact]
    public void AGemSetInTheHerosSwordAddsItsValueToTheHerosAttack()
    {
        uint unitGsn = ToTheSwords();
        Town.Click("EquipItemPanel", "LeftPanel/UpgradeBtn");
        EquipmentEnchantPanel enchant = UIMgr.GetUI("Equipment/EquipmentEnchantPanel").GetComponent<EquipmentEnchantPanel>();
        NetData.ItemData item = Net.GetItemData((uint)enchant.parameters[0]);
        uint gemId = 0;
        foreach (uint id in LowDataMgr.GetGemDataDic().Keys)
            if (gemId == 0 && Net.GetMaterialItemData((int)id) != null && Net.GetMaterialItemData((int)id).cnt > 0) gemId = id;
        int held = Net.GetMaterialItemData((int)gemId).cnt;

        Town.Click("Equipment/EquipmentEnchantPanel", "GemBtn");
        item = Net.GetItemData(item.item_gsn);
        // Setting the gem puts its id in slot 1 and uses up one of the held gems.
        Assert.Equal(gemId, item.gem_slot_1);
        Assert.Equal(held - 1, Net.GetMaterialItemData((int)gemId).cnt);
        Assert.Equal(LowDataMgr.GetLocale(LowDataMgr.GetItemLowdata(gemId).stringId).title, enchant.GemLbl.text);
        Town.Click("Equipment/EquipmentEnchantPanel", "CloseBtn", 5);

        // Worn, the gem's value joins the hero's attack (gem ability 101 is Attack).
        Town.Click("EquipItemPanel", "LeftPanel/EquipBtn");
        if (UIMgr.GetUI("Popup/PopupBase") != null) Town.Click("Popup/PopupBase", "OkBtn");
        // The sword must now be worn by the hero whose stats are computed below.
        Assert.Equal(unitGsn, Net.GetItemData(item.item_gsn).equip_target_gsn);
        // Attack is computed twice from the same NetData, with slot 1 cleared in between and
        // restored afterwards, so the difference is the gem's share. Example: with 120 attack
        // without the gem and a gem value of 15, the worn total must be 135.
        float withGem = GK_StatGenerator.GenerateTotalStatsFromNetData(Net, unitGsn, 0)[AbilityType.Attack].FinalValue;
        Net.GetItemData(item.item_gsn).gem_slot_1 = 0;
        float withoutGem = GK_StatGenerator.GenerateTotalStatsFromNetData(Net, unitGsn, 0)[AbilityType.Attack].FinalValue;
        Net.GetItemData(item.item_gsn).gem_slot_1 = gemId;
        Assert.Equal(withoutGem + LowDataMgr.GetGemData(gemId).value, withGem);

        Town.Click("UnitManagerPanel", "CloseBtn");
        Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
    }
}
