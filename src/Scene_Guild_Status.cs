/*
 * A scroll-view cell that shows one collection entry: a unit icon, a name, three set-option texts
 * and six equipment icons. UpdateData copies the bound slot data into these widgets and rebuilds a
 * table that pairs each equipment icon with its item id. Clicking an icon looks up that pair and
 * asks the enclosing CollectionPanel's item scroll view to list that item id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CollectionItemCell : FreeScrollViewCell
{
    public UISprite icon;
    public UISprite weponicon;
    public UISprite helmeticon;
    public UISprite armoricon;
    public UISprite gauntleticon;
    public UISprite pantsicon;
    public UISprite shoesicon;
    public UILabel charname;
    public UILabel setoption1str;
    public UILabel setoption2str;
    public UILabel setoption3str;
    /// <summary>
    /// Rebuilt on every UpdateData in weapon, helmet, armor, gauntlet, pants, shoes order, and
    /// searched by GameObject on click.
    /// </summary>
    List<CollectionEquipmentInfo> collectionEquipInfoList = new List<CollectionEquipmentInfo>();

    public class CollectionEquipmentInfo
    {
        public GameObject Object;
        public uint itemId;
    }
    
    CollectionItemScrollView.Slotdata slotData = null;

    /// <summary>
    /// Handlers are registered once per cell, so when a cell is reused only the data changes and
    /// clicks act on the current slotData.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(weponicon.gameObject).onClick = OnClickItem;
        UIEventListener.Get(helmeticon.gameObject).onClick = OnClickItem;
        UIEventListener.Get(armoricon.gameObject).onClick = OnClickItem;
        UIEventListener.Get(gauntleticon.gameObject).onClick = OnClickItem;
        UIEventListener.Get(pantsicon.gameObject).onClick = OnClickItem;
        UIEventListener.Get(shoesicon.gameObject).onClick = OnClickItem;
    }

    public override void UpdateData(FreeCellData CellData)
    {
        // CellData must be a CollectionItemCellItem, since any other type leaves item null before
        // its fields are read.
        CollectionItemCellItem item = CellData as CollectionItemCellItem;

		slotData = item.slotdata;

        Immortal<AtlasMgr>.instance.SetUnitTex(icon, item.slotdata.iconname);
        charname.text = item.slotdata.charname;
        setoption1str.text = item.slotdata.setoption1str;
        setoption2str.text = item.slotdata.setoption2str;
        setoption3str.text = item.slotdata.setoption3str;

        weponicon.spriteName = item.slotdata.weaponiconstr;
        helmeticon.spriteName = item.slotdata.helmeticonstr;
        armoricon.spriteName = item.slotdata.armoriconstr;
        gauntleticon.spriteName = item.slotdata.gauntleticonstr;
        pantsicon.spriteName = item.slotdata.pantsiconstr;
        shoesicon.spriteName = item.slotdata.shoesiconstr;

        // Cleared first because cells are reused: Find returns the first match, so stale entries
        // for the same icons would otherwise win.
        collectionEquipInfoList.Clear();
        CollectionEquipmentInfo temp = new CollectionEquipmentInfo();
        temp.Object = weponicon.gameObject;
        temp.itemId = item.slotdata.weaponid;
        collectionEquipInfoList.Add(temp);

        temp = new CollectionEquipmentInfo();
        temp.Object = helmeticon.gameObject;
        temp.itemId = item.slotdata.helmetid;
        collectionEquipInfoList.Add(temp);

        temp = new CollectionEquipmentInfo();
        temp.Object = armoricon.gameObject;
        temp.itemId = item.slotdata.armorid;
        collectionEquipInfoList.Add(temp);

        temp = new CollectionEquipmentInfo();
        temp.Object = gauntleticon.gameObject;
        temp.itemId = item.slotdata.gauntletid;
        collectionEquipInfoList.Add(temp);

        temp = new CollectionEquipmentInfo();
        temp.Object = pantsicon.gameObject;
        temp.itemId = item.slotdata.pantsid;
        collectionEquipInfoList.Add(temp);

        temp = new CollectionEquipmentInfo();
        temp.Object = shoesicon.gameObject;
        temp.itemId = item.slotdata.shoesid;
        collectionEquipInfoList.Add(temp);

        // One-shot selection: acts as a weapon-icon click so the panel lists that item, then
        // clears the flag so rebinding while scrolling does not repeat it. It has to run after the
        // table is rebuilt.
        if (slotData.bselect)
        {
            OnClickItem(weponicon.gameObject);
            slotData.bselect = false;
        }
    }
        
    /// <summary>
    /// Does nothing if no data is bound, no CollectionPanel ancestor exists, or the sender is not
    /// one of the six icons.
    /// </summary>
    void OnClickItem(GameObject sender)
    {
        if ( null != slotData )
        {
            CollectionPanel panel = NGUITools.FindInParents<CollectionPanel>(gameObject);
            if (null != panel)
            {
                CollectionEquipmentInfo target = collectionEquipInfoList.Find(u => u.Object == sender);

                if (null != target)
                {
                    panel.ItemZoneScrollView.SetList(target.itemId);
                }
            }
        }
    }
}
/// <summary>
/// The data record bound to a CollectionItemCell. UpdateData reads only slotdata.
/// </summary>
public class CollectionItemCellItem : FreeCellData
{
    public int Index { get { return m_Index; } set { m_Index = value; } }
    public int m_Index = 0;
    public string Value;
	public CollectionItemScrollView.Slotdata slotdata;
    public CollectionItemScrollView parent;
}
