/*
 * Shows guild war territory entries in a vertical paged list, in one of two modes picked by the
 * first open parameter: battle info or the guild's own defended lands. LateInit reads the mode,
 * fills the three labels from locale entries, then builds the list from the shared NetData lists.
 * PagingObject fills each row. UpdatePanel re-reads the lists and refreshes the rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildWarLandInfosPopup : UIBasePanel
{
    /// <summary>
    /// Values index the Labels array, so Labels must hold at least three labels in this order.
    /// </summary>
    private enum labelT {title, info, empty};
    public UILabel[] Labels;

    public GameObject closeBtn;
    public GameObject OriLandContent;

    public GameObject ListPanel;
    public GameObject ListGrid;
    ObjectPaging paging;

    bool isWarInfo;

    List<NetData.GuildBattleTerritoryData> WarInfoList;
    List<NetData.GuildDefenseTerritoryData> MyLandList;
    
    public override void Init()
    {
        base.Init();

        UIEventListener.Get(closeBtn).onClick = CloseBtnClick;
    }

    void LabelSetting()
    {
        Labels[(int)labelT.title].text = (isWarInfo == true) ?
           LowDataMgr.GetLocale(5970).title : LowDataMgr.GetLocale(5990).desc;
        Labels[(int)labelT.info].text = (isWarInfo == true) ?
           LowDataMgr.GetLocale(5970).desc : LowDataMgr.GetLocale(5660).title;
        Labels[(int)labelT.empty].text = (isWarInfo == true) ?
           LowDataMgr.GetLocale(5662).title : LowDataMgr.GetLocale(5661).title;
    }

    public override void LateInit()
    {
        base.LateInit();

        // With no parameters, isWarInfo stays false and the popup shows the own-land mode.
        if (parameters.Length > 0)
            isWarInfo = (bool)parameters[0];

        LabelSetting();
        CreatePagingObject();
    }

    void CreatePagingObject()
    {
        // Both lists are fetched again on every call, so UpdatePanel shows the current NetData
        // contents.
        WarInfoList = Immortal<NetData>.instance.GuildWarBattleList;
        MyLandList = Immortal<NetData>.instance.GuildWarMyLandList;

        int count = (isWarInfo == true) ? WarInfoList.Count : MyLandList.Count;

        Labels[(int)labelT.empty].enabled = count == 0;

        // The first call creates the paging panel; later calls only reset its item count.
        if (paging == null)
            paging = ObjectPaging.CreatePagingPanel(ListPanel, ListGrid, OriLandContent, 1, 7, count, 40,
                    PagingObject, ObjectPaging.eScrollType.Vertical, false);
        else
            paging.NowCreate(count);
    }

    void PagingObject(int idx, GameObject go)
    {
        WarLandInfoContent content = go.GetComponent<WarLandInfoContent>();

        if (isWarInfo)
        {
            // A row whose index is past the end of the list is hidden instead of filled.
            if(idx < WarInfoList.Count)
            {
                go.SetActive(true);
                content.Init(WarLandInfoContent.ContentType.WarInfo, WarInfoList[idx], this);
            }
            else
                go.SetActive(false);
        }
        else
        {
            if (idx < MyLandList.Count)
            {
                go.SetActive(true);
                content.Init(WarLandInfoContent.ContentType.MyLandInfo, MyLandList[idx], this);
            }
            else
                go.SetActive(false);
        }
    }

    void CloseBtnClick(GameObject go)
    {
        Close();
    }

    public void UpdatePanel()
    {
        CreatePagingObject();
    }
}
