/*
 * Shows world boss entries from LowDataMgr in a horizontal paged list. The first ShowList builds
 * the paging panel, and later calls rebuild its items and reset the scroll view. The paging
 * callback then binds each item to its entry, blanks it or hides it.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldBossSelectList : ListBase<WorldBossSelectPanel>
{
    private ObjectPaging paging;

    public UIGrid grid;
    public UIScrollView ScrollView;
    public GameObject ListInPref;
    List<WorldBossLowData.DataInfo> listData = null;

    public override void ShowList(int type, params object[] args)
    {
        if (null == listData)
        { listData = new List<WorldBossLowData.DataInfo>(); }

        listData.Clear();
        listData = LowDataMgr.GetWorldBossDataList();
        // listData is set just above, so Count already gives the new item total.
        if (null == paging)
            paging = ObjectPaging.CreatePagingPanel(gameObject, grid.gameObject, ListInPref, 1, 6, listData.Count, 50f, callbackPaging, ObjectPaging.eScrollType.Horizontal);
        else
        {
            paging.NowCreate3(listData.Count);
            scrollView.enabled = true;
            scrollView.DisableSpring();
            scrollView.SetPanelPos();
        }

        scrollView.enabled = listData.Count > 3;//3개 초과면 스크롤 다른 경우엔 사용하지 않도록 변경
    }

    void callbackPaging(int nIdx, GameObject gbItemPref)
    {
        if (null == gbItemPref) return;
        if (gbItemPref.activeSelf == false) { gbItemPref.SetActive(true); }

        // Indexes past the data still show empty slots up to index 2. With one boss, items 1 and 2
        // get null data, and item 3 onward is hidden.
        if (listData.Count <= nIdx)
        {
            if (nIdx < 3)
            {
                gbItemPref.GetComponent<WorldBossSelectListInPref>().UIUpdate(nIdx, null, parentPanel.callbackClose);
            }
            else { gbItemPref.SetActive(false); return; }
        }
        else
        {
            // Every item gets parentPanel.callbackClose.
            gbItemPref.GetComponent<WorldBossSelectListInPref>().UIUpdate(nIdx, listData[nIdx], parentPanel.callbackClose);
        }
    }
}
