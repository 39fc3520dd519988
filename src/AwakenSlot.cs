/*
 * Shows one unit in either its before-awaken or after-awaken state. Init reads the state and the
 * unit serial from its arguments, then passes them on to the base class. FillSlot looks the unit
 * up in NetData and fills the icon, grade sprite, level label and the optional name label. The
 * state chooses the awaken index, 0 for Before and 1 for After, that is passed to both the
 * grade-data lookup and the grade sprite.
 */
using UnityEngine;

public class AwakenSlot : SlotBase
{
    public enum AwakenType
    {
        Before,
        After,
    }

    private uint unitSn;
    private AwakenType curType;

    private UISprite Icon;
    private UISprite GradeSpr;
    public UILabel LevelLbl;
    public UILabel nameLbl;

    public override void Init(params object[] _baseData)
    {
        // _baseData[0] must be a boxed AwakenType and _baseData[1] a boxed uint, or the casts
        // throw. Both are stored before base.Init runs.
        curType = (AwakenType)_baseData[0];
        unitSn = (uint)_baseData[1];
        base.Init(_baseData);
    }

    protected override void InitControls()
    {
        base.InitControls();
        Icon = transform.FindChild("Icon").GetComponent<UISprite>();
        GradeSpr = transform.FindChild("GradeSpr").GetComponent<UISprite>();
        LevelLbl = transform.FindChild("LvLbl").GetComponent<UILabel>();
    }

    public override void FillSlot()
    {
        base.FillSlot();

        NetData.UnitData unitData = Immortal<NetData>.instance.GetUnitData(unitSn);
        UnitLowData.GradeInfo unitGradeInfo = null;

        if (curType == AwakenType.Before)
        {
            unitGradeInfo = LowDataMgr.GetUnitGradeData(unitData.pc_id, unitData.star_grade, 0);
            UIHelper.ChangeGradeSprite(GradeSpr, unitData.star_grade, 0.9f, 0, (byte)unitData.pc_transcend_grade);
        }
        else
        {
            unitGradeInfo = LowDataMgr.GetUnitGradeData(unitData.pc_id, unitData.star_grade, 1);
            UIHelper.ChangeGradeSprite(GradeSpr, unitData.star_grade, 0.9f, 1, (byte)unitData.pc_transcend_grade);
        }

        Immortal<AtlasMgr>.instance.SetUnitTex(Icon, LowDataMgr.GetUnitResourceData(unitGradeInfo.resource).icon);

        LevelLbl.text = DataManager.GetUnitLevel(unitData.star_grade, unitData.pc_exp, unitData.pc_transcend_grade).ToString();

        if (nameLbl != null)
        {
            // The name always uses GetUnitGradeInfo with 0, whatever curType is, so both states
            // show the same name.
            nameLbl.text = LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeInfo(unitData.pc_id, 0).stringId).title;
        }
    }
}
