/*
 * One ingredient slot of a mix recipe in UnitMixPanel. Init takes the panel, the slot index and a
 * filled flag, and optionally the required unit's table entry and the recipe. The filled flag
 * hides BlockBack and sets ItemSelectCheck, which MixButtonClk checks on every slot. The slot
 * draws the recipe's requirements, not an owned unit.
 */
using UnityEngine;

public class UnitMixSelectItemObj : SlotBase
{
    public GameObject ActivePanel;
    public UISprite UnitIcon;
    public UISprite StarIcon;
    public UISprite base2;
    public UISprite classIcon;
    public UISprite elementIcon;
    public UISprite BlockBack;
    public UILabel LevelLabel;
    public UILabel nameLbl;

    UnitMixPanel parent;
    public BuildLowData.MixRecipeInfo MixData;
    public int Idx = -1;
    public UnitLowData.DataInfo data;
    public bool ItemSelectCheck = false;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick =
            new UIEventListener.VoidDelegate(MyButtonClk);
    }


    public override void Init(params object[] _baseData)
    {
        parent = _baseData[0] as UnitMixPanel;
        Idx = (int)_baseData[1];

        if ((bool)_baseData[2])
        {
            // Both branches set the same colour. Only BlockBack visibility differs, and BlockBack
            // may be unassigned.
            UnitIcon.color = new Color32(255, 255, 255, 255);
            if(BlockBack != null)
                    BlockBack.gameObject.SetActive(false);
        }
        else
        {
            UnitIcon.color = new Color32(255, 255, 255, 255);
            if (BlockBack != null)
                BlockBack.gameObject.SetActive(true);
        }

        ItemSelectCheck = (bool)_baseData[2];

        // Unit data and recipe are replaced only when both are given. A call with null data resets
        // just the index and filled state and keeps the earlier unit and recipe.
        if (_baseData[3] != null &&_baseData[4] != null)
        {
            data = _baseData[3] as UnitLowData.DataInfo;
            MixData = _baseData[4] as BuildLowData.MixRecipeInfo;
            DataUpdate();
        }

        base.Init(_baseData);
    }

    public void SetActivePanel(bool type)
    {
        ActivePanel.SetActive(type);
    }

    protected override void InitControls()
    {
        base.InitControls();
    }

    void DataUpdate()
    {
        UnitLowData.GradeInfo gradeInfo = LowDataMgr.GetUnitGradeInfo(data.id, 0);
        ResourceLowData.UnitInfo userres = null == gradeInfo ? null : LowDataMgr.GetUnitResourceData(gradeInfo.resource);
        UnitLowData.DataInfo pInfo = LowDataMgr.GetUnitData(data.id);

        if (null == gradeInfo || null == userres)
        {
            if (GameDefine.TestMode)
                Debug.Log("GetUnitResourceData Error  : " + data.id);
            return;
        }

        Immortal<AtlasMgr>.instance.SetUnitTex(UnitIcon, userres.icon);


        // Stars, awaken and level show the recipe's requireGrade, requireWake and requireLevel.
        // UnitMixSelectPanel filters owned units by the same values.
        UIHelper.ChangeGradeSprite(StarIcon, MixData.requireGrade, 1.0f, MixData.requireWake, 0);
        LevelLabel.text = MixData.requireLevel.ToString();
        if (classIcon != null)
            classIcon.spriteName = MathHelper.ClassimgToSring(data.profession);

        if (nameLbl != null)
        {
            nameLbl.text = LowDataMgr.GetLocale(gradeInfo.stringId).title;
        }

        if (classIcon != null)
            classIcon.spriteName = MathHelper.ClassimgToSring(pInfo.profession);

        if (elementIcon != null)
            elementIcon.spriteName = MathHelper.PropertiToString(pInfo.property);

    }

    void MyButtonClk(GameObject g)
    {
        // UnitMixPanel decides whether the click opens the picker.
        if (null == parent)
            return;

        parent.SubSelectContent(this);
    }

    public void Reset()
    {
    }
}
