/*
 * Lets the player build an ordered list of owned units, stored by pc_gsn, that the auto stage uses
 * as replacements, and buy more slots for that list. Init wires the buttons and the sort tab;
 * LateInit copies the stored list into SelectUnitList and builds both lists. Two ObjectPaging
 * instances share the selection: paging shows the inventory from UnitDatas, and GrowthUnitPaging
 * shows the slots from SelectUnitList. Clicks on either side edit SelectUnitList and redraw both.
 * The stored list is only overwritten when OK is pressed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UnitGrowthPanel : UIBasePanel 
{
    public GameObject Prefab;
    public GameObject CloseBtn;
    public GameObject OkBtn;
    public UILabel TitleLbl;
    public UILabel GuideTopLbl;
    public UILabel GuideBottomLbl;
    public UIScrollView ScrollView;
    public UIScrollView UnitGrowtScrollView;
    public UIGrid Grid;
    public UIGrid UnitGrowtGrid;
    public Action PrevCallBack;

    private SorttingTab sSorttingTab;
    private ObjectPaging paging;
    private bool bEnter;
    private ObjectPaging GrowthUnitPaging;

    /// <summary>
    /// Upper bound on slots; the default of 10 is replaced from config in Init.
    /// </summary>
    private int MAXGROWTHSLOT = 10;
    /// <summary>
    /// Number of usable slots, reloaded from the user's stack_slot_cnt in LateInit and raised by
    /// one after each successful purchase.
    /// </summary>
    private uint OpenSlot = 3u;
    /// <summary>
    /// Working copy of the selection, in replacement order, holding pc_gsn values.
    /// </summary>
    private List<uint> SelectUnitList = new List<uint>();
    private List<NetData.UnitSlotData> UnitDatas = new List<NetData.UnitSlotData>();
    /// <summary>
    /// Starts at -1 so the first sort never matches NowIdx and is not treated as a repeat of the
    /// same tab.
    /// </summary>
    private int NowIdx = -1;

    public override void Init()
    {
        base.Init();

        MAXGROWTHSLOT = (int)LowDataMgr.GetConfigValue("AutoUnitSlot_MaxSlot");

        UIEventListener.Get(CloseBtn).onClick = (GameObject sender) =>
        {
            Close();
        };

        // Replaces the stored list with the working copy, then closes, then runs PrevCallBack once
        // and clears it so it cannot fire twice.
        UIEventListener.Get(OkBtn).onClick = (GameObject sender) =>
        {
            Immortal<NetData>.instance._AutoStageData.AutoChangeUnitLists.Clear();
            for(int a = 0; a < SelectUnitList.Count; a++)
            {
                Immortal<NetData>.instance._AutoStageData.AutoChangeUnitLists.Add(SelectUnitList[a]);
            }

            Close();

            if(PrevCallBack != null)
            {
                PrevCallBack();
                PrevCallBack = null;
            }
        };

        // The sort tab calls CreateList with the chosen tab index, so each tab change rebuilds and
        // re-sorts the inventory.
        sSorttingTab = Immortal<UIMgr>.instance.CreateSortTap(transform, new Vector3(-400f, -230f, 0f));
        sSorttingTab.Init(CreateList);
        sSorttingTab.GetComponent<UIPanel>().depth = 37;

        TitleLbl.text = "교체 유닛 선택";
        GuideTopLbl.text = "교체 리스트(서브 영웅이 맥스레벨 달성 시 순서대로 자동 교체 됩니다)";
        GuideBottomLbl.text = "보유 영웅";
    }

    public override void LateInit()
    {
        base.LateInit();

        OpenSlot = Immortal<NetData>.instance.userInfo.stack_slot_cnt;

        // Works on a copy, so closing without OK leaves the stored list untouched.
        SelectUnitList.Clear();
        for(int a = 0; a < Immortal<NetData>.instance._AutoStageData.AutoChangeUnitLists.Count; a++)
        {
            SelectUnitList.Add(Immortal<NetData>.instance._AutoStageData.AutoChangeUnitLists[a]);
        }

        sSorttingTab.LateInit();

        // With bEnter false, the initial sort passes false as the repeat flag; after this, picking
        // the current tab again passes true.
        bEnter = false;
        CreateList(Singleton<SorttingUnit>.instance.SortTabState);
        CreateGrowthList();
        bEnter = true;
    }

    public void CreateList(int idx)
    {
        UnitDatas.Clear();
        foreach(var unitinfo in Immortal<NetData>.instance.GetUnitDatas())
        {
            // Only units whose position maps to the inventory are listed.
            if(DataManager.GetInvenType(unitinfo.Value.pc_position, InvenType.Inven))
            {
                NetData.UnitSlotData SlotData = new NetData.UnitSlotData();

                SlotData.Setup(unitinfo.Value, eInvenType.DeffenseDeck, unitinfo.Value.pc_lock_state == 0, false);
                UnitDatas.Add(SlotData);
            }
        }

        SortUnit(idx);

        if(ScrollView.transform.localPosition != Vector3.zero)
            ScrollView.SetPanelPos(Vector3.zero);

        // The paging panel is created once; later calls only resize it to the new count.
        if(paging == null)
        {
            paging = ObjectPaging.CreatePagingPanel(ScrollView.gameObject, Grid.gameObject, Resources.Load("UI/UnitkeepInvenContent") as GameObject, 1, 10, UnitDatas.Count, 5f, PagingObject, ObjectPaging.eScrollType.Horizontal, UnitDatas.Count < 13);
        }
        else
        {
            paging.NowCreate(UnitDatas.Count);
        }

        // The view is reset while enabled, then scrolling stays on only with more than 8 entries.
        ScrollView.enabled = true;
        ScrollView.ResetPosition();
        ScrollView.enabled = UnitDatas.Count > 8;
    }

    public void PagingObject(int idx, GameObject obj)
    {
        UnitkeepInvenContent content = obj.GetComponent<UnitkeepInvenContent>();

        // Cells past the end of UnitDatas are cleared and hidden.
        if(UnitDatas.Count > idx)
        {
            content.Init(new object[] { UnitDatas[idx] });
            content.CallBack = OnClickInvenSlot;
            content.EquipItemCheck();

            // Pressing a cell refreshes the inventory page when the press handler finishes.
            TouchUnitInfo.SetOnPressInvenSlot(content.gameObject, false, null, () =>
            {
                paging.NowCreate(UnitDatas.Count);
            });

            if(content.MaxLevelMedal != null)
            {
                // The medal shows when the unit's pc_id appears in user_max_level.
                if(Immortal<NetData>.instance.user_max_level.Find((NetData.UnitMaxLevelData data) => data.pc_id == content.SlotData.unitData.pc_id) != null)
                    content.MaxLevelMedal.gameObject.SetActive(true);
                else
                    content.MaxLevelMedal.gameObject.SetActive(false);
            }

            // Marks cells whose unit is already in the working selection.
            content.Choice(SelectUnitList.Contains(content.SlotData.unitData.pc_gsn));

            // Units in the stage deck are covered by the blind sprite.
            if(content.BlindSprite != null)
                content.BlindSprite.gameObject.SetActive(Immortal<NetData>.instance.StageDeckList.Contains(content.SlotData.unitData.pc_gsn));
        }
        else
        {
            content.Init(null);
            content.AllActive(false);
        }
    }

    void OnClickInvenSlot(GameObject sender)
    {
        UnitkeepInvenContent content = sender.GetComponent<UnitkeepInvenContent>();
        if(content.SlotData == null)
            return;

        // Only units whose data type is 1 can be chosen; others get an error popup.
        if(LowDataMgr.GetUnitData(content.SlotData.unitData.pc_id).type != 1)
        {
            Immortal<UIMgr>.instance.OpenPopup("전투에 참가 할 수 없는 영웅입니다.", () => { }, null, null, null, null);
            return;
        }

        if(Immortal<NetData>.instance.StageDeckList.Contains(content.SlotData.unitData.pc_gsn))
        {
            Immortal<UIMgr>.instance.OpenPopup("이미 전투에 참여하고 있는 영웅입니다.", () => { }, null, null, null, null);
            return;
        }

        NetData.UnitData unitData = content.SlotData.unitData;
        UnitLowData.GradeInfo gradeInfo = LowDataMgr.GetUnitGradeData(unitData.pc_id, unitData.star_grade, unitData.pc_awaken_type);

        // Units already at their max level are rejected, since they could not level further as
        // replacements.
        if(DataManager.GetUnitLevel(unitData.star_grade, unitData.pc_exp, unitData.pc_transcend_grade) == LowDataMgr.GetMaxLevel(unitData))
        {
            Immortal<UIMgr>.instance.OpenPopup("맥스레벨 영웅은 추가 할 수 없습니다.", () => { }, null, null, null, null);
            return;
        }

        // Clicking a chosen unit again removes it. Adding checks MAXGROWTHSLOT first, then
        // OpenSlot. With OpenSlot 3 and 3 units chosen, a new pick gets the slot-shortage toast;
        // only at MAXGROWTHSLOT does the "cannot add more" toast appear.
        if(SelectUnitList.Contains(unitData.pc_gsn))
        {
            SelectUnitList.Remove(unitData.pc_gsn);
        }
        else if(MAXGROWTHSLOT > SelectUnitList.Count)
        {
            if(OpenSlot > SelectUnitList.Count)
                SelectUnitList.Add(unitData.pc_gsn);
            else
                Immortal<UIMgr>.instance.OpenToastPanel("슬롯이 부족합니다.");
        }
        else
        {
            Immortal<UIMgr>.instance.OpenToastPanel("더 이상 추가 할 수 없습니다.");
        }

        // Both lists redraw so the selection marks and slot contents stay in step.
        paging.NowCreate(UnitDatas.Count);
        GrowthUnitPaging.NowCreate(SelectUnitList.Count);
    }

    public void SortUnit(int idx)
    {
        // Tabs 0 to 3 map to Get, Grade, Level and Element. Any other index skips sorting but is
        // still stored in NowIdx.
        if(idx == 0)
            Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Get, bEnter && NowIdx == idx);
        else if(idx == 1)
            Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Grade, bEnter && NowIdx == idx);
        else if(idx == 2)
            Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Level, bEnter && NowIdx == idx);
        else if(idx == 3)
            Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Element, bEnter && NowIdx == idx);

        NowIdx = idx;
    }

    void CreateGrowthList()
    {
        if(UnitGrowtScrollView.transform.localPosition != Vector3.zero)
            UnitGrowtScrollView.SetPanelPos(Vector3.zero);

        if(GrowthUnitPaging == null)
        {
            // Creates one page of MAXGROWTHSLOT cells, whether or not they are filled.
            GrowthUnitPaging = ObjectPaging.CreatePagingPanel(UnitGrowtScrollView.gameObject, UnitGrowtGrid.gameObject, Prefab, 1, MAXGROWTHSLOT, SelectUnitList.Count, 5f, PagingUnitGrowthObject, ObjectPaging.eScrollType.Horizontal, false);
        }
        else
        {
            GrowthUnitPaging.NowCreate(SelectUnitList.Count);
        }
    }

    void PagingUnitGrowthObject(int idx, GameObject obj)
    {
        UnitGrowthContent content = obj.GetComponent<UnitGrowthContent>();

        // Cells below MAXGROWTHSLOT get the click handler and a lock flag of idx >= OpenSlot. With
        // OpenSlot 3, cells 0 to 2 are open and cells 3 and up are locked.
        if(MAXGROWTHSLOT > idx)
        {
            UIEventListener.Get(content.gameObject).onClick = OnClickGrowthSlot;

            if(SelectUnitList.Count > idx)
            {
                // Filled cells also receive the gsn of the chosen unit at that position.
                content.Init(new object[] { OpenSlot <= idx, SelectUnitList[idx] });

                if(content.MaxLevelMedal != null)
                {
                    // Looks up the unit by gsn to get its pc_id, then shows the medal if that id
                    // is in user_max_level.
                    if(Immortal<NetData>.instance.user_max_level.Find((NetData.UnitMaxLevelData data) => data.pc_id == Immortal<NetData>.instance.GetUnitData(SelectUnitList[idx]).pc_id) != null)
                        content.MaxLevelMedal.gameObject.SetActive(true);
                    else
                        content.MaxLevelMedal.gameObject.SetActive(false);
                }
            }
            else
            {
                content.Init(new object[] { OpenSlot <= idx });
            }
        }
        else
        {
            content.Init(null);
        }
    }

    void OnClickGrowthSlot(GameObject sender)
    {
        UnitGrowthContent content = sender.GetComponent<UnitGrowthContent>();
        if(sender == null || content == null)
            return;

        // A locked cell offers a purchase only while fewer than MAXGROWTHSLOT slots are open.
        if(content.bLock && MAXGROWTHSLOT > OpenSlot)
        {
            int cost = (int)LowDataMgr.GetConfigValue("AutoUnitSlot_FirstOpenCostRuby");
            // cost = first-open cost + (OpenSlot - default slots) * per-slot cost. With values of
            // 100, 3 and 50 and OpenSlot 5, this gives 100 + 2 * 50 = 200.
            uint addCount = OpenSlot - (uint)LowDataMgr.GetConfigValue("AutoUnitSlot_DefaultSlot");
            cost += (int)(addCount * LowDataMgr.GetConfigValue("AutoUnitSlot_AddOpenCostRuby"));

            // If the user's cash is below the cost, a popup is shown and no request is sent.
            if(cost > Immortal<NetData>.instance.Cash)
            {
                Immortal<UIMgr>.instance.OpenPopup("루비가 부족합니다", () => { }, false);
                return;
            }

            Immortal<UIMgr>.instance.OpenPopup(string.Format("{0}루비로 슬롯을 추가 하시겠습니까?", cost), () =>
            {
                Singleton<WebSender>.instance.P_ADD_UNITCHANGESLOT(new NetCallBack((TinyJSON.Variant json) =>
                {
                    // A nonzero ecode leaves OpenSlot and the view unchanged.
                    if((string)json["ecode"] != "0")
                        return;

                    OpenSlot++;
                    GrowthUnitPaging.NowCreate(SelectUnitList.Count);
                }));
            }, () => { }, "예", "아니오", null);
        }
        else if(SelectUnitList.Contains(content.UnitGsn))
        {
            SelectUnitList.Remove(content.UnitGsn);
            GrowthUnitPaging.NowCreate(SelectUnitList.Count);
            paging.NowCreate(UnitDatas.Count);
        }
    }
}
