/*
 * Lets the player set up automatic handling of stage drops while gameplay is paused. LateInit
 * reads the stage type, stage id and an end callback from parameters, and stores the first two in
 * NetData's auto-stage data. It then sets Time.timeScale to 0 and builds a paged list of the
 * stage's equipment drops. Close restores the saved time scale and runs the callback. Clicking a
 * drop toggles it in AutoExceptItemIds and lists the heroes tied to that equipment, owned ones
 * first, and ButtonUpdate redraws the toggles from _AutoType and AutoSellActive.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AutoSellPanel : UIBasePanel
{
	public enum AutoType {
		None,
		Sell,
		Extraction
	}
    public GameObject AutoActiveButton;
	public GameObject CloseButton;
	public GameObject AutoSellButton;
	public GameObject AutoExtractionButton;

	public UISprite AutoSellButton_Btn;
	public UISprite AutoSellButton_Select;
	public UISprite AutoExtractionButton_Btn;
	public UISprite AutoExtractionButton_Select;
	public UISprite AutoActiveButton_Btn;
	public UISprite AutoActiveButton_Select;

    public UIScrollView ScrollView;
    public GameObject Grid;
	/// <summary>
	/// Static, so the sell or extraction choice carries over to later openings of the panel.
	/// </summary>
	public static AutoType _AutoType = AutoType.Sell;
    public UIScrollView TieListPanel;
    public GameObject TieUIGrid;
    public GameObject TieObject;

	Action EndCB = null;

    /// <summary>
    /// Holds the time scale from before LateInit paused the game, so Close can put it back.
    /// </summary>
    private float PrevTimeScale = 0f;

    private uint stageId = 0;
    DropListPanel.DropListType eDropList = DropListPanel.DropListType.SingleGame;
    private GameObject Prefab = null;
    List<DropListPanel.DropDatas> ItemLists = new List<DropListPanel.DropDatas>();
    List<GameObject> TieCreateObjList = new List<GameObject>();

    ObjectPaging paging;
	public override void Init()
	{
		base.Init();
        // The flag is flipped first and flipped back if it was just turned on while the used
        // inventory slots reach the slot limit. Turning it off is never blocked.
        UIEventListener.Get(AutoActiveButton).onClick = (GameObject obj) =>
        {
            Immortal<NetData>.instance._AutoStageData.AutoSellActive = !Immortal<NetData>.instance._AutoStageData.AutoSellActive;
            if (Immortal<NetData>.instance._AutoStageData.AutoSellActive 
                && Immortal<NetData>.instance.ItemInvenSlot >= Immortal<NetData>.instance.item_slot_cnt)
            {
                Immortal<UIMgr>.instance.OpenPopup("인벤토리에 여유공간이 부족합니다.", () => { }, false);
                Immortal<NetData>.instance._AutoStageData.AutoSellActive = !Immortal<NetData>.instance._AutoStageData.AutoSellActive;                
                return;
            }
            ButtonUpdate();
        };
        UIEventListener.Get(CloseButton).onClick = (GameObject obj) =>
            {
                Close();
            };
		UIEventListener.Get(AutoSellButton).onClick = (GameObject obj) =>
			{
				_AutoType = AutoType.Sell;
				ButtonUpdate();
			};
		UIEventListener.Get(AutoExtractionButton).onClick = (GameObject obj) =>
			{
				_AutoType = AutoType.Extraction;
				ButtonUpdate();
			};
        // Serves as the cell prefab for the paging list built in CreateItemList.
        Prefab = Resources.Load("UI/Stage/Content/DropItemInfoContent") as GameObject;
        // TieObject itself is the first tie cell, so CreateTieList only copies it for additional
        // heroes.
        TieCreateObjList.Add(TieObject);		
	}
	public override void Close ()
	{
		base.Close ();
        Time.timeScale = PrevTimeScale;
		if(EndCB != null)
		{
			EndCB();
		}
	}
	public override void LateInit ()
	{
		base.LateInit ();
        
        // parameters must hold a boxed int drop type, a boxed uint stage id and an Action, in that
        // order. Unboxing a value of another type throws InvalidCastException.
        Immortal<NetData>.instance._AutoStageData.AutoSellStageType = eDropList = ((DropListPanel.DropListType)((int)this.parameters[0]));
        Immortal<NetData>.instance._AutoStageData.AutoSellStageID = stageId = (uint)this.parameters[1];
        EndCB = (Action)this.parameters[2];
		              
        // The current scale is saved before zeroing it so that Close restores it.
        PrevTimeScale = Time.timeScale;
        Time.timeScale = 0f;
		ButtonUpdate();

		TieObject.SetActive(false);
		CreateItemList();
	}

    private void CreateItemList()
    {
        ItemLists.Clear();
        if (eDropList == DropListPanel.DropListType.SingleGame)
        {
            StageLowData.DataInfo info = LowDataMgr.GetStage(stageId);
            if (info != null)
            {
                if (info.rewardEquipmentId.list != null)
                {
                    for (int i = 0; i < info.rewardEquipmentId.list.Count; i++)
                    {
                        // Equipment ids are stored as strings. uint.Parse throws on non-numeric
                        // text, and ids of zero are skipped.
                        uint id = uint.Parse(info.rewardEquipmentId.list[i]);
                        if (id == 0)
                            continue;
                            ItemLists.Add(new DropListPanel.DropDatas(id, DropItemContent.SlotType.Equipment));
                    }
                }                
            }
        }
        else if (eDropList == DropListPanel.DropListType.Raid)
        {
            List<string> idList = null;
			// A raid type of 0 reads the normal raid table, and Secret reads the secret raid
			// table.
			if((int)Immortal<NetData>.instance.curRaidType == 0){
                RaidLowData.DataInfo RaidData = LowDataMgr.GetRaidData(stageId);
                idList = RaidData.rewardEquipmentId.list;             
			}
			else if(Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
			{
				RaidLowData.SecretDataInfo SecretRaidData = LowDataMgr.GetSecretRaidData(stageId);
				idList = SecretRaidData.rewardEquipmentId.list; 
			}
            for (int i = 0; i < idList.Count; i++)
            {
                uint id = uint.Parse(idList[i].ToString());
                if (id == 0)
                    continue;
                    ItemLists.Add(new DropListPanel.DropDatas(id, DropItemContent.SlotType.Equipment));
            }
        }
        // The pager creates at most MaxCnt cells and fewer for short lists, so 10 drops create 10
        // cells and 40 drops create 24. Later rebuilds reuse it through NowCreate.
        int MaxCnt = 24;
        ScrollView.SetPanelPos(Vector3.zero);
        if (paging == null)
        {
            paging = ObjectPaging.CreatePagingPanel(ScrollView.gameObject, Grid.gameObject, Prefab, 6, ItemLists.Count < MaxCnt ? ItemLists.Count : MaxCnt,
                ItemLists.Count, 10, PagingObject, ObjectPaging.eScrollType.Vertical, false);
        }
        else
        {
            paging.NowCreate(ItemLists.Count);
        }

        // The scroll view is enabled for ResetPosition and then left enabled only when there are
        // more than 18 drops.
        ScrollView.enabled = true;
        ScrollView.ResetPosition();
        ScrollView.enabled = ItemLists.Count > 18;
    }

    /// <summary>
    /// Paging callback for each cell index. Indices past ItemLists hide the cell, and drops already
    /// in AutoExceptItemIds are shown as selected.
    /// </summary>
    public void PagingObject(int idx, GameObject obj)
    {
        DropItemContent Content = obj.GetComponent<DropItemContent>();
        if (ItemLists.Count > idx)
        {
            obj.SetActive(true);
            Content.Init(ItemLists[idx].type, ItemLists[idx].id);
            UIEventListener.Get(Content.gameObject).onClick = OnClickItem;
            if (Immortal<NetData>.instance._AutoStageData.AutoExceptItemIds.Contains(Content.Id))
            {
                Content.SetSelect(true);
            }
        }
        else
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the clicked drop in AutoExceptItemIds, mirrors the state on the cell, and refreshes
    /// the tie list for that equipment.
    /// </summary>
    private void OnClickItem(GameObject sender)
    {
        DropItemContent content = sender.GetComponent<DropItemContent>();
        if (Immortal<NetData>.instance._AutoStageData.AutoExceptItemIds.Contains(content.Id))
        {
            Immortal<NetData>.instance._AutoStageData.AutoExceptItemIds.Remove(content.Id);
            content.SetSelect(false);
        }
        else
        {
            Immortal<NetData>.instance._AutoStageData.AutoExceptItemIds.Add(content.Id);
            content.SetSelect(true);
        }
        CreateTieList(content.Id);
    }

    /// <summary>
    /// Two passes share one cell index. Pass 0 places heroes the player owns (matched by pc_id) at
    /// full alpha, and pass 1 places the rest at alpha 100. A zero id hides the current cell
    /// without advancing. For example, with heroes [A, B, 0] and only B owned, the cells end up as
    /// B, A, then hidden.
    /// </summary>
    private void CreateTieList(uint Itemid)
    {
        EquipmentLowData.DataInfo tmpData = LowDataMgr.GetEquipmentData(Itemid);
        if (tmpData != null)
        {
            // Only grows the list of tie cells, copying TieObject for each hero beyond the cells
            // already made.
            if (tmpData.heroId.list.Count > TieCreateObjList.Count)
            {
                int CreateCnt = tmpData.heroId.list.Count - TieCreateObjList.Count;                
                for (int i = 0; i < CreateCnt; i++)
                {
                    GameObject tmpObj = GameObject.Instantiate(TieObject) as GameObject;
                    tmpObj.transform.parent = TieUIGrid.transform;
                    tmpObj.transform.localScale = TieObject.transform.localScale;
                    TieCreateObjList.Add(tmpObj);
                }
            }
            for (int i = 0; i < TieCreateObjList.Count; i++)
            {
                TieCreateObjList[i].SetActive(tmpData.heroId.list.Count > i ? true : false);
            }

        }

        Dictionary<uint, NetData.UnitData> tmpUnitDatas = Immortal<NetData>.instance.GetUnitDatas();
        int idx = 0;
        List<uint> addList = new List<uint>();
        for (int i = 0; i < 2; i++)
        {
            for (int k = 0; k < tmpData.heroId.list.Count; k++)
            {
                uint CharacterId = uint.Parse(tmpData.heroId.list[k].ToString());
                if (CharacterId == 0)
                {
                    TieCreateObjList[idx].SetActive(false);
                    continue;
                }

                bool bIsHaveChar = false;

                if (i == 0)
                {
                    foreach (KeyValuePair<uint, NetData.UnitData> kvp in tmpUnitDatas)
                    {
                        if (kvp.Value.pc_id == CharacterId)
                        {
                            bIsHaveChar = true;
                            addList.Add(CharacterId);
                            break;
                        }
                    }
                    if (bIsHaveChar == false) continue;
                }
                else
                {
                    // Owned heroes were already placed in pass 0.
                    if (addList.Contains(CharacterId)) continue;
                }
                TieCreateObjList[idx].SetActive(true);
                GameObject TieIcon = UIMgr.FindElement(TieCreateObjList[idx], "UnitIcon");
                TieIcon.SetActive(true);
                UIMgr.FindElement(TieCreateObjList[idx], "NameLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeInfo(CharacterId, 0).stringId).title;
                UISprite Content = TieIcon.GetComponent<UISprite>();
                Immortal<AtlasMgr>.instance.SetUnitTex(Content, LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeInfo(CharacterId, 0).resource).icon);

                if (i == 0 && bIsHaveChar)
                {
                    Content.color = new Color32(255, 255, 255, 255);
                }
                else
                {
                    Content.color = new Color32(255, 255, 255, 100);
                }

                idx++;
            }
        }
        
        TieUIGrid.GetComponent<UIGrid>().repositionNow = true;
        TieListPanel.SetPanelPos(Vector3.zero);
        // Scrolling is enabled only when more than 7 tie cells exist, counting hidden ones.
        TieListPanel.enabled = TieCreateObjList.Count > 7;
    }
	/// <summary>
	/// Selected buttons use the "n_btn_d_11" sprite and show their select mark, while unselected
	/// ones use "n_btn_d_12".
	/// </summary>
	private void ButtonUpdate()
	{
		AutoSellButton_Btn.spriteName = _AutoType == AutoType.Sell ? "n_btn_d_11" : "n_btn_d_12";
		AutoSellButton_Select.gameObject.SetActive(_AutoType == AutoType.Sell);
		AutoExtractionButton_Btn.spriteName = _AutoType == AutoType.Extraction ? "n_btn_d_11" : "n_btn_d_12";
		AutoExtractionButton_Select.gameObject.SetActive(_AutoType == AutoType.Extraction);
		AutoActiveButton_Btn.spriteName = Immortal<NetData>.instance._AutoStageData.AutoSellActive ? "n_btn_d_11" : "n_btn_d_12";
		AutoActiveButton_Select.gameObject.SetActive(Immortal<NetData>.instance._AutoStageData.AutoSellActive);
	}
}
