/*
 * Shows a unit in a slot, or nothing. Init requires three values: slot type, id and a selected
 * flag. FillSlot hides all parts for id 0. For the Unit type it draws the icon from the unit's
 * default-grade resource, the grade sprite, a level of 1 and the selection mark. For every nonzero
 * id it hides the lock and plus icons.
 */
using UnityEngine;


public class EquipSettingSlot : SlotBase
{
    public enum SlotType
    {
        None,
        Unit,
        Item,
    }

    UISprite Icon;
    UISprite GradeSpr;
    UISprite SelectedSpr;
    UISprite AddPlusSpr;
    UISprite LockIcon;
    UILabel LevelLbl;

    public uint Id;
    SlotType curSlotType;
    bool bSelected;

    public byte slotNum;
    
    public override void Init(params object[] _baseData)
    {
        curSlotType = (SlotType)_baseData[0];
        Id = (uint)_baseData[1];
        bSelected = (bool)_baseData[2];
        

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

        // Hidden until FillSlot shows them for a unit.
        LevelLbl.gameObject.SetActive(false);
        SelectedSpr.gameObject.SetActive(false);
    }

    public override void FillSlot()
    {
        base.FillSlot();

        if (Id == 0)
        {
            UIActive(false);
            return;        
        }

        if (curSlotType == SlotType.Unit)
        {
            Icon.atlas = AtlasMgr.GetAtlases(7);
            UnitLowData.DataInfo info = LowDataMgr.GetUnitData(Id);
            // Grade data for the unit's default grade supplies the resource whose icon is drawn
            // below.
            UnitLowData.GradeInfo grade = LowDataMgr.GetUnitGradeData(info.id , (int)info.defaultGrade, 0);

            UIActive(true);
            LevelLbl.text = (1).ToString();
            SelectedSpr.gameObject.SetActive(bSelected);
            Immortal<AtlasMgr>.instance.SetUnitTex(Icon, LowDataMgr.GetUnitResourceData(grade.resource).icon);
            UIHelper.ChangeGradeSprite(GradeSpr, info.defaultGrade, 0.9f, 0, 0);
        }

        // Runs for every nonzero id, so Item and None slots only get these two icons hidden.
        LockIcon.gameObject.SetActive(false);
        AddPlusSpr.gameObject.SetActive(false);
    }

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
