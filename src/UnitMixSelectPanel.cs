/*
 * A picker opened from a UnitMixPanel recipe slot with the panel, the slot index, the required
 * unit entry and the recipe. LateInit keeps only the parent's unitList entries that are not
 * already placed and match the recipe's unit id, star grade, awaken type and minimum level.
 * Picking a row enables the select button. Confirming passes the unit back through the parent's
 * SubSelectContent and hides this panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitMixSelectPanel : UIBasePanel
{
    public GameObject Grid;
    public GameObject SelectButton;
    public GameObject PanelCloseBtn;
    /// <summary>
    /// The row prefab is loaded from Resources the first time Init runs and reused on later opens.
    /// </summary>
    GameObject OrgContent;
    public UILabel NotItemLabel;

    [HideInInspector]
    public List<UnitMixSelectContent> SelectContentList = new List<UnitMixSelectContent>();
    UnitMixPanel parent;
    List<SelectUnitData> unitList = new List<SelectUnitData>();
    int ChoiceIdx;
    UnitMixSelectContent SelectItem = null;

    public override void Init()
    {
        base.Init();
        UIEventListener.Get(SelectButton).onClick = new UIEventListener.VoidDelegate(SelectButtonClk);
        UIEventListener.Get(PanelCloseBtn).onClick = (GameObject go) =>
        {
            Immortal<UIMgr>.instance.Prev(1);
        };

        if (OrgContent == null)
            OrgContent = Resources.Load("UI/SummonMix/MixUnitSelectContent") as GameObject;
    }

    /// <summary>
    /// Going back only hides the panel.
    /// </summary>
    public override PrevReturnType Prev()
    {
        return PrevReturnType.Hide;
    }

    public override void LateInit()
    {
        base.LateInit();
        parent = (UnitMixPanel)parameters[0];
        ChoiceIdx = (int)parameters[1];

        UnitLowData.DataInfo giveInfo = parameters[2] as UnitLowData.DataInfo;
        BuildLowData.MixRecipeInfo mixData = parameters[3] as BuildLowData.MixRecipeInfo;

        unitList.Clear();
        for (int i = 0; i < parent.unitList.Count; i++)
        {
            // For example, a recipe with requireLevel 30, requireGrade 3 and requireWake 0 admits
            // an unflagged unit of the same pc_id at star 3, awaken 0 and derived level 30 or
            // more. The same unit at level 29 is left out.
            if(parent.unitList[i].Select == false && DataManager.GetUnitLevel( parent.unitList[i].unitData.star_grade, parent.unitList[i].unitData.pc_exp, (byte)parent.unitList[i].unitData.pc_transcend_grade ) >= mixData.requireLevel && parent.unitList[i].unitData.pc_id == giveInfo.id && parent.unitList[i].unitData.star_grade == mixData.requireGrade && parent.unitList[i].unitData.pc_awaken_type == mixData.requireWake)
                unitList.Add(parent.unitList[i]);
        }

        // The pool grows or shrinks from the end to the filtered count. Rows get their index for
        // alternate shading, and UIGrid repositions them because CreateObj places each one at
        // zero.
        if (SelectContentList.Count < unitList.Count)
        {
            int addCount = unitList.Count - SelectContentList.Count;
            for (int i = 0; i < addCount; i++)
            {
                CreateObj();
            }
        }
        else
        {
            int removeCount = SelectContentList.Count - unitList.Count;
            for (int i = 0; i < removeCount; ++i)
            {
                DestroyImmediate(SelectContentList[SelectContentList.Count - 1].gameObject);
                SelectContentList.RemoveAt(SelectContentList.Count - 1);
            }
        }
        for (int i = 0; i < unitList.Count; i++)
        {
            SelectContentList[i].Init(this, i, unitList[i].unitData);
        }
        Grid.GetComponent<UIGrid>().repositionNow = true;
        // Clears any earlier choice. The select button stays hidden until a row is picked.
        SelectItem = null;

        if (unitList.Count == 0)
        {
            NotItemLabel.gameObject.SetActive(true);
            NotItemLabel.text = LowDataMgr.GetLocale(90350).desc;
        }
        else
            NotItemLabel.gameObject.SetActive(false);

        SelectButton.SetActive(false);
    }

    void CreateObj()
    {
        GameObject obj = (GameObject)GameObject.Instantiate(OrgContent);
        obj.transform.parent = Grid.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = OrgContent.transform.localScale;
        SelectContentList.Add(obj.GetComponent<UnitMixSelectContent>());
    }

    public void SelectContent(UnitMixSelectContent item)
    {
        SelectItem = item;

        for (int i = 0; i < SelectContentList.Count; i++)
        {
            SelectContentList[i].SetChoice((SelectContentList[i] == item));
        }

        SelectButton.SetActive(true);
    }

    void SelectButtonClk(GameObject g)
    {
        if (null == SelectItem)
        {
            return;
        }


        // The parent marks the slot filled and flags the unit before this panel hides.
        parent.SubSelectContent(SelectItem, ChoiceIdx);
        Hide();
    }
}
