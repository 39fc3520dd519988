/*
 * One row in the owned-unit picker. Init takes the picker panel, a row index and an owned
 * NetData.UnitData. It clears the highlight, shades alternate rows and draws the unit's actual
 * grade, awaken, transcend and level. A click sends the row to the picker's SelectContent, which
 * highlights it through SetChoice.
 */
using UnityEngine;

public class UnitMixSelectContent : SlotBase
{
    public GameObject ChoicePanel;
    public UISprite UnitIcon;
    public UISprite IConStarIcon;
    public UISprite BackSprite;
    public UILabel IConLevelLabel;
    public UISprite RunicSprite;

    public UISprite ClassTypeSprite;
    public UISprite StarSprite;
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel LevelValueLabel;

    public UILabel DefLabel;
    public UILabel DefValueLabel;
    public UILabel DamLabel;
    public UILabel DamValueLabel;
    public UILabel HpLabel;
    public UILabel HpValueLabel;

    UnitMixSelectPanel parent;
    public NetData.UnitData unitdata;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick =
            new UIEventListener.VoidDelegate(MyButtonClk);
    }

    public override void Init(params object[] _baseData)
    {
        Reset();
        parent = _baseData[0] as UnitMixSelectPanel;

        int Idx = (int)_baseData[1];
        // Rows 0, 2 and 4 show BackSprite, and rows 1 and 3 hide it.
        BackSprite.gameObject.SetActive(Idx % 2 == 0);
        unitdata = _baseData[2] as NetData.UnitData;
        DataUpdate();

        base.Init(_baseData);
    }

    protected override void InitControls()
    {
        base.InitControls();
    }

    void DataUpdate()
    {
        // Stats come from the unit's own star grade and awaken type, not from grade 0. A missing
        // grade or resource entry leaves the row without icon, stars or stats.
        UnitLowData.GradeInfo gradeInfo = LowDataMgr.GetUnitGradeData(unitdata.pc_id, unitdata.star_grade, unitdata.pc_awaken_type);
        ResourceLowData.UnitInfo userres = null == gradeInfo ? null : LowDataMgr.GetUnitResourceData(gradeInfo.resource);
        UnitLowData.DataInfo pInfo = LowDataMgr.GetUnitData(unitdata.pc_id);

        if (null == gradeInfo || null == userres)
        {
            if (GameDefine.TestMode)
                Debug.Log("GetUnitResourceData Error  : " + unitdata.pc_id);
            return;
        }

        Immortal<AtlasMgr>.instance.SetUnitTex(UnitIcon, userres.icon);

        UIHelper.ChangeGradeSprite(IConStarIcon, unitdata.star_grade, 1.0f, unitdata.pc_awaken_type, (byte)unitdata.pc_transcend_grade);
        UIHelper.ChangeGradeSprite(StarSprite, unitdata.star_grade, 1.2f, unitdata.pc_awaken_type, (byte)unitdata.pc_transcend_grade);

        // The level is derived from star grade, experience and transcend grade. Both the icon
        // label and the detail label show it.
        IConLevelLabel.text = LevelValueLabel.text = DataManager.GetUnitLevel(unitdata.star_grade, unitdata.pc_exp, (byte)unitdata.pc_transcend_grade).ToString();

        DamValueLabel.text = UnitSummonPanel.SetValueComma((int)gradeInfo.atk);
        DefValueLabel.text = UnitSummonPanel.SetValueComma((int)gradeInfo.def);
        HpValueLabel.text = UnitSummonPanel.SetValueComma((int)gradeInfo.hp);
        ClassTypeSprite.spriteName = MathHelper.ClassimgToSring(pInfo.profession);
        RunicSprite.spriteName = MathHelper.PropertiToString(pInfo.property);
    }

    void MyButtonClk(GameObject g)
    {
        // A row that was never initialised has no parent and ignores clicks.
        if (null == parent)
            return;

        parent.SelectContent(this);
    }

    public void SetChoice(bool type)
    {
        ChoicePanel.SetActive(type);
    }

    public void Reset()
    {
        ChoicePanel.SetActive(false);
    }
}
