/*
 * Slot that shows either a unit or an equipment item, chosen by SlotType and identified by the
 * serial in Gsn. Init reads the type, serial, selection and optional flags, and subscribes
 * FillSlot to the parent panel's RefreshSlot; OnDestroy removes that subscription. FillSlot hides
 * everything for serial 0. Otherwise SetUnitData or SetItemData reads NetData, own or friend, and
 * low data to set the icon, level, grade, selection, lock, leader, class and element icons. It
 * also sets a plus hint that marks a possible equipment upgrade.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitManagementSlot : SlotBase
{
    public enum SlotType
    {
        None,
        Unit,
        Item,
    }
    public UISprite LeaderIcon;
    public UISprite elementIcon;

    public UISprite classIcon;
    public UISprite medalIcon;
    private UISprite Icon;
    private UISprite GradeSpr;
    private UISprite SelectedSpr;
    private UISprite AddPlusSpr;
    private UISprite LockIcon;

    private UILabel LevelLbl;

    public UILabel NameLabel;
    public GameObject NameSprite;

    /// <summary>
    /// Serial of the shown unit or item; 0 means an empty slot.
    /// </summary>
    public uint Gsn;
    private SlotType curSlotType;
    private bool bSelected;
    public byte slotNum;
    /// <summary>
    /// When true, the lock icon is forced hidden.
    /// </summary>
    public bool NotLock;
    /// <summary>
    /// When true, the plus hint is not computed and stays hidden.
    /// </summary>
    public bool NotAddView;
    /// <summary>
    /// When true, data comes from friend lookups instead of the player's own.
    /// </summary>
    private bool friend;

    public override void Init(params object[] _baseData)
    {
        // _baseData needs at least three entries: a SlotType, a uint serial and a bool selection.
        // A fourth bool sets both NotLock and NotAddView, and a fifth sets friend. Absent optional
        // flags keep whatever value the fields already had, since Init does not reset them.
        curSlotType = (SlotType)_baseData[0];
        Gsn = (uint)_baseData[1];
        bSelected = (bool)_baseData[2];

        if (_baseData.Length >= 4)
        {
            NotAddView = NotLock = (bool)_baseData[3];
        }

        if (_baseData.Length >= 5)
        {
            friend = (bool)_baseData[4];
        }
        // Looked up before base.Init, because the RefreshSlot subscription below needs it.
        UIBasePanel basePanel = NGUITools.FindInParents<UIBasePanel>(transform);
        
        base.Init(_baseData);
        if (_baseData != null)
        {
            
            // Lets the panel refill this slot by invoking its RefreshSlot list.
            EventDelegate.Add(basePanel.RefreshSlot, FillSlot);
        }
    }

    protected override void InitControls()
    {
        base.InitControls();
        Icon = transform.FindChild("Icon").GetComponent<UISprite>();
        GradeSpr = transform.FindChild("GradeSpr").GetComponent<UISprite>();
        LevelLbl = transform.FindChild("LvLbl").GetComponent<UILabel>();
        SelectedSpr = transform.FindChild("Selected").GetComponent<UISprite>();
        AddPlusSpr = transform.FindChild("AddItemIcon").GetComponent<UISprite>();
        // LockIcon is the one child here that later code null-checks before every use.
        LockIcon = UIBasePanel.Find<UISprite>(this.transform, "LockIcon");
    }

    public override void FillSlot()
    {
        base.FillSlot();

        // Serial 0 hides every part and skips all data lookups.
        if (Gsn == 0)
        {
            UIActive(false);
            return;
        }

        if (curSlotType == SlotType.Unit)
        {
            SetUnitData();
        }
        else
        {
            SetItemData();
        }

        // After either fill, NotLock forces the lock icon off.
        if (LockIcon != null && NotLock)
        {
            LockIcon.gameObject.SetActive(!NotLock);
        }
    }

    private void SetUnitData()
    {
        Icon.atlas = AtlasMgr.GetAtlases(7);
        NetData.UnitData UnitData=null;
        if (friend)
        {
            UnitData = Immortal<NetData>.instance.GetFriendUnitData(Gsn);
        }
        else {
            UnitData = Immortal<NetData>.instance.GetUnitData(Gsn);
        }

        UIActive(true);

        Immortal<AtlasMgr>.instance.SetUnitTex(Icon, LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeData(UnitData.pc_id, UnitData.star_grade, UnitData.pc_awaken_type).resource).icon);
        SelectedSpr.gameObject.SetActive(bSelected);

        var ability = LowDataMgr.GetUnitGradeData(UnitData.pc_id, UnitData.star_grade, UnitData.pc_awaken_type);

        LevelLbl.text = DataManager.GetUnitLevel(UnitData.star_grade,UnitData.pc_exp,UnitData.pc_transcend_grade).ToString();
        // Shows "Max" instead of the number once the level reaches GetMaxLevel. Example: with a
        // max of 60, level 60 shows "Max" and level 59 shows "59".
        if (LowDataMgr.GetMaxLevel(UnitData) <= DataManager.GetUnitLevel(UnitData.star_grade, UnitData.pc_exp, UnitData.pc_transcend_grade))
        {
            LevelLbl.text = "Max";
        }

        // The hint starts hidden; the equipment scan below may turn it on.
        AddPlusSpr.gameObject.SetActive(false);
        
            if (NameLabel != null)
            {
                NameLabel.text = LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeInfo(UnitData.pc_id, 0).stringId).title;
            }
        if (medalIcon != null)
        {
            // The medal shows when user_max_level holds an entry with this unit's pc_id.
            medalIcon.gameObject.SetActive(Immortal<NetData>.instance.user_max_level.Find(data => data.pc_id == UnitData.pc_id) != null);
        }
        if (classIcon != null)
        {
            // Professions 1 to 3 pick a class sprite; any other value leaves the previous sprite
            // name in place.
            switch (LowDataMgr.GetUnitData(UnitData.pc_id).profession)
            {
                case 1: //전사
                    classIcon.spriteName = "n_icon_unittype_01";
                    break;
                case 2: //치료사
                    classIcon.spriteName = "n_icon_unittype_03";
                    break;
                case 3: //마법사
                    classIcon.spriteName = "n_icon_unittype_04";
                    break;
            }
        }
        // Property values 1 to 7 pick an element sprite, with 2 and 7 sharing one; any other value
        // keeps the previous sprite.
        if (null != elementIcon)
        {
            //속극스프라이트
            switch (LowDataMgr.GetUnitData(UnitData.pc_id).property)
            {
                case 1: //수
                    elementIcon.spriteName = "n_icon_attribute_04";
                    break;
                case 2: //화
                    elementIcon.spriteName = "n_icon_attribute_05";
                    break;
                case 3: //풍
                    elementIcon.spriteName = "n_icon_attribute_02";
                    break;
                case 4: //수
                    elementIcon.spriteName = "n_icon_attribute_03";
                    break;
                case 5: //빛
                    elementIcon.spriteName = "n_icon_attribute_01";

                    break;
                case 6: //어둠
                    elementIcon.spriteName = "n_icon_attribute_06";
                    break;
                case 7: //불
                    elementIcon.spriteName = "n_icon_attribute_05";
                    break;
            }
        }

        // Skipped for friend units and whenever NotAddView is set, leaving the hint hidden.
        if (!NotAddView && !friend)
        {
            // One entry per equipmentType 1 to 6, at index type − 1, where 0 means nothing is
            // equipped there. Types outside 1 to 6 are ignored, and if two items share a type the
            // last one enumerated wins.
            uint[] EquipGsns = new uint[6];

            var _itemData = Immortal<NetData>.instance.GetItemDatas();
            foreach (uint gsn in _itemData.Keys)
            {
                var itemData = _itemData[gsn];
                if (itemData.equip_target_gsn == Gsn)
                { 
                    var equip = LowDataMgr.GetEquipmentData(itemData.item_id);
                    if (equip.equipmentType == 1)
                    {
                        EquipGsns[0] = gsn;
                    }
                    else if (equip.equipmentType == 2)
                    {
                        EquipGsns[1] = gsn;
                    }
                    else if (equip.equipmentType == 3)
                    {
                        EquipGsns[2] = gsn;
                    }
                    else if (equip.equipmentType == 4)
                    {
                        EquipGsns[3] = gsn;
                    }
                    else if (equip.equipmentType == 5)
                    {
                        EquipGsns[4] = gsn;
                    }
                    else if (equip.equipmentType == 6)
                    {
                        EquipGsns[5] = gsn;
                    }
                }
            }
            // A filled part that EquipComPareItem reports upgradable shows the hint and stops the
            // loop. An empty part checks the first entry of the unit's equip list for that part; a
            // true result shows the hint and stops the loop. Without a break, the hint ends as the
            // last part visited left it.
            for (int i = 0; i < EquipGsns.Length; i++)
            {
                
                if (EquipGsns[i] != 0 && Immortal<NetData>.instance.EquipComPareItem(EquipGsns[i]))
                {
                    AddPlusSpr.gameObject.SetActive(true);
                    break;
                }
                if (EquipGsns[i] == 0)
                {
                    // (i + 1) is the equipmentType, checked against the first entry of the
                    // matching unit low data list: weapon, helmet, armor, gauntlet, pants, shoes.
                    // uint.Parse throws if that entry is not a number.
                    if ((i + 1) == 1)
                    {
                        uint equipGsn = uint.Parse(LowDataMgr.GetUnitData(UnitData.pc_id).equipWeapon.list[0]);
                        // The weapon is checked first, so the hint is still off from above and
                        // this case needs no else.
                        if (Immortal<NetData>.instance.NotEquipComPareItem(equipGsn))
                        {
                            AddPlusSpr.gameObject.SetActive(Immortal<NetData>.instance.NotEquipComPareItem(equipGsn));
                            break;
                        }
                    }
                    else if ((i + 1) == 2)
                    {
                        uint equipGsn = uint.Parse(LowDataMgr.GetUnitData(UnitData.pc_id).equipHelmet.list[0]);
                        if (Immortal<NetData>.instance.NotEquipComPareItem(equipGsn))
                        {
                            AddPlusSpr.gameObject.SetActive(Immortal<NetData>.instance.NotEquipComPareItem(equipGsn));
                            break;
                        }
                        else
                        {

                            AddPlusSpr.gameObject.SetActive(false);
                        }
                    }
                    else if ((i + 1) == 3)
                    {
                        uint equipGsn = uint.Parse(LowDataMgr.GetUnitData(UnitData.pc_id).equipArmor.list[0]);
                        if (Immortal<NetData>.instance.NotEquipComPareItem(equipGsn))
                        {
                            AddPlusSpr.gameObject.SetActive(Immortal<NetData>.instance.NotEquipComPareItem(equipGsn));
                            break;
                        }
                        else
                        {

                            AddPlusSpr.gameObject.SetActive(false);
                        }
                    }
                    else if ((i + 1) == 4)
                    {
                        uint equipGsn = uint.Parse(LowDataMgr.GetUnitData(UnitData.pc_id).equipGauntlet.list[0]);
                        if (Immortal<NetData>.instance.NotEquipComPareItem(equipGsn))
                        {
                            AddPlusSpr.gameObject.SetActive(Immortal<NetData>.instance.NotEquipComPareItem(equipGsn));
                            break;
                        }
                        else
                        {

                            AddPlusSpr.gameObject.SetActive(false);
                        }
                    }
                    else if ((i + 1) == 5)
                    {
                        uint equipGsn = uint.Parse(LowDataMgr.GetUnitData(UnitData.pc_id).equipPants.list[0]);
                        if (Immortal<NetData>.instance.NotEquipComPareItem(equipGsn))
                        {
                            AddPlusSpr.gameObject.SetActive(Immortal<NetData>.instance.NotEquipComPareItem(equipGsn));
                            break;
                        }
                        else
                        {

                            AddPlusSpr.gameObject.SetActive(false);
                        }
                    }
                    else if ((i + 1) == 6)
                    {
                        uint equipGsn = uint.Parse(LowDataMgr.GetUnitData(UnitData.pc_id).equipShoes.list[0]);
                        if (Immortal<NetData>.instance.NotEquipComPareItem(equipGsn))
                        {
                            AddPlusSpr.gameObject.SetActive(Immortal<NetData>.instance.NotEquipComPareItem(equipGsn));
                            break;
                        }
                        else
                        {


                            AddPlusSpr.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
        // Unless NotLock is set, the lock icon follows DataManager.GetLockType.
        if (LockIcon != null && !NotLock)
        {
            LockIcon.gameObject.SetActive(DataManager.GetLockType(UnitData));
        }

        // Shown only when the unit holds the LEADER lock state.
        if (LeaderIcon != null)
        {
            LeaderIcon.gameObject.SetActive(false);
            if (UnitData.pc_lock_state == NetData.PC_LOCK_TYPE.LEADER)
            {
                LeaderIcon.gameObject.SetActive(true);
            }
        }

        // The grade sprite uses scale 0.9 and the unit's own awaken type.
        UIHelper.ChangeGradeSprite(GradeSpr, UnitData.star_grade, 0.9f, UnitData.pc_awaken_type, (byte)UnitData.pc_transcend_grade);
    }

    /// <summary>
    /// Item path: the icon comes from equipment low data, the level label shows the enchant grade,
    /// and the grade sprite is named n_star_ plus the star grade. The lock and leader icons are
    /// always hidden.
    /// </summary>
    private void SetItemData()
    {
        Icon.atlas = AtlasMgr.GetAtlases(1);

        NetData.ItemData item = null; 

        if (!friend)
        {
            item = Immortal<NetData>.instance.GetItemData(Gsn);

        }
        else
        {
            item = Immortal<NetData>.instance.GetFriendEquipItemData(Gsn);
        }

        UIActive(true);


        EquipmentLowData.DataInfo equipData = LowDataMgr.GetEquipmentData(item.item_id);
        Icon.spriteName = equipData.icon;

        LevelLbl.text = item.enchant_grade.ToString();
        SelectedSpr.gameObject.SetActive(bSelected);
        GradeSpr.spriteName = "n_star_" + item.star_grade;
        // Resizes the grade sprite to the size of its newly chosen frame.
        GradeSpr.MakePixelPerfect();


        // Unlike the unit path, friend items are not excluded here; only NotAddView keeps the hint
        // off.
        if (!NotAddView)
        {
            var item1 = Immortal<NetData>.instance.EquipComPareItem(Gsn);
            AddPlusSpr.gameObject.SetActive(item1);
        }
        else
        {

            AddPlusSpr.gameObject.SetActive(false);
        }
        if (LockIcon != null)
        {
            LockIcon.gameObject.SetActive(false);
        }

        if (LeaderIcon != null)
        {
            LeaderIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows or hides every part at once, null-checking the optional ones. It is called with false
    /// for an empty slot and with true before each fill, which then turns off the parts that should
    /// not show.
    /// </summary>
    private void UIActive(bool bactive)
    {
        Icon.gameObject.SetActive(bactive);
        LevelLbl.gameObject.SetActive(bactive);
        SelectedSpr.gameObject.SetActive(bactive);
        GradeSpr.gameObject.SetActive(bactive);
        AddPlusSpr.gameObject.SetActive(bactive);
        if (NameLabel != null)
        {
            NameLabel.gameObject.SetActive(bactive);
        }
        if (NameSprite != null)
        {
            NameSprite.SetActive(bactive);
        }
        if (LockIcon != null)
        {
            LockIcon.gameObject.SetActive(bactive);
        }
        if (LeaderIcon != null)
        {
            LeaderIcon.gameObject.SetActive(bactive);
        }

        if (elementIcon != null)
        {
            elementIcon.gameObject.SetActive(bactive);
        }

        if (classIcon != null)
        {
            classIcon.gameObject.SetActive(bactive);
        }
        if (medalIcon != null)
        {
            medalIcon.gameObject.SetActive(bactive);
        }
    }

    /// <summary>
    /// Removes the Init subscription, so the panel's RefreshSlot no longer calls FillSlot for this
    /// slot.
    /// </summary>
    void OnDestroy()
    {
        UIBasePanel basePanel = NGUITools.FindInParents<UIBasePanel>(gameObject);
        EventDelegate.Remove(basePanel.RefreshSlot, FillSlot);
    }
}
