/*
 * Hero growth through UnitManagerPanel: awakening and upgrading are refused when their costs are
 * not met, and enchanting eats a material hero for exp. The storage panel moves a hero into keep
 * and back, and a kept hero cannot be sold. The last two tests check the level, max-level,
 * transcend and awakened-row rules directly against LowDataMgr tables, so expected values follow
 * the data rather than fixed numbers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Hero growth on the unit screen (UnitManagerPanel's material choice and growth buttons), the heroes' storage; then the
// level and max-level rules the growth rests on.
[Collection("engine")]
public class UnitGrowthTests
{
    static NetData Net { get { return Immortal<NetData>.instance; } }

    [Fact]
    public void EnchantingFeedsAMaterialHeroAndAwakeningIsRefusedWithoutItsGold()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/UnitBtn");
        // Sorting by pc_gsn makes the following Find calls pick the same leader and material every
        // run.
        List<NetData.UnitData> units = Net.GetUnitDatas().Values.OrderBy(u => u.pc_gsn).ToList();
        NetData.UnitData leader = units.Find(u => u.pc_lock_state == NetData.PC_LOCK_TYPE.LEADER);
        NetData.UnitData material = units.Find(u => u.pc_lock_state == NetData.PC_LOCK_TYPE.OFF);
        // Gold and the leader's exp are read before any action, as baselines for the changes
        // checked later.
        uint gold = Net.Gold, exp = leader.pc_exp;

        // The leader's awakening costs more gold than the account holds: refused before any request.
        UnitLowData.AwakencostInfo cost = LowDataMgr.GetUnitAwakenCost(LowDataMgr.GetUnitData(leader.pc_id));
        // The awakening refusal is only tested if the cost really exceeds the gold held.
        Assert.True(cost.costGold > gold);
        Town.ChooseUnit(leader.pc_gsn);
        Town.Click("UnitManagerPanel", "AwakenBtn", 5);
        // The popup formats the locale 50051 text with the shortfall; for a cost of 5000 and 3000
        // gold held, it would show 2000.
        Assert.Equal(string.Format(LowDataMgr.GetLocale(50051).desc, cost.costGold - gold), UIMgr.GetUI("Popup/PopupBase").transform.Find("Message").GetComponent<UILabel>().text);
        Town.Click("Popup/PopupBase", "OkBtn", 5);
        // A refused awakening leaves the awaken type at 0.
        Assert.Equal(0, Net.GetUnitData(leader.pc_gsn).pc_awaken_type);

        // Its upgrade without the materials its row asks for is refused.
        int grade = leader.star_grade;
        Town.Click("UnitManagerPanel", "UpgradeBtn");
        // The star grade is unchanged after an upgrade without its materials.
        Assert.Equal(grade, Net.GetUnitData(leader.pc_gsn).star_grade);

        // A locked hero is no material; the unlocked one feeds the leader the exp of its level-up row.
        Town.Click("UnitManagerPanel", "MaterialBtn", 1);
        Town.ChooseUnit(leader.pc_gsn);
        Town.ChooseUnit(material.pc_gsn);
        Town.Click("UnitManagerPanel", "EnchantBtn", 1);
        // The material hero leaves the unit data once the enchant reply arrives.
        Assert.True(PlayerLoop.RunUntil(() => Net.GetUnitData(material.pc_gsn) == null, 300));
        Assert.True(Net.GetUnitData(leader.pc_gsn).pc_exp > exp);
        Assert.True(Net.Gold < gold);
        // Exactly one hero was consumed by the enchant.
        Assert.Equal(units.Count - 1, Net.GetUnitDatas().Count);

        Town.Click("UnitManagerPanel", "CloseBtn");
        Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
    }

    [Fact]
    public void TheStorageKeepsAHeroWhichTheUnitScreenThenRefusesToSellAndTakesItBack()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/UnitBtn");
        Town.Click("UnitManagerPanel", "StorageBtn");
        Transform panel = UIMgr.GetUI("UnitkeepPanel").transform;
        // Picks the first unlocked hero in the storage grid; locked ones are not used here.
        UnitkeepInvenContent cell = panel.Find("InvenGrid").GetComponentsInChildren<UnitkeepInvenContent>().First(c => c.SlotData.unitData.pc_lock_state == NetData.PC_LOCK_TYPE.OFF);
        NetData.UnitData unit = cell.SlotData.unitData;

        UICamera.Click(cell.gameObject);
        // The hero's position is tested for the keep flag, then for the normal inventory flag
        // being gone.
        Assert.True(PlayerLoop.RunUntil(() => DataManager.GetInvenType(unit.pc_position, InvenType.Keep), 300));
        Assert.False(DataManager.GetInvenType(unit.pc_position, InvenType.Inven));
        // The keep counter reads 1, so this test expects nothing kept before it.
        Assert.Equal("1", panel.Find("KeepCountLbl").GetComponent<UILabel>().text);
        Town.Click("UnitkeepPanel", "CloseBtn");

        // A kept hero is placed: LeaderSettingPanel refuses its sale.
        Town.ChooseUnit(unit.pc_gsn);
        Town.Click("UnitManagerPanel", "SettingBtn", 5);
        Town.Click("LeaderSettingPanel", "SellBtn", 5);
        // The refusal shows locale 1452 as a toast, the same message UnitsTests checks for a
        // locked leader.
        Assert.Equal(LowDataMgr.GetLocale(1452).title, Object.FindObjectOfType<ToastMsgPanel>().MsgLbl.text);
        Town.Click("LeaderSettingPanel", "CloseBtn", 5);
        // The hero still exists after the refused sale.
        Assert.NotNull(Net.GetUnitData(unit.pc_gsn));

        Town.Click("UnitManagerPanel", "StorageBtn");
        // Clicking the first keep slot takes the hero back to the normal inventory.
        Town.Click("UnitkeepPanel", "KeepGrid/Keep0");
        Assert.True(PlayerLoop.RunUntil(() => DataManager.GetInvenType(unit.pc_position, InvenType.Inven), 300));
        Assert.False(DataManager.GetInvenType(unit.pc_position, InvenType.Keep));
        Town.Click("UnitkeepPanel", "CloseBtn");
        Town.Click("UnitManagerPanel", "CloseBtn");
        Assert.True(UIMgr.GetUI("VillagePanel").activeSelf);
    }

    [Fact]
    public void AHerosLevelCountsTheExpRowsItHoldsAndItsMaxLevelFollowsItsTranscendRow()
    {
        Town.Enter();
        UnitLowData.ExpInfo first = LowDataMgr.GetUnitExpList().Find(e => e.grade == 1 && e.level == 1);
        // With the first grade-1 row's total exp, one exp short stays at level 1 and the exact
        // total reaches level 2.
        Assert.Equal(1, DataManager.GetUnitLevel(1, first.levelUpTotalExp - 1, 0));
        Assert.Equal(2, DataManager.GetUnitLevel(1, first.levelUpTotalExp, 0));

        // An untranscended grade 1 hero takes its max level from its grade row.
        NetData.UnitData unit = new NetData.UnitData { pc_id = 620, star_grade = 1 };
        Assert.Equal(LowDataMgr.GetUnitGradeData(620, 1, 0).maxLevel, LowDataMgr.GetMaxLevel(unit));
        unit.pc_transcend_grade = 1;
        // Once transcended, its max level comes from the transcend row instead.
        Assert.Equal(LowDataMgr.GetTranscendInfo(1, 620).maxLevel, LowDataMgr.GetMaxLevel(unit));
    }

    // A transcended hero outdoes its grade; each grade of a hero that can awaken has its awakened row.
    [Fact]
    public void TranscendingRaisesAHerosStatsAndEachGradeHasItsAwakenedRow()
    {
        Town.Enter();
        // The two calls differ only in the last argument, the transcend grade, 0 against 1.
        float atk = GK_StatGenerator.GenerateDefaultStats(LowDataMgr.GetCompositionDataOfUnit(620, 2, 0, 0))[AbilityType.Attack].Value;
        Assert.True(GK_StatGenerator.GenerateDefaultStats(LowDataMgr.GetCompositionDataOfUnit(620, 2, 0, 1))[AbilityType.Attack].Value > atk);
        // For each awakenable hero, grades are walked from its default until the grade table
        // returns null, and each grade must also have a row with awaken type 1.
        foreach (UnitLowData.DataInfo hero in LowDataMgr.UnitDataDic.Values.Where(u => u.isAwaken == 1))
            for (int grade = hero.defaultGrade; LowDataMgr.GetUnitGradeData(hero.id, grade, 0) != null; grade++)
                Assert.NotNull(LowDataMgr.GetUnitGradeData(hero.id, grade, 1));
    }
}
