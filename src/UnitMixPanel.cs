/*
 * Shows a grid of units that mix recipes can produce. The player picks one, sees its stats and
 * skills, fills each recipe slot with an owned unit and pays gold to mix. Grid entries call
 * SelectContent, which fills the detail area and the ingredient slots from the matching recipe. A
 * slot click opens UnitMixSelectPanel, which filters the shared unitList. The picked unit comes
 * back through the second SubSelectContent overload, which flags it as used. MixButtonClk checks
 * the slots and gold, asks for two confirmations and sends the flagged unit ids to the server. On
 * success it removes those units and rebuilds the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid entry for one mix result unit. A click passes the entry to the owning UnitMixPanel.
/// </summary>
public class UnitMixContent : SlotBase
{
    public UILabel LevelLabel;
    public UILabel nameLbl;
    public UISprite UnitIcon;
    public UISprite StarIcon;
    public UISprite classIcon;
    public UISprite elementIcon;
    public GameObject ActivePanel;
    public GameObject ChoicePanel;

    UnitMixPanel parent;
    public UnitLowData.DataInfo data;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick =
            new UIEventListener.VoidDelegate(MyButtonClk);

        // Starts hidden until Init receives data.
        ActivePanel.SetActive(false);
    }


    /// <summary>
    /// Expects the owning panel and a UnitLowData.DataInfo. Only a null argument array hides the
    /// entry. A call such as Init(null, data) still draws the unit but leaves parent null, so
    /// clicks on that entry are ignored.
    /// </summary>
    public override void Init(params object[] _baseData)
    {
        if (_baseData == null)
            ActivePanel.SetActive(false);
        else
            ActivePanel.SetActive(true);

        if (_baseData != null)
        {
            parent = _baseData[0] as UnitMixPanel;
            data = _baseData[1] as UnitLowData.DataInfo;

            DataUpdate();
        }

        base.Init(_baseData);
    }

    /// <summary>
    /// Draws from grade 0 table data. A missing grade or resource entry stops before anything is
    /// drawn. LevelLabel shows that grade's maxLevel.
    /// </summary>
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


        UIHelper.ChangeGradeSprite(StarIcon, data.defaultGrade, 1.0f, 0, 0);
        if (null != classIcon)
            classIcon.spriteName = MathHelper.ClassimgToSring(data.profession);

        if (nameLbl != null)
        {
            nameLbl.text = LowDataMgr.GetLocale(gradeInfo.stringId).title;
        }

        UnitLowData.GradeInfo unitDataGrade = LowDataMgr.GetUnitGradeInfo(data.id, 0);
        LevelLabel.text = unitDataGrade.maxLevel.ToString();

        if (classIcon != null)
            classIcon.spriteName = MathHelper.ClassimgToSring(pInfo.profession);

        if (elementIcon != null)
            elementIcon.spriteName = MathHelper.PropertiToString(pInfo.property);
    }

    void MyButtonClk(GameObject g)
    {
        if (null == parent)
            return;

        parent.SelectContent(this);
    }

    public void SetChoice(bool type)
    {
        ChoicePanel.SetActive(type);
    }
}
/// <summary>
/// Pairs an owned unit with a flag that marks it as already placed in a recipe slot. The select
/// panel skips flagged units.
/// </summary>
public class SelectUnitData
{
    public NetData.UnitData unitData;
    public bool Select = false;
}
public class UnitMixPanel : UIBasePanel
{
    public UnitMixContent OrgContent;
    public GameObject Grid;
    public GameObject MixBtn;
    public GameObject PanelCloseBtn;
    public UnitMixContent TargetContent;
    public GameObject UnitInfoActive;
    public GameObject QuestionBtn;

    public UILabel NameLabel;
    public UISprite RunSprite;
    public UISprite ClassTypeSprite;
    public UISprite StarSprite;
    public UILabel LevelLabel;
    public UILabel LevelValue_Label;
    public UILabel DamLabel;
    public UILabel DamValue_Label;
    public UILabel DefLabel;
    public UILabel DefValue_Label;
    public UILabel HpLabel;
    public UILabel HpValue_Label;
    /// <summary>
    /// Holds one action per visible skill slot, in slot order. The press handler reads it by slot
    /// number.
    /// </summary>
    List<SkillTablesLowData.ActionInfo> SelectSkillList = new List<SkillTablesLowData.ActionInfo>();
    public UILabel GoldPrice;
    public UISprite[] SkillSlot;
    public UISprite[] SkillSlotSelectSprite;

    public GameObject SkillInfoPanel;
    public UILabel SkillLabel;
    public UILabel SkillInfoLabel;
    public UIScrollView ListPanel;

    /// <summary>
    /// Gold cost of the current recipe. MixButtonClk compares it with NetData.Gold.
    /// </summary>
    uint PriceGold = 0;
    public UnitMixSelectItemObj[] SelectContentList;
    /// <summary>
    /// The grid entry currently chosen. LateInit sets it to null.
    /// </summary>
    UnitMixContent SelectMainItem = null;
    /// <summary>
    /// Pool of grid entries. Init adds the template OrgContent as element 0, and CreateObject grows
    /// or shrinks the pool to the recipe count.
    /// </summary>
    List<UnitMixContent> CreateObjList = new List<UnitMixContent>();

    public List<SelectUnitData> unitList = new List<SelectUnitData>();
    public override void Init()
    {
        base.Init();

        UIEventListener.Get(MixBtn).onClick = new UIEventListener.VoidDelegate(MixButtonClk);
        UIEventListener.Get(PanelCloseBtn).onClick = (GameObject go) =>
        {
            Immortal<UIMgr>.instance.Prev(1);
        };

        for (int i = 0; i < SkillSlot.Length; i++)
        {
            // Pressing a skill slot fades in the info panel with that skill's title and
            // description. Releasing fades it out. The slot number is the name after
            // "SkillSlotObj_" minus one, so "SkillSlotObj_1" reads SelectSkillList[0].
            UIEventListener.Get(SkillSlot[i].gameObject).onPress = (GameObject go, bool type) =>
            {
                TweenAlpha tws = SkillInfoPanel.GetComponent<TweenAlpha>();

                if (true == type)
                {
                    int idx = int.Parse(go.name.Replace("SkillSlotObj_", ""));
                    idx -= 1;

                    if (LowDataMgr.GetLocale(SelectSkillList[idx].name) != null)
                    {
                        SkillInfoPanel.SetActive(true);
                        tws.from = 0.0f;
                        tws.to = 1.0f;

                        SkillLabel.text = LowDataMgr.GetLocale(SelectSkillList[idx].name).title;
                        SkillInfoLabel.text = LowDataMgr.GetLocale(SelectSkillList[idx].name).desc;
                    }
                }
                else
                {
                    tws.from = 1.0f;
                    tws.to = 0.0f;
                }

                // The highlight follows the slot that was just pressed or released.
                for (int j = 0; j < SkillSlot.Length; j++)
                {
                    SkillSlotSelectSprite[j].gameObject.SetActive((SkillSlot[j].gameObject == go));
                }

                // Restarting from the new from value lets repeated presses replay the fade.
                tws.ResetToBeginning();
                tws.PlayForward();
            };
        }
        UIEventListener.Get(QuestionBtn).onClick = (GameObject sender) =>
        {
            UIMgr.GoToGameOption(3, 0);
        };

        // Runs only while the pool is empty, so the template is added once even if Init runs
        // again.
        if (CreateObjList.Count == 0)
        {
            CreateObjList.Add(OrgContent.GetComponent<UnitMixContent>());
        }
    }

    public override void LateInit()
    {
        base.LateInit();
        UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other, false).GetComponent<AssetInfoPanel>().SetTitleName(LowDataMgr.GetLocale(2101).title);

        // Resets to the no-selection state: zero price, hidden details, unfilled hidden slots and
        // no chosen entry. A successful mix also calls this to rebuild from the updated NetData.
        PriceGold = 0;
        GoldPrice.text = PriceGold.ToString();

        UnitInfoActive.SetActive(false);
        TargetContent.SetChoice(false);
        CreateObject();

        for (int i = 0; i < SelectContentList.Length; i++)
        {
            // The fourth argument is null, so Init's null check stops before it reads a fifth. The
            // slot keeps its earlier unit and recipe but is marked unfilled.
            SelectContentList[i].Init(this, i, false, null);
            SelectContentList[i].SetActivePanel(false);
        }
        if (SelectMainItem != null)
            SelectMainItem.SetChoice(false);
        SelectMainItem = null;
        TargetContent.ActivePanel.SetActive(false);

        SkillInfoPanel.SetActive(false);

        for (int i = 0; i < SkillSlot.Length; i++)
        {
            SkillSlotSelectSprite[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds unitList from owned units whose pc_lock_state is 0 and that DataManager does not
    /// report as locked. Then it sizes the grid pool to the recipes whose result exists in the unit
    /// table and initialises the entries in recipe order. Entries are removed from the end, so the
    /// remaining indexes keep matching their grid positions.
    /// </summary>
    void CreateObject()
    {
        unitList.Clear();
        foreach (var d in Immortal<NetData>.instance.GetUnitDatas())
        {
            if (d.Value.pc_lock_state == 0 && DataManager.GetLockType(d.Value) == false)
            {
                SelectUnitData newData = new SelectUnitData();
                newData.unitData = d.Value;
                unitList.Add(newData);
            }
        }

        List<BuildLowData.MixRecipeInfo> mixDataList = LowDataMgr.GetBuildMixRecipeInfos();
        List<UnitLowData.DataInfo> mixUnitList = new List<UnitLowData.DataInfo>();
        for (int i = 0; i < mixDataList.Count; i++)
        {
            UnitLowData.DataInfo giveInfo = LowDataMgr.GetUnitData(mixDataList[i].id);
            if (giveInfo == null)
                continue;

            mixUnitList.Add(giveInfo);
        }
        if (CreateObjList.Count < mixUnitList.Count)
        {
            int addCount = mixUnitList.Count - CreateObjList.Count;
            for (int i = 0; i < addCount; i++)
            {
                CreateObj();
            }
        }
        else
        {
            int removeCount = CreateObjList.Count - mixUnitList.Count;
            for (int i = 0; i < removeCount; ++i)
            {
                DestroyImmediate(CreateObjList[CreateObjList.Count - 1].gameObject);
                CreateObjList.RemoveAt(CreateObjList.Count - 1);
            }
        }
        for (int i = 0; i < mixUnitList.Count; i++)
        {
            CreateObjList[i].Init(this, mixUnitList[i]);
        }

        // Scrolling is enabled only with 17 or more entries.
        if (mixUnitList.Count < 17)
            ListPanel.enabled = false;
        else
            ListPanel.enabled = true;
    }

    /// <summary>
    /// Places the clone by the current pool count in four columns, 120 apart across and 134 down
    /// per row. For example, index 5 gives column 5 - 4*1 = 1 and row 1, so the clone sits at (120,
    /// -134).
    /// </summary>
    void CreateObj()
    {
        int Index = CreateObjList.Count;
        GameObject boxobj = Instantiate(OrgContent.gameObject) as GameObject;
        boxobj.transform.parent = Grid.transform;
        boxobj.transform.localPosition = new Vector3((Index - ((4) * (Index / 4))) * 120, -(Index / 4 * (134)), 0f);
        boxobj.transform.localScale = OrgContent.transform.localScale;
        boxobj.transform.localRotation = OrgContent.transform.localRotation;

        CreateObjList.Add(boxobj.GetComponent<UnitMixContent>());
    }

    /// <summary>
    /// Choosing the same entry again does nothing. A new choice highlights that entry and releases
    /// all slot picks. It also shows the result in TargetContent and fills the detail labels and
    /// skills from grade 0 data.
    /// </summary>
    public void SelectContent(UnitMixContent item)
    {
        if (SelectMainItem == item)
            return;
        SelectMainItem = item;

        for (int i = 0; i < CreateObjList.Count; i++)
        {
            CreateObjList[i].SetChoice(CreateObjList[i] == item);
        }

        // Earlier picks belonged to another recipe, so every owned unit becomes available again.
        for(int i = 0; i < unitList.Count; i++)
        {
            unitList[i].Select = false;
        }
        TargetContent.Init(null, item.data);
        // Overrides the maxLevel that Init just drew in the target entry.
        TargetContent.LevelLabel.text = "1";
        UnitInfoActive.SetActive(true);

        UnitLowData.GradeInfo gradeInfo = LowDataMgr.GetUnitGradeInfo(item.data.id, 0);

        NameLabel.text = LowDataMgr.GetLocale(gradeInfo.stringId).title;
        LevelValue_Label.text = gradeInfo.maxLevel.ToString();
        DamValue_Label.text = UnitSummonPanel.SetValueComma((int)gradeInfo.atk);
        DefValue_Label.text = UnitSummonPanel.SetValueComma((int)gradeInfo.def);
        HpValue_Label.text = UnitSummonPanel.SetValueComma((int)gradeInfo.hp);

        UIHelper.ChangeGradeSprite(StarSprite, item.data.defaultGrade, 1.5f, 0, 0);
        RunSprite.spriteName = item.data.propertyIcon;
        // Professions 1 to 3 map to fixed sprite names. Any other value keeps the previous sprite.
        switch (item.data.profession)
        {
            case 1: ClassTypeSprite.spriteName = "n_icon_unittype_01"; break;
            case 2: ClassTypeSprite.spriteName = "n_icon_unittype_03"; break;
            case 3: ClassTypeSprite.spriteName = "n_icon_unittype_04"; break;
        }

        SelectSkillList.Clear();
        List<SkillTablesLowData.ActionInfo> actionList = LowDataMgr.GetSkillActions(item.data.id, item.data.defaultGrade, false);

        if (actionList != null)
        {
            // Actions fill the slots in order. Slots past the action count are hidden and get no
            // SelectSkillList entry.
            for (int i = 0; i < SkillSlot.Length; i++)
            {
                if (actionList.Count > i)
                {
                    SkillSlot[i].gameObject.SetActive(true);
                    SelectSkillList.Add(actionList[i]);
                    SkillSlot[i].spriteName = actionList[i].icon;
                }
                else
                    SkillSlot[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < SkillSlot.Length; i++)
            {
                SkillSlot[i].gameObject.SetActive(false);
            }
        }

        // Uses only the first recipe whose result id matches. For each ingredient j, slot j gets
        // the unit parsed from the recipe's id string and is shown as unfilled. Then the price is
        // set.
        List<BuildLowData.MixRecipeInfo> mixDataList = LowDataMgr.GetBuildMixRecipeInfos();
        for (int i = 0; i < mixDataList.Count; i++)
        {
            if (mixDataList[i].id != item.data.id)
                continue;

            for (int j = 0; j < mixDataList[i].recipe.list.Count; j++)
            {
                SelectContentList[j].Init(this, j, false, LowDataMgr.GetUnitData(uint.Parse(mixDataList[i].recipe[j])), mixDataList[i]);
                SelectContentList[j].SetActivePanel(true);
            }

            PriceGold = mixDataList[i].costGold;
            GoldPrice.text = UnitSummonPanel.SetValueComma((int)PriceGold);
            break;
        }
    }

    /// <summary>
    /// Opens the picker for a slot only while a result is chosen and that slot is still unfilled.
    /// TargetContent's ActivePanel is hidden by LateInit and shown by Init with data.
    /// </summary>
    public void SubSelectContent(UnitMixSelectItemObj item)
    {
        if (TargetContent.ActivePanel.activeSelf == false)
            return;

        if (SelectContentList[item.Idx].ItemSelectCheck)
            return;

        int idx = item.Idx;

        UIMgr.Open("SummonMix/UnitMixSelectPanel", this, idx, item.data, item.MixData);
    }

    /// <summary>
    /// Called by UnitMixSelectPanel with the picked owned unit. The slot is re-initialised as
    /// filled with its own data and recipe. The first unitList entry with the same pc_gsn is
    /// flagged so the picker leaves it out.
    /// </summary>
    public void SubSelectContent(UnitMixSelectContent item, int idx)
    {
        SelectContentList[idx].Init(this, idx, true, SelectContentList[idx].data, SelectContentList[idx].MixData);

        for (int i = 0; i < unitList.Count; i++)
        {
            if (unitList[i].unitData.pc_gsn == item.unitdata.pc_gsn)
            {
                unitList[i].Select = true;
                break;
            }
        }
    }

    /// <summary>
    /// Every slot must be filled and the gold must cover the price. The shortfall is shown with
    /// thousands separators. Flagged units are then collected in unitList order, and the recipe id
    /// is sent with their ids after two confirmation popups.
    /// </summary>
    void MixButtonClk(GameObject g)
    {

        for (int i = 0; i < SelectContentList.Length; i++)
        {
            if (SelectContentList[i].ItemSelectCheck == false)
            {
                StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(90355).desc, ()=> { }, null, null, null, null, true));
                return;
            }
        }
        if (PriceGold > Immortal<NetData>.instance.Gold)
        {
            { StartCoroutine(UIHelper.ErrPopup(string.Format(LowDataMgr.GetLocale(50051).desc, (PriceGold - Immortal<NetData>.instance.Gold).ToString("N0")), () => { }, null, null, null, null, true)); }
            return;
        }

        // Has four positions. Any position without a flagged unit stays 0.
        uint[] unitIdx = new uint[4];

        uint idx = 0;
        for (int i = 0; i < unitList.Count; i++)
        {
            if (unitList[i].Select)
                unitIdx[idx++] = unitList[i].unitData.pc_gsn;
        }

        StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(90354).desc, () => { StartCoroutine( UIHelper.ErrPopup(LowDataMgr.GetLocale(90112).desc, () =>
        {
            Singleton<WebSender>.instance.BUILD_UNITMIX(SelectContentList[0].MixData.id, unitIdx, res =>
            {
                if ((bool)res["success"])
                {
                    // Drops the consumed units from NetData before the rebuild, so they no longer
                    // appear in unitList.
                    for (int i = 0; i < unitIdx.Length; i++)
                    {
                        Immortal<NetData>.instance.RemoveUnitData(unitIdx[i]);
                    }
                    // LateInit clears SelectMainItem, so the entry is saved first. Reselecting it
                    // passes the early return and shows the same recipe with the refreshed units.
                    UnitMixContent backContent = SelectMainItem;
                    LateInit();
                    SelectContent(backContent);

                    // Reads the new unit from the first entry of NewGachaData and plays the awaken
                    // direction in Mix state.
                    NetData.UnitData newUnit = Immortal<NetData>.instance.NewGachaData.listGacha[0].userPc;
                    if (newUnit != null)
                        UIMgr.Open("AwakenDirectionPanel", newUnit.pc_id, newUnit.pc_gsn, newUnit.pc_awaken_type, AwakenDirectionPanel.DirectionState.Mix);
                }
            });
        }, null, null, null, null, true)); }, null, null, null, null, true));
    }
}
