/*
 * Fills the right-hand detail pane for the floor selected in the parent infinite-tower panel and
 * starts that floor. ShowList copies the selected floor's data into `infiniteData`, then fills the
 * first-clear reward, element and time limit, the paged reward list and three enemy slots. The
 * start button handler set up in Awake reads that data, so ShowList must run before it is clicked.
 * It blocks locked floors with a popup and otherwise hides the parent and opens the ready panel.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;

public class InfiniteTopRightPanel : ListBase<InfiniteTopPanel>
{
	/// <summary>
	/// Pairs an item id with the slot type used to draw it in the paged reward list.
	/// </summary>
	public class DropDatas
	{
		public uint id;
		public DropItemContent.SlotType type;

		public  DropDatas()
		{
		}

		public  DropDatas(uint _id , DropItemContent.SlotType _type)
		{
			id = _id;
			type = _type;
		}
	}
	public GameObject StartBtn;
	
	public UISprite charIcon;
	public UISprite itemIcon;
	public UISprite equipIcon;
	public UISprite GradeIcon;

	public UILabel priceLbl;
	public UILabel floorLbl;

	public UILabel firstRewardCntLbl;

	public UILabel ReleaseDateLbl;
	public UILabel areaElementLbl;
	
	public UILabel LvLbl;
	
	public GameObject[] RewardObj;
	public GameObject FirstRewardInfo;
	public GameObject StageInfo;
	public GameObject clearMark;
	
	InfiniteTopContent SelectFloor;
	InfiniteLowData.DataInfo infiniteData;
	
	public UIScrollView RewardScrollView;
	public UIGrid RewardGrid;
	ObjectPaging RewardPaging;
	
	List<DropDatas> ListReward = new List<DropDatas>();
	
	public void Awake()
	{
		UIEventListener.Get(StartBtn).onClick = (GameObject go) => {
			
			if(infiniteData != null)
			{
				// Floors that fail the clear check show a popup and go no further.
				if(!Immortal<NetData>.instance.CheckInfiniteClearStage((ushort)infiniteData.level,infiniteData.mapLevel))
				{
					Immortal<UIMgr>.instance.OpenPopup("잠겨 있습니다.", delegate {
						
					});
					return;
					
				}
			}
			
			// Reaching this call with SelectFloor set but infiniteData null would throw on
			// infiniteData.id; ShowList sets both together.
			if(SelectFloor != null)
			{
				parentPanel.Hide();
				GameObject ReadyPanelObj = UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.InfiniteTop, infiniteData.id , InfiniteTopPanel.levelType);	
			}
			
			
		};
	}
	
	
	
	public override void ShowList(int type, params object[] args)
	{
		areaElementLbl.text = LowDataMgr.GetLocale(3322).title;
		
		// The selected floor is taken from the parent's list each time, so this pane shows
		// whatever that list had selected when ShowList was called.
		SelectFloor = parentPanel.infiniteTopList.SelectFloor;
		infiniteData = SelectFloor.InfiniteInfo;
		
		floorLbl.text = string.Format("{0}층",infiniteData.level);
		
		priceLbl.text = infiniteData.useEnerge.ToString();
		
		SetFirstReward ();
		SetStageInfo();
		SetReward();
		CreateEnemyUnit();
		
		DateTime d = UIMgr.UnixTimeToDateTime(Immortal<TimeMgr>.instance.RealTime);
		// Days left in the current month: on day 10 of a 30-day month this gives 20, and 0 on the
		// last day.
		int remainDay = DateTime.DaysInMonth(d.Year, d.Month) - d.Day;
		ReleaseDateLbl.text = string.Format(LowDataMgr.GetLocale(3320).title, remainDay);
	}
	
	
	
	/// <summary>
	/// Rebuilds ListReward from the floor's reward ids and sizes the paging to match.
	/// </summary>
	void SetReward()
	{
		ListReward.Clear();

		for(int i=0; i< infiniteData.rewarditemId.list.Count; i++)
		{
			// Each list entry is turned into a string and parsed back as uint; an entry whose text
			// is not a non-negative integer makes uint.Parse throw.
			var itemData = LowDataMgr.GetItemLowdata(uint.Parse(infiniteData.rewarditemId.list[i].ToString()));
			// Only items with itemType 7 are listed, all drawn as Piece slots; other reward items
			// are dropped.
			if(itemData.itemType == 7)
			{
				//장비
				ListReward.Add(new DropDatas(itemData.id , DropItemContent.SlotType.Piece));
			}
		}
		
		RewardScrollView.SetPanelPos(Vector3.zero);
		// The paging panel is built on the first call and reused afterwards, with NowCreate
		// resizing it to the new count.
		if(RewardPaging == null)
		{
			RewardPaging = ObjectPaging.CreatePagingPanel(RewardScrollView.gameObject, RewardGrid.gameObject,
												   Resources.Load("UI/Stage/Content/DropItemInfoContent") as GameObject, 1, 10, ListReward.Count, 10f, RewardPaingObject
															, ObjectPaging.eScrollType.Horizontal);
		}
		else
		{
			RewardPaging.NowCreate(ListReward.Count);
		}

		RewardScrollView.enabled = true;
		// Scrolling stays off for six or fewer entries and turns on from seven.
		RewardScrollView.enabled = (ListReward.Count<=6) ? false : true;
	}
	/// <summary>
	/// Paging callback for one slot: indexes at or beyond the reward count are hidden, others get
	/// that reward's type and id.
	/// </summary>
	void RewardPaingObject(int idx, GameObject obj)
	{
		DropItemContent content = obj.GetComponent<DropItemContent>();
		
		if(ListReward.Count > idx)
		{
			obj.SetActive(true);
			content.Init(new object[]{ListReward[idx].type , ListReward[idx].id});
		}
		else
		{
			obj.SetActive(false);
		}
	}
	
	
	
	/// <summary>
	/// Shows the first-clear mail reward: every icon, the count label, level text and grade star
	/// are reset first, and the switch then turns on only what matches rewardType.
	/// </summary>
	void SetFirstReward()
	{
		MailLowData.DataInfo data = LowDataMgr.GetMailData(infiniteData.firstRewardMailIdx);
		
		charIcon.gameObject.SetActive(false);
		itemIcon.gameObject.SetActive(false);
		equipIcon.gameObject.SetActive(false);
		clearMark.gameObject.SetActive(false);

		firstRewardCntLbl.text = string.Empty;
		LvLbl.text = string.Empty;
		GradeIcon.gameObject.SetActive(false);
		
		ItemLowData.DataInfo itemData = null;

		// Marks the floor cleared when its level is at most LastFloor for this map level: with
		// LastFloor 5, floors 1 to 5 show the mark.
		if(SelectFloor.InfiniteInfo.level < Immortal<NetData>.instance.LastFloor(SelectFloor.InfiniteInfo.mapLevel) + 1)
		{
			clearMark.gameObject.SetActive(true);
		}

		if(data != null)
		{
			// A missing mail entry or a rewardType outside these cases leaves every icon hidden.
			switch(data.rewardType)
			{
			case 1:
			case 8:
				//캐릭터
				UnitLowData.GradeInfo characterData = LowDataMgr.GetUnitGradeInfo(data.itemLink,0);
				if(characterData != null)
				{
					charIcon.gameObject.SetActive(true);
					Immortal<AtlasMgr>.instance.SetUnitTex(charIcon,LowDataMgr.GetUnitResourceData(characterData.resource).icon);
					
					// In every case the count label is set only when value is positive; otherwise
					// it stays empty.
					if(data.value > 0)
						firstRewardCntLbl.text = string.Format("{0} {1}개",LowDataMgr.GetLocale(characterData.stringId).title,data.value);
					
					// Type 8 shares the character icon with type 1 and also shows "Max" and a star
					// sprite built from data.grade, with "_g" added when awaken is non-zero.
					if(data.rewardType == 8)
					{
						LvLbl.text = "Max";
						GradeIcon.gameObject.SetActive(true);
						GradeIcon.spriteName = characterData.awaken == 0 ? "n_star_" + data.grade : "n_star_" + data.grade + "_g";
						GradeIcon.MakePixelPerfect();
						GradeIcon.transform.localScale = Vector3.one * 0.9f;
					}
				}
				break;
				
				
			case 2:
				//장비
				EquipmentLowData.DataInfo equipmentData = LowDataMgr.GetEquipmentData(data.itemLink);
				if(equipmentData != null)
				{
					equipIcon.gameObject.SetActive(true);
					equipIcon.spriteName = equipmentData.icon;
					
					if(data.value > 0)
						firstRewardCntLbl.text = string.Format("{0} {1}개",LowDataMgr.GetLocale(equipmentData.stringId).title,data.value);
				}
				break;
				
			case 3:
				//골드
				itemIcon.gameObject.SetActive(true);
				itemIcon.spriteName = "n_icon_gold";
				itemIcon.MakePixelPerfect();
				itemIcon.transform.localScale = Vector3.one * 1.5f;
				
				if(data.value > 0)
					firstRewardCntLbl.text = string.Format("{0} {1}개","골드",data.value);
				
				
				break;
				
			case 4:
			case 5:
				//기본 재화 루비
				itemIcon.gameObject.SetActive(true);
				itemIcon.spriteName = "n_icon_ruby";
				itemIcon.MakePixelPerfect();
				itemIcon.transform.localScale = Vector3.one * 1.5f;
				
				if(data.value > 0)
					firstRewardCntLbl.text = string.Format("{0} {1}개","루비",data.value);
				
				break;
				
			case 6:
				//기본재화 하트
				itemIcon.gameObject.SetActive(true);
				itemIcon.spriteName = "n_redjewel";
				itemIcon.MakePixelPerfect();
				itemIcon.transform.localScale = Vector3.one * 1.5f;
				
				if(data.value > 0)
					firstRewardCntLbl.text = string.Format("{0} {1}개","하트",data.value);
				
				break;
				
			case 7:
				//조각
				itemData = LowDataMgr.GetItemLowdata(data.itemLink);
				if(itemData != null)
				{
					itemIcon.gameObject.SetActive(true);
					itemIcon.spriteName = itemData.icon;
					itemIcon.MakePixelPerfect();
					itemIcon.transform.localScale = Vector3.one * 1.5f;
					
					
					if(data.value > 0)
						firstRewardCntLbl.text = string.Format("{0} {1}개",LowDataMgr.GetLocale(itemData.stringId).title,data.value);
					
				}
				
				break;
				
			case 9:
				//소모 아이템
				itemData = LowDataMgr.GetItemLowdata(data.itemLink);
				if(itemData != null)
				{
					itemIcon.gameObject.SetActive(true);
					itemIcon.spriteName = itemData.icon;
					itemIcon.MakePixelPerfect();
					itemIcon.transform.localScale = Vector3.one * 1.5f;
					
					
					if(data.value > 0)
						firstRewardCntLbl.text = string.Format("{0} {1}개",LowDataMgr.GetLocale(itemData.stringId).title,data.value);
				}
				break;
				
			case 10:
				//기본재화 에너지
				itemIcon.gameObject.SetActive(true);
				itemIcon.spriteName = "n_energy";
				itemIcon.MakePixelPerfect();
				itemIcon.transform.localScale = Vector3.one * 1.5f;
				
				if(data.value > 0)
					firstRewardCntLbl.text = string.Format("{0} {1}개","에너지",data.value);
				break;
				
			case 11:
				//기본 재화 대련 검
				itemIcon.gameObject.SetActive(true);
				itemIcon.spriteName = "n_icon_pvp_01";
				itemIcon.MakePixelPerfect();
				itemIcon.transform.localScale = Vector3.one * 1.5f;
				
				if(data.value > 0)
					firstRewardCntLbl.text = string.Format("{0} {1}개","검",data.value);
				
				break;
				
			// This case sets only the icon; no count label is written.
			case 12:
				//기본 성물 물
				itemIcon.gameObject.SetActive(true);
				itemIcon.spriteName = "icon_item_water";
				itemIcon.MakePixelPerfect();
				itemIcon.transform.localScale = Vector3.one * 1.5f;
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Sets the element icon from infiniteData.property and writes the time limit with a seconds
	/// suffix.
	/// </summary>
	void SetStageInfo()
	{
		GameObject AreaElementObj = StageInfo.transform.FindChild("areaElement").gameObject;
		GameObject LimitTimeObj = StageInfo.transform.FindChild("limitTime").gameObject;
		// Element values not listed here keep whatever sprite the icon already had.
		switch((Element.TYPE)infiniteData.property)
		{
		case Element.TYPE.EARTH:				//흙
			AreaElementObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "n_icon_attribute_04";	
			break;
		case Element.TYPE.FIRE:					//불
			AreaElementObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "n_icon_attribute_05";	
			break;
		case Element.TYPE.LIFE:					//생명
			AreaElementObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "n_icon_attribute_02";	
			break;
		case Element.TYPE.STEEL:				//철
			AreaElementObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "n_icon_attribute_03";	
			break;
		case Element.TYPE.WAYER:				//물
			AreaElementObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "n_icon_attribute_01";	
			break;
		case Element.TYPE.HEAVENLY:				//천상
			AreaElementObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "n_icon_attribute_06";	
			break;
			
		case Element.TYPE.DEAD:					//죽음
			AreaElementObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "n_icon_attribute_05";
			break;
			
		}
		
		LimitTimeObj.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("{0}초",infiniteData.limitTime);
	}
	
	/// <summary>
	/// Fills three enemy slots from regenMonster01, 02 and 03.
	/// </summary>
	void CreateEnemyUnit()
	{
		GameObject BaseObj = StageInfo.transform.FindChild("EnemyUnit").gameObject;
		for(int i=0; i<3; i++)
		{
			GameObject UnitObj = null;
			// Existing children of EnemyUnit are reused by position; only missing slots are
			// created.
			if(BaseObj.transform.childCount > i)
			{
				UnitObj = BaseObj.transform.GetChild(i).gameObject;
			}
			else
			{
				UnitObj = Instantiate(Resources.Load("UI/UnitkeepInvenContent")) as GameObject;
				UnitObj.transform.parent = BaseObj.transform;
				UnitObj.transform.localScale = Vector3.one * 0.8f;
				// New slots sit at x = 120*i - 120, giving -120, 0 and 120 for slots 0 to 2.
				UnitObj.transform.localPosition = new Vector3(120*i + (-120) , 0 , 0);
			}

			UnitkeepInvenContent content = UnitObj.GetComponent<UnitkeepInvenContent>();
			
			NetData.UnitSlotData slotData = null;
			UnitObj.SetActive(true);
			UnitLowData.EnemyInfo rewardData = null;

			switch(i)
			{
			case 0:
				rewardData = LowDataMgr.GetUnitOfEnemyData(infiniteData.regenMonster01);
				if(rewardData != null)
				{
					slotData = NetData.UnitSlotData.CreateSlotData(rewardData.UnitId , true , true , true);
					if(slotData == null)
					{
						// A slot whose enemy data or created slot data is null is hidden.
						UnitObj.SetActive(false);
					}
					else
					{
						content.Init(new object[]{slotData});
					}
				}
				break;
				
			case 1:
				rewardData = LowDataMgr.GetUnitOfEnemyData(infiniteData.regenMonster02);
				if(rewardData != null)
				{
					slotData = NetData.UnitSlotData.CreateSlotData(rewardData.UnitId , true , true , true);
					if(slotData == null)
					{
						UnitObj.SetActive(false);
					}
					else
					{
						content.Init(new object[]{slotData});
					}
					
				}
				break;
				
			case 2:
				rewardData = LowDataMgr.GetUnitOfEnemyData(infiniteData.regenMonster03);
				if(rewardData != null)
				{
					slotData = NetData.UnitSlotData.CreateSlotData(rewardData.UnitId , true , true , true);
					if(slotData == null)
					{
						UnitObj.SetActive(false);
					}
					else
					{
						content.Init(new object[]{slotData});
					}
				}
				break;
			}
			if(rewardData == null)
				UnitObj.SetActive(false);
		}
	}
}
