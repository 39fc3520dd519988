/*
 * Shows an equipment item's icon and localized name, then fills a scroll grid with one cell for
 * each stage that rewards the item. SetList clears the grid, looks up the equipment record, and
 * walks its single-game, raid and secret stage lists in that order. Each nonzero stage id becomes
 * a slot record inside a cell that is tagged with a link type and points back to this view. The
 * grid is refreshed once after all three loops. Awake must run before SetList because it finds the
 * grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionZoneCellItem : FreeCellData
{
    public int m_Index;

    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }

    public string Value;
    /// <summary>
    /// In SetList, slotdata holds a CollectionScrollView.itemSlotdata and parent holds the
    /// CollectionZoneItemScrollView that built the cell.
    /// </summary>
    public object slotdata;
    public object parent;
    public ItemLinkType _ItemLinkType;
}

/// <summary>
/// 아이템에 따른 도감 정보 갱신 코드
/// </summary>
public class CollectionZoneItemScrollView : MonoBehaviour
{
    public FreeScrollGrid grid;
    public UISprite itemIcon;
    public UILabel itemNameLbl;
    public List<CollectionScrollView.itemSlotdata> itemlist = new List<CollectionScrollView.itemSlotdata>();

    private void Awake()
    {
        // The child lookup replaces any grid set in the inspector.
        grid = GetComponentInChildren<FreeScrollGrid>();
    }

    void Start()
    {
    }

    public void SetList(uint itemid)
    {
        // Clearing first makes repeated calls replace the cells rather than append to them.
        grid.ClearItem(true);
        itemlist.Clear();

        #region RESTRUCTURING
        var equipInfo = LowDataMgr.GetEquipmentData(itemid);
        if(equipInfo == null)
        {
            if (GameDefine.TestMode) { Debug.Log("equipInfo null " + itemid); }
            // If the record is missing, the grid stays empty but the icon and name keep their
            // previous values.
            return;
        }

        itemIcon.spriteName = equipInfo.icon;
        itemNameLbl.text = LowDataMgr.GetLocale(equipInfo.stringId).title;

        for (int i = 0; i < equipInfo.rewardStageId.list.Count; i++)
        {
            // uint.Parse throws on a non-numeric or negative entry. Zero entries are skipped, so a
            // list of "0","1201" yields one cell.
            uint stageIDX = uint.Parse(equipInfo.rewardStageId.list[i]);
            if (stageIDX == 0) continue;
            CollectionZoneCellItem tmpcell = new CollectionZoneCellItem();

            var tmpslot = new CollectionScrollView.itemSlotdata();
            tmpslot.stageidx = stageIDX;

            // Index is the position in the source list, not in the grid. Skipped zeros leave gaps,
            // and each of the three loops restarts at 0.
            tmpcell.Index = i;
            tmpcell.parent = this;
            tmpcell.slotdata = tmpslot;
            tmpcell._ItemLinkType = ItemLinkType.SingleGame;
            grid.AddItem(tmpcell, false);
        }

        for (int i = 0; i < equipInfo.rewardRaidId.list.Count; i++)
        {
            uint stageIDX = uint.Parse(equipInfo.rewardRaidId.list[i]);
            if (stageIDX == 0) continue;
            CollectionZoneCellItem tmpcell = new CollectionZoneCellItem();

            var tmpslot = new CollectionScrollView.itemSlotdata();
            tmpslot.stageidx = stageIDX;

            tmpcell.Index = i;
            tmpcell.parent = this;
            tmpcell.slotdata = tmpslot;
            tmpcell._ItemLinkType = ItemLinkType.RaidGame;
            grid.AddItem(tmpcell, false);
        }

        for (int i = 0; i < equipInfo.rewardSecretId.list.Count; i++)
        {
            uint stageIDX = uint.Parse(equipInfo.rewardSecretId.list[i]);
            if (stageIDX == 0) continue;
            CollectionZoneCellItem tmpcell = new CollectionZoneCellItem();

            var tmpslot = new CollectionScrollView.itemSlotdata();
            tmpslot.stageidx = stageIDX;

            tmpcell.Index = i;
            tmpcell.parent = this;
            tmpcell.slotdata = tmpslot;
            tmpcell._ItemLinkType = ItemLinkType.SecretGame;
            grid.AddItem(tmpcell, false);
        }
        #endregion

        // Cells are added with false in the loops, and this single call updates all their data.
        grid.UpdateAllCellData(true);
    }
}
