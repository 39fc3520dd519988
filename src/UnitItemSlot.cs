/*
 * A Unity UI component that shows one equipment slot using NGUI sprites and labels, either empty
 * with a part-specific background or filled with an item's icon, star grade, enchant level, lock
 * mark and gem. Each Setup overload and TargetSetup first calls Reset to clear the overlays,
 * records the slot type and item, then calls SetItem to draw the item. The unit-based Setup also
 * searches the unit's equipped items and decides whether to show the add-item marker. A click on
 * the object passes the slot to CallBack.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class UnitItemSlot : MonoBehaviour
{
    /// <summary>
    /// Values run 1 to 8 and then Ring is 10, so 9 is unused. Code treats values above 6 (Necklace,
    /// Earring, Ring) as accessories and values up to 6 as gear.
    /// </summary>
    public enum eItemType
    {
        Weapon = 1,
        Helmet,
        Armor,
        Gloves,
        Pants,
        Shoes,
        Necklace,//목걸이
        Earring,//귀걸이
        Ring = 10,
    }

    /// <summary>
    /// Equip means an equipped item was found. Add means nothing is equipped but an equippable item
    /// exists. None is the state after Reset.
    /// </summary>
    public enum eSlotStatus
    {
        Equip = 0,
        Add,
        None,
    }

    public UISprite IconBackGround;
    public UISprite ItemIcon;
    public UISprite GradeSpr;
    public UISprite AddItemIcon;
    public UISprite SelectPanel;
    public UISprite GemSprite;
    public UISprite BlindSprite;
    public UISprite LockIcon;
    public UILabel LvLbl;
    public UILabel NameLabel;
    public UILabel GradeLbl;
    public GameObject LevelPanel;
    public GameObject GemPanel;


    public GameObject center;

    /// <summary>
    /// Only the unit-based Setup assigns this, so slots filled by the other overloads keep whatever
    /// was set before.
    /// </summary>
    public Action<UnitItemSlot> CallBack;
    [HideInInspector]
    public eItemType NowType;

    [HideInInspector]
    public NetData.UnitSlotData SlotData;
    [HideInInspector]
    public NetData.ItemData ItemData;
    [HideInInspector]
    public uint EquipItemGsn;
    [HideInInspector]
    public uint EquipItemId;
    public eSlotStatus _SlotStatus = eSlotStatus.None;
    bool NotAddIcon = false;

    void Start()
	{
        // The listener is registered once. Setup can swap CallBack later, and a null CallBack
        // makes the click do nothing.
        UIEventListener.Get(gameObject).onClick = delegate (GameObject sender)
        {
            if (CallBack != null)
            {
                CallBack(this);
                
            }
        };
    }




    public void Setup(NetData.UnitSlotData slotdata, eItemType type, Action<UnitItemSlot> _Call, bool _NotAddIcon = false, bool _Friend = false, int slotNum = 0)
    {
        Reset();
        SlotData = slotdata;
        NowType = type;
        CallBack = _Call;
        NotAddIcon = _NotAddIcon;
        NameLabel.gameObject.SetActive(false);
        // Only the background changes here. Any type outside these cases keeps the sprite it
        // already had.
        switch (NowType)
        {
            case eItemType.Weapon:
                IconBackGround.spriteName = "weaponempty";
                break;
            case eItemType.Helmet:
                IconBackGround.spriteName = "headempty";
                break;
            case eItemType.Gloves:
                IconBackGround.spriteName = "glovesempty";
                break;
            case eItemType.Armor:															
                IconBackGround.spriteName = "chestempty";
                break;
            case eItemType.Shoes:
                IconBackGround.spriteName = "footempty";
                break;
            case eItemType.Pants:
                IconBackGround.spriteName = "pantsempty";
                break;
            case eItemType.Necklace:
                IconBackGround.spriteName = "accessoryempty_01";
                break;
            case eItemType.Earring:
                IconBackGround.spriteName = "accessoryempty_02";
                break;
            case eItemType.Ring:
                IconBackGround.spriteName = "accessoryempty_03";
                break;
        }

        List<NetData.ItemData> List = null;
        // A friend's slot reads that unit's equipped items, and the player's own slot reads the
        // whole item list. Both are filtered below by equip_target_gsn.
        if (!_Friend)
        {
            List = Immortal<NetData>.instance.GetItemDataList();
        }
        else
        {
            List = Immortal<NetData>.instance.GetTargetUnitEquippedItems(slotdata.unitData.pc_gsn);
        }


        for (int i = 0; i < List.Count; i++)
        {
            if (List[i].equip_target_gsn == slotdata.unitData.pc_gsn)
            {
                EquipmentLowData.DataInfo Data = LowDataMgr.GetEquipmentData(List[i].item_id);
                // An accessory with slotNum above 0 must also match equip_part. For example, a
                // Ring slot with slotNum 2 only takes a ring whose equip_part is 2, and a ring in
                // another part skips the else branch and the loop goes on. With slotNum 0, the
                // first item of the matching type is taken.
                if ((int)NowType > 6 && slotNum > 0 && Data.equipmentType == (int)NowType)
                {
                    if (slotNum == List[i].equip_part)
                    {
                        // ItemData is not assigned on this path, so it keeps its earlier value.
                        SetItem(List[i], Data);
                        _SlotStatus = eSlotStatus.Equip;
                        EquipItemGsn = List[i].item_gsn;
                        break;
                    }
                }
                else if (Data.equipmentType == (int)NowType)
                {
                    SetItem(List[i], Data);
                    _SlotStatus = eSlotStatus.Equip;
                    EquipItemGsn = List[i].item_gsn;
                    break;
                }
            }
        }


        if (!NotAddIcon)
        {

            List<string> EquipList = null;
            switch (NowType)
            {
                case eItemType.Weapon:
                    EquipList = LowDataMgr.GetUnitData(slotdata.unitData.pc_id).equipWeapon.list;
                    break;
                case eItemType.Helmet:
                    EquipList = LowDataMgr.GetUnitData(slotdata.unitData.pc_id).equipHelmet.list;
                    break;
                case eItemType.Armor:
                    EquipList = LowDataMgr.GetUnitData(slotdata.unitData.pc_id).equipArmor.list;
                    break;
                case eItemType.Gloves:
                    EquipList = LowDataMgr.GetUnitData(slotdata.unitData.pc_id).equipGauntlet.list;
                    break;
                case eItemType.Pants:
                    EquipList = LowDataMgr.GetUnitData(slotdata.unitData.pc_id).equipPants.list;
                    break;
                case eItemType.Shoes:
                    EquipList = LowDataMgr.GetUnitData(slotdata.unitData.pc_id).equipShoes.list;
                    break;
                default:
                    break;
            }

           
            if ((int)NowType <= 6)
            {
                if (EquipList != null)
                {
                    for (int i = 0; i < EquipList.Count; i++)
                    {
                        // Ids are stored as strings in the unit data, so each one is parsed. A
                        // non-numeric entry would make uint.Parse throw.
                        uint item_id = uint.Parse(EquipList[i].ToString());
                        EquipItemId = item_id;
                        if (Immortal<NetData>.instance.NotEquipComPareItem(item_id))
                        {
                            AddItemIcon.gameObject.SetActive(true);
                            // An item already equipped keeps the Equip status, and the marker is
                            // still shown beside it.
                            if (_SlotStatus != eSlotStatus.Equip)
                            {
                                _SlotStatus = eSlotStatus.Add;
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                // Accessories decide the marker by slot number alone and leave _SlotStatus
                // unchanged.
                AddItemIcon.gameObject.SetActive(Immortal<NetData>.instance.NotAccessoryComPareItem(slotNum));
            }
        }
        else
        {
            AddItemIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Looks up one of the player's items by gsn. If none is found, the slot stays in its reset,
    /// empty state. CallBack and SlotData are not touched.
    /// </summary>
    public void Setup(uint itemGsn, eItemType type, bool _NotAddIcon = false)
    {
        Reset();
        NowType = type;
        EquipItemGsn = itemGsn;
        NotAddIcon = _NotAddIcon;
        ItemData = Immortal<NetData>.instance.GetItemData(EquipItemGsn);
        if (ItemData != null)
        {
            EquipmentLowData.DataInfo EquipInfo = LowDataMgr.GetEquipmentData(ItemData.item_id);
            SetItem(ItemData, EquipInfo);
        }
    }

    /// <summary>
    /// Same flow as the gsn Setup, but looks in the target unit's equipped items.
    /// </summary>
    public void TargetSetup(uint itemGsn, eItemType type, bool _NotAddIcon = false)
    {
        Reset();
        NowType = type;
        EquipItemGsn = itemGsn;
        NotAddIcon = _NotAddIcon;
        ItemData = Immortal<NetData>.instance.GetTargetUnitEquippedItem(EquipItemGsn);
        if (ItemData != null)
        {
            EquipmentLowData.DataInfo EquipInfo = LowDataMgr.GetEquipmentData(ItemData.item_id);
            SetItem(ItemData, EquipInfo);
        }
    }

    public void Setup(NetData.ItemData item, eItemType type, bool _NotAddIcon = false)
    {
        // A null item only hides center and skips Reset, so earlier contents stay under the hidden
        // object.
        if (item == null)
        {
            center.SetActive(false);
        }
        else
        {
            center.SetActive(true);
            Reset();
            NowType = type;
            EquipItemGsn = item.item_gsn;
            NotAddIcon = _NotAddIcon;
            ItemData = item;
            EquipmentLowData.DataInfo EquipInfo = LowDataMgr.GetEquipmentData(item.item_id);
            SetItem(item, EquipInfo);
        }
    }

    public void DataUpdate()
    {
        // Re-runs with the stored slot data, type and callback. NotAddIcon, the friend flag and
        // slotNum fall back to false, false and 0, so an accessory slot loses its equip_part
        // filter.
        Setup(SlotData, NowType, CallBack);
    }

    void SetItem(NetData.ItemData data,EquipmentLowData.DataInfo equipInfo)
    {
        ItemIcon.gameObject.SetActive(true);
        ItemIcon.spriteName = equipInfo.icon;
        GradeSpr.gameObject.SetActive(true);
        // For example, star_grade 3 gives the sprite "n_star_3". MakePixelPerfect then sizes the
        // sprite to that image.
        GradeSpr.spriteName = "n_star_" + data.star_grade;
        GradeSpr.MakePixelPerfect();
        LevelPanel.SetActive(true);
        LvLbl.text = "+" + data.enchant_grade.ToString();
        NameLabel.gameObject.SetActive(false);

        GradeLbl.text = UIHelper.GetItemGradeName(data);
        if (LockIcon != null)
        {
            // The lock mark shows only for state 2. LockIcon is optional here.
            LockIcon.gameObject.SetActive(data.item_lock_state == 2);
        }
        // The gem panel appears only for equipment with gem slots. The gem sprite appears only if
        // gem_slot_1 is nonzero, and it keeps its old sprite name when the gem lookup fails.
        if(equipInfo.gemSlotCnt > 0)
        {
            GemPanel.SetActive(true);
            if(data.gem_slot_1 != 0)
            {
                GemSprite.gameObject.SetActive(true);
                ItemLowData.DataInfo gemInfo = LowDataMgr.GetItemLowdata(data.gem_slot_1);
                if(gemInfo != null)
                {
                    GemSprite.spriteName = gemInfo.icon;
                }
            }
        }
    }

    /// <summary>
    /// Hides the overlays and the selection and sets the status to None. The background, NameLabel
    /// and label texts are left as they were, so callers overwrite them.
    /// </summary>
    public void Reset()
    { 
        AddItemIcon.gameObject.SetActive(false);
        SelectPanel.gameObject.SetActive(false);
        ItemIcon.gameObject.SetActive(false);
        GradeSpr.gameObject.SetActive(false);
        LevelPanel.SetActive(false);
        GemPanel.SetActive(false);
        GemSprite.gameObject.SetActive(false);
        LockIcon.gameObject.SetActive(false);
        _SlotStatus = eSlotStatus.None;
    }

    public void SetSelect(bool type)
    {
        // Reset clears this highlight, so selection must be set again after any Setup.
        SelectPanel.gameObject.SetActive(type);
    }
}
