/*
 * Shows one equipped item or an empty equipment slot. Init stores the item gsn, the item id and an
 * optional friend flag. FillSlot hides everything when the gsn is 0. Otherwise it reads the item
 * from the player's or a friend's data and draws its icon, enchant level and star grade. The plus
 * icon follows NotEquipComPareItem for the item id.
 */
using UnityEngine;

public class EquipItemSlot : SlotBase
{
    UISprite Icon;
    UISprite GradeSpr;
    UISprite SelectedSpr;   
    UISprite AddPlusSpr;
    UISprite LockIcon;
    UILabel LevelLbl;   
    public uint itemGsn;
    public uint itemId;
    public byte slotNum;


    private bool friend;

    /// <summary>
    /// Reads [0] gsn and [1] id before base.Init. Without a third value, friend keeps its current
    /// value.
    /// </summary>
    public override void Init(params object[] _baseData)
    {
        itemGsn = (uint)_baseData[0];
        itemId = (uint)_baseData[1];

        if (_baseData.Length > 2)
            friend = (bool)_baseData[2];

        base.Init(_baseData);        
    }

    protected override void InitControls()
    {
        base.InitControls();
        Icon = transform.FindChild("Icon").GetComponent<UISprite>();
        GradeSpr = transform.FindChild("GradeSpr").GetComponent<UISprite>();
        LevelLbl = transform.FindChild("LvLbl").GetComponent<UILabel>();
        SelectedSpr = transform.FindChild("Selected").GetComponent<UISprite>();
        AddPlusSpr = transform.FindChild("AddItemIcon").GetComponent<UISprite>();
        LockIcon = transform.FindChild("LockIcon").GetComponent<UISprite>();
    }

    public override void FillSlot()
    {
        base.FillSlot();

        bool bNotEquipItem = false;

        if (0 == itemGsn)
        {
            UIActive(false);
            // For an empty slot, the plus icon is the only part that can stay visible.
            bNotEquipItem = Immortal<NetData>.instance.NotEquipComPareItem(itemId);
            AddPlusSpr.gameObject.SetActive(bNotEquipItem);
            return;
        }

        Icon.atlas = AtlasMgr.GetAtlases(1);
        
        NetData.ItemData itemdata = null; 
        if (!friend)
            itemdata = Immortal<NetData>.instance.GetItemData(itemGsn);
        else
            itemdata = Immortal<NetData>.instance.GetFriendEquipItemData(itemGsn);

        UIActive(true);
        EquipmentLowData.DataInfo info = LowDataMgr.GetEquipmentData(itemdata.item_id);
        Icon.spriteName = info.icon;
        LevelLbl.text = itemdata.enchant_grade.ToString();
        // Sprite name is built from the star grade, e.g. 4 gives "n_star_4"; MakePixelPerfect then
        // sizes it to that sprite.
        GradeSpr.spriteName = "n_star_" + itemdata.star_grade;
        GradeSpr.MakePixelPerfect();
        SelectedSpr.gameObject.SetActive(false);
        
        LockIcon.gameObject.SetActive(false);

        bNotEquipItem = Immortal<NetData>.instance.NotEquipComPareItem(itemId);
        AddPlusSpr.gameObject.SetActive(bNotEquipItem);
    }

    /// <summary>
    /// Shows or hides all drawn parts together; FillSlot then adjusts the selection, lock and plus
    /// icons one by one.
    /// </summary>
    void UIActive(bool bactive)
    {
        Icon.gameObject.SetActive(bactive);
        LevelLbl.gameObject.SetActive(bactive);
        SelectedSpr.gameObject.SetActive(bactive);
        GradeSpr.gameObject.SetActive(bactive);

        AddPlusSpr.gameObject.SetActive(bactive);

        LockIcon.gameObject.SetActive(bactive);
    }
}
