/*
 * Shows the player's inventory units in a paged, sortable grid on the battle-ready screen, beside
 * the team slots and the enemy slots, and edits the team saved through DataManager for the current
 * mode. ShowList reads the ready state and stage id, sizes the team slots from the stage's unit
 * limit and fills the enemy slots. It then builds and sorts the list through CreateList and
 * SortUnit, and mirrors the saved team into the slots with SetMyUnitSlot. Clicking an inventory
 * unit adds it to the first free slot, or removes it if it is already placed; clicking a filled
 * team slot removes it; holding one for half a second opens its info panel. Every edit is written
 * to the saved team array for the mode chosen from curState, with Missing and Secret raids sharing
 * the RAID entry, and the slot widgets and bSelected flags are updated alongside it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyUnitList : ListBase<ReadyPanel>
{
	/// <summary>
	/// Tab buttons in SortType order. Each object's name must equal a SortType member name, because
	/// the click handler parses the name, and SetToggle and SortUnit index this array by the enum
	/// value.
	/// </summary>
	public GameObject[] Toggles = new GameObject[4];
	/// <summary>
	/// Member order matters: each value is used as an index into Toggles and as the tab index
	/// handed to CreateList and SortUnit.
	/// </summary>
	enum SortType : int
	{
		Get,
		Grade,
		Level,
		Element
	}
	/// <summary>
	/// The highlighted tab. It is set from the clicked button's name and set again by SortUnit.
	/// </summary>
	SortType SortTab;

	public UnitMiniInfoPanel unitMiniInfoPanel;

	public UISprite MyteamMark;
	public UISprite EnermyTeamMark;

	/// <summary>
	/// Team slots that ShowList activated for the current stage, rebuilt on each ShowList call.
	/// </summary>
	List<UnitManagementSlot> MyDeckUnitList = new List<UnitManagementSlot>();
	/// <summary>
	/// Four player team slots. Only the first GetSlotCount entries are shown, but SetMyUnitSlot,
	/// CheckDeckSlot and CheckEquipUnit walk all of them.
	/// </summary>
	public UnitManagementSlot[] MyTeamGroup = new UnitManagementSlot[4];
	/// <summary>
	/// Two enemy slots, fed from the first two entries of the monster id array built in ShowList.
	/// </summary>
	public EnermyUnitSlot[] EnermyTeamGroup = new EnermyUnitSlot[2];

	private UILabel unitCountLbl;

	private GameObject PcSlotObj;
	private GameObject SelectedSlot;
	private GameObject EnermySlot;

	private UIGrid Grid;
	/// <summary>
	/// Filtered, sorted inventory entries; the index passed to PagingObject is an index into this
	/// list.
	/// </summary>
	List<NetData.UnitSlotData> UnitDatas = new List<NetData.UnitSlotData>();

	public UIScrollView ScrollView;
	public GameObject UIGrid;
	/// <summary>
	/// Caches the content component per pooled row object, because the pager reuses the same
	/// objects for different indices.
	/// </summary>
	private Dictionary<GameObject, UnitkeepInvenContent> PagingObjDic = new Dictionary<GameObject, UnitkeepInvenContent>();

	private uint stageid;
	ReadyPanel.eReadyState curState;
	/// <summary>
	/// Tab index of the last sort, compared in SortUnit to detect a repeated click on the active
	/// tab.
	/// </summary>
	int NowTapIdx = 0;
	/// <summary>
	/// False while ShowList builds the first list, so SetToggle does not rebuild it and SortUnit
	/// treats the sort as fresh; true afterwards.
	/// </summary>
	bool bEnter = false;

	/// <summary>
	/// Created by the first CreateList or RefreshList call and reused afterwards.
	/// </summary>
	private ObjectPaging paging = null;

	/// <summary>
	/// True while a team slot is held down; ShowUnitInfoPanel polls it and stops when it goes
	/// false.
	/// </summary>
	bool bMyDeckPress = false;

	protected override void Init()
	{
		base.Init();

		unitCountLbl = UIBasePanel.Find<UILabel>(parentPanel.transform, "CharList/Skin/CountLbl");

		// 토글 버튼 이벤트 등록
		for (int i = 0; i < Toggles.Length; ++i)
		{
			// Enum.Parse throws if the button name matches no member. After the rebuild in
			// SetToggle, SetMyUnitSlot marks the saved team's entries selected again in the fresh
			// list.
			UIEventListener.Get(Toggles[i]).onClick = (GameObject sender) =>
			{
				SortTab = (SortType)System.Enum.Parse(typeof(SortType), sender.name);
				SetToggle();
				SetMyUnitSlot();
			};
		}

		if (unitMiniInfoPanel != null)
		{
			unitMiniInfoPanel.Init();
		}
		// 현재 팀 이벤트 등록
		for (int i = 0; i < MyTeamGroup.Length; ++i)
		{
			// Team slots get their press handler once here; their click handler is assigned in
			// ShowList.
			UIEventListener.Get(MyTeamGroup[i].gameObject).onPress = OnPressMyDeck;
		}
	}
	/// <summary>
	/// 토글메뉴 설정
	/// </summary>
	void SetToggle()
	{
		// The tab matching SortTab gets its background and a white label, and the rest are greyed.
		// In the tutorial the list is always rebuilt sorted by Get; otherwise it is rebuilt for
		// the selected tab only once ShowList has finished its own first build.
		for (int i = 0; i < Toggles.Length; ++i)
		{
			if (i == (int)SortTab)
			{
				Toggles[i].transform.FindChild("BackGround").gameObject.SetActive(true);
				var label = Toggles[i].transform.FindChild("Label").GetComponent<UILabel>();
				label.gradientBottom = Color.white;
				label.gradientTop = Color.white;
				if (TutorialMgr.TutorialActive)
				{
					CreateList((int)SortType.Get);
				}
				else if (bEnter)
				{
					CreateList(i);
				}
			}
			else
			{
				Toggles[i].transform.FindChild("BackGround").gameObject.SetActive(false);
				var label = Toggles[i].transform.FindChild("Label").GetComponent<UILabel>();
				label.gradientBottom = new Color(193f / 255f, 169f / 255f, 135f / 255f, 1f);
				label.gradientTop = new Color(255f / 255f, 242f / 255f, 216f / 255f, 255f / 255f);
			}
		}
	}

	/// <summary>
	/// Sorts UnitDatas for tab idx and flips each tab's sort icon to match its direction flag in
	/// the SorttingUnit singleton.
	/// </summary>
	void SortUnit(int idx)
	{
		if (TutorialMgr.TutorialActive)
		{
			// The tutorial ignores the tab: CompareTo is negated, so a unit registered later sorts
			// before an earlier one, and the flags are forced so only the Get icon points up.
			UnitDatas.Sort(delegate(NetData.UnitSlotData tmp1, NetData.UnitSlotData tmp2)
			{
				return tmp1.unitData.pc_reg_dt.CompareTo(tmp2.unitData.pc_reg_dt) * -1;
			});

			Singleton<SorttingUnit>.instance.m_bGet = true;
			Singleton<SorttingUnit>.instance.m_bGrade = false;
			Singleton<SorttingUnit>.instance.m_bLevel = false;
			Singleton<SorttingUnit>.instance.m_bElement = false;
		}
		else if (idx == (int)SortType.Get)
		{
			// The last argument is true only when, after entry, the clicked tab is already the
			// active one; the first sort inside ShowList always passes false.
			Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Get, bEnter && idx == NowTapIdx);
		}
		else if (idx == (int)SortType.Grade)
		{
			Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Grade, bEnter && idx == NowTapIdx);
		}
		else if (idx == (int)SortType.Level)
		{
			Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Level, bEnter && idx == NowTapIdx);
		}
		else if (idx == (int)SortType.Element)
		{
			Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Element, bEnter && idx == NowTapIdx);
		}
		// Stored after sorting so the next call can tell a repeated click from a tab change. An
		// idx outside the four tabs sorts nothing but is still stored.
		NowTapIdx = idx;
		SortTab = (SortType)idx;

		// A Y scale of 0.6 shows the icon upright and -0.6 mirrors it vertically.
		Toggles[(int)SortType.Get].transform.FindChild("sortIcon").transform.localScale = new Vector3(0.6f, Singleton<SorttingUnit>.instance.m_bGet ? 0.6f : -0.6f, 0.6f);
		Toggles[(int)SortType.Grade].transform.FindChild("sortIcon").transform.localScale = new Vector3(0.6f, Singleton<SorttingUnit>.instance.m_bGrade ? 0.6f : -0.6f, 0.6f);
		Toggles[(int)SortType.Level].transform.FindChild("sortIcon").transform.localScale = new Vector3(0.6f, Singleton<SorttingUnit>.instance.m_bLevel ? 0.6f : -0.6f, 0.6f);
		Toggles[(int)SortType.Element].transform.FindChild("sortIcon").transform.localScale = new Vector3(0.6f, Singleton<SorttingUnit>.instance.m_bElement ? 0.6f : -0.6f, 0.6f);
	}

	/// <summary>
	/// args[0] must be a boxed eReadyState and args[1] a boxed uint; unboxing any other type, such
	/// as an int stage id, throws InvalidCastException. The type parameter is not read.
	/// </summary>
	public override void ShowList(int type, params object[] args)
	{
		curState = (ReadyPanel.eReadyState)args[0];
		stageid = (uint)args[1];
		MyDeckUnitList.Clear();
		// 팀 슬롯 카운트 계산하기
		byte count = GetSlotCount(curState);
		// 현재 팀 UI 설정
		for (int i = 0; i < MyTeamGroup.Length; ++i)
		{
			// Slots past the stage limit are hidden: with a limit of 3, i = 3 gives 4 > 3, so only
			// the fourth slot hides. Shown slots are reset to empty and get the remove-on-click
			// handler before SetMyUnitSlot fills them.
			if (i + 1 > count)
			{
				MyTeamGroup[i].gameObject.SetActive(false);
			}
			else
			{
				MyTeamGroup[i].gameObject.SetActive(true);
				MyTeamGroup[i].Init(UnitManagementSlot.SlotType.Unit, 0u, false, true);
				UIEventListener.Get(MyTeamGroup[i].gameObject).onClick = OnClickMyDeck;
				MyDeckUnitList.Add(MyTeamGroup[i]);
			}
		}
		// Stays null for raid types other than Missing or Secret and for any other state, which
		// skips the cleanup below.
		uint[] MyTeam = null;
		// 저장된 팀 불러오기
		if (curState == ReadyPanel.eReadyState.StoryDungeon)
		{
			MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.SINGLE);
		}
		else if (curState == ReadyPanel.eReadyState.Raid)
		{
			if (NetData.instance.curRaidType == eRaidType.Missing)
			{
				MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.RAID);
			}
			else if (NetData.instance.curRaidType == eRaidType.Secret)
			{
				MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.RAID);
			}
		}
		else if (curState == ReadyPanel.eReadyState.InfiniteTop)
		{
			MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.INFINITE);
		}
		else if (curState == ReadyPanel.eReadyState.WorldBoss)
		{
			MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.WORLDBOSS);
		}
		if (MyTeam != null)
		{
			// Zeroes each saved entry whose index has no team slot (index 4 and up); entries 0 to
			// 3 are left as they are.
			for (int i = 0; i < MyTeam.Length; ++i)
			{
				// 예외처리
				if (i > MyTeamGroup.Length - 1)
				{
					if (curState == ReadyPanel.eReadyState.StoryDungeon)
					{
						DataManager.SetEquipedUnit(GAME_MODE.SINGLE, i, 0);
					}
					else if (curState == ReadyPanel.eReadyState.Raid)
					{
						DataManager.SetEquipedUnit(GAME_MODE.RAID, i, 0);
					}
					else if (curState == ReadyPanel.eReadyState.InfiniteTop)
					{
						DataManager.SetEquipedUnit(GAME_MODE.INFINITE, i, 0);
					}
					else if (curState == ReadyPanel.eReadyState.WorldBoss)
					{
						DataManager.SetEquipedUnit(GAME_MODE.WORLDBOSS, i, 0);
					}
				}
			}
		}

		int MonsterSlotCnt = 0;

		// All ids start at zero. Story stages fill two and the other modes one boss id; only the
		// first two can appear, because there are two enemy slots.
		uint[] MonGsn = new uint[5];
		if (curState == ReadyPanel.eReadyState.StoryDungeon)
		{
			StageLowData.DataInfo data = LowDataMgr.GetStage(stageid);
			MonGsn[0] = data.regenMonster01;
			MonGsn[1] = data.regenMonster02;
		}
		else if (curState == ReadyPanel.eReadyState.InfiniteTop)
		{
			InfiniteLowData.DataInfo data = LowDataMgr.GetInfiniteStageData(stageid);
			MonGsn[0] = data.regenMonster01;
		}
		else if (curState == ReadyPanel.eReadyState.Raid)
		{
			if (NetData.instance.curRaidType == eRaidType.Missing)
			{
				RaidLowData.DataInfo data = LowDataMgr.GetRaidData(stageid);
				MonGsn[0] = data.regenBossId;
			}
			else if (NetData.instance.curRaidType == eRaidType.Secret)
			{
				RaidLowData.SecretDataInfo data = LowDataMgr.GetSecretRaidData(stageid);
				MonGsn[0] = data.regenBossId;
			}
		}
		else if (curState == ReadyPanel.eReadyState.WorldBoss)
		{
			WorldBossLowData.DataInfo data = LowDataMgr.GetWorldBossData(stageid);
			MonGsn[0] = data.regenBossId;
		}
		foreach (uint mon in MonGsn)
		{
			if (mon != 0)
			{
				MonsterSlotCnt++;
			}
		}
		// Each enemy slot is initialised even for id 0, then hidden when its id is 0.
		for (int i = 0; i < EnermyTeamGroup.Length; ++i)
		{
			EnermyTeamGroup[i].Init(MonGsn[i]);
			if (MonGsn[i] == 0)
			{
				EnermyTeamGroup[i].gameObject.SetActive(false);
			}
			else
			{
				EnermyTeamGroup[i].gameObject.SetActive(true);
			}
		}
		// With bEnter false, SetToggle only highlights the tab instead of calling CreateList a
		// second time. It is set true afterwards so later tab clicks rebuild. The starting tab is
		// the index held in the singleton's SortTabState.
		bEnter = false;
		CreateList(Singleton<SorttingUnit>.instance.SortTabState);
		SetToggle();
		bEnter = true;

		// Runs after CreateList so the saved team's units are marked selected in the freshly built
		// list.
		SetMyUnitSlot();

		// When no slot holds a unit, one unit is placed automatically. NotUnitpanel is true, so
		// SetInvenClickData skips the placement sound and tutorial event 303.
		if (CheckEquipUnit() == false)
		{
			if (TutorialMgr.TutorialActive == false)
			{
				// Outside the tutorial, the first entry in the current sort order whose
				// pc_lock_state is 1 is chosen.
				for (int i = 0; i < UnitDatas.Count; ++i)
				{
					if (UnitDatas[i].unitData.pc_lock_state == 1u)
					{
						UnitDatas[i].bSelected = true;
						SetInvenClickData(UnitDatas[i], true);
						break;
					}
				}
			}
			else
			{
				// In the tutorial, the unit whose pc_id equals the configured reward unit id is
				// chosen instead.
				uint tut_InvenUnitGsn = (uint)LowDataMgr.GetConfigValue("Tutorial_Reward_Unit03");

				// 인벤의 유닛목록과 저장된 유닛목록을 비교한다.
				for (int i = 0; i < UnitDatas.Count; ++i)
				{
					if (UnitDatas[i].unitData.pc_id == tut_InvenUnitGsn)
					{
						UnitDatas[i].bSelected = true;
						SetInvenClickData(UnitDatas[i], true);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds UnitDatas from every owned unit whose position counts as the Inven type, sorts it
	/// for tab idx and redraws the pager from the top.
	/// </summary>
	private void CreateList(int idx)
	{
		UnitDatas.Clear();
		// 조건에 맞는 목록 파싱
		Dictionary<uint, NetData.UnitData> Slots = Immortal<NetData>.instance.GetUnitDatas();
		foreach (var Slot in Slots)
		{
			// 인벤 타입의 유닛만 넣어야함
			if (DataManager.GetInvenType(Slot.Value.pc_position, InvenType.Inven))
			{
				NetData.UnitSlotData tmp = new NetData.UnitSlotData();
				tmp.Setup(Slot.Value, eInvenType.WakeUp);
				UnitDatas.Add(tmp);
			}
		}

		SortUnit(idx);

		ScrollView.SetPanelPos(Vector3.zero);

		if (paging == null)
		{
			// Created once with the row prefab and PagingObject as the row-fill callback; later
			// calls only recreate rows for the new count.
			paging = ObjectPaging.CreatePagingPanel(ScrollView.gameObject, UIGrid, Resources.Load("UI/UnitkeepInvenContent") as GameObject, 4, 16, UnitDatas.Count, 50, PagingObject);
		}
		else
		{
			paging.NowCreate(UnitDatas.Count);
		}

		// Shows the inventory unit count against the user's slot capacity, e.g. (12/50).
		unitCountLbl.text = string.Format("({0}/{1})", UnitDatas.Count, Immortal<NetData>.instance.userInfo.pc_slot_cnt);

		// NGUI's ResetPosition only acts on an active scroll view, so it is enabled first;
		// scrolling then stays on only for more than eight entries.
		ScrollView.enabled = true;
		ScrollView.ResetPosition();
		ScrollView.enabled = UnitDatas.Count > 8;
	}
	/// <summary>
	/// Pager callback that binds row obj to UnitDatas[idx]; an idx past the end blanks and hides
	/// the row. The row is renamed with its index each time it is reused.
	/// </summary>
	public void PagingObject(int idx, GameObject obj)
	{
		if (PagingObjDic.ContainsKey(obj) == false)
		{
			PagingObjDic.Add(obj, obj.GetComponent<UnitkeepInvenContent>());
		}
		UnitkeepInvenContent unitkeep = PagingObjDic[obj];

		if (UnitDatas.Count > idx)
		{
			unitkeep.Init(UnitDatas[idx]);
			unitkeep.EquipItemCheck();

			// A row click goes to OnClickInvenSlot; the press handler calls RefreshList when its
			// callback runs.
			unitkeep.CallBack = OnClickInvenSlot;

			TouchUnitInfo.SetOnPressInvenSlot(unitkeep.gameObject, false, null, () =>
			{
				RefreshList();
			});

			// 최대 레벨 메달 표시
			if (Immortal<NetData>.instance.user_max_level.Find(data => data.pc_id == unitkeep.SlotData.unitData.pc_id) != null)
			{
				// The medal shows when the user's max-level list has an entry with this unit's
				// pc_id.
				unitkeep.MaxLevelMedal.gameObject.SetActive(true);
			}
			else
			{
				unitkeep.MaxLevelMedal.gameObject.SetActive(false);
			}
		}
		else
		{
			unitkeep.Init(null);
			unitkeep.AllActive(false);
		}
		obj.name = "UnitkeepInvenContent" + idx.ToString();

	}

	/// <summary>
	/// Redraws the rows from the current UnitDatas without refiltering or resorting. It is handed
	/// to the unit info panel as its data callback.
	/// </summary>
	public void RefreshList()
	{
		if (paging == null)
		{
			paging = ObjectPaging.CreatePagingPanel(ScrollView.gameObject, UIGrid, Resources.Load("UI/UnitkeepInvenContent") as GameObject, 4, 16, UnitDatas.Count, 50, PagingObject);
		}
		else
		{
			paging.NowCreate(UnitDatas.Count);
		}
	}

	/// <summary>
	/// Mirrors the saved team for curState into the team slots. It reads MyTeam[0] to MyTeam[3], so
	/// the saved array must hold at least as many entries as MyTeamGroup.
	/// </summary>
	void SetMyUnitSlot(bool allUpdate = true)
	{
		uint[] MyTeam = null;

		if (curState == ReadyPanel.eReadyState.StoryDungeon)
		{
			MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.SINGLE);
		}
		if (curState == ReadyPanel.eReadyState.Raid)
		{
			if (NetData.instance.curRaidType == eRaidType.Missing)
			{
				MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.RAID);
			}
			else if (NetData.instance.curRaidType == eRaidType.Secret)
			{
				MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.RAID);
			}
		}
		else if (curState == ReadyPanel.eReadyState.InfiniteTop)
		{
			MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.INFINITE);
		}
		else if (curState == ReadyPanel.eReadyState.WorldBoss)
		{
			MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.WORLDBOSS);
		}

		// Null when the state or raid type has no saved team mapping.
		if (MyTeam == null) return;

		for (int i = 0; i < MyTeamGroup.Length; ++i)
		{
			if (MyTeam[i] == 0)
			{
				MyTeamGroup[i].Init(UnitManagementSlot.SlotType.Unit, 0u, false, true);
				continue;
			}

			uint gsn = MyTeam[i];

			// 상세보기 UI
			if (i == 0 && unitMiniInfoPanel != null)
			{
				// The first slot's unit, when present, feeds the mini info panel.
				unitMiniInfoPanel.Init(gsn);
			}

			if (gsn != 0)
			{
				NetData.UnitData unit = Immortal<NetData>.instance.GetUnitData(gsn);
				// A saved id that matches no owned unit is cleared from both the slot and the
				// saved team, so stale ids are pruned on each refresh.
				if (unit == null)
				{
					MyTeamGroup[i].Init(UnitManagementSlot.SlotType.Unit, 0u, false, true);
					if (curState == ReadyPanel.eReadyState.StoryDungeon)
					{
						DataManager.SetEquipedUnit(GAME_MODE.SINGLE, i, 0);
					}
					else if (curState == ReadyPanel.eReadyState.Raid)
					{
						DataManager.SetEquipedUnit(GAME_MODE.RAID, i, 0);
					}
					else if (curState == ReadyPanel.eReadyState.InfiniteTop)
					{
						DataManager.SetEquipedUnit(GAME_MODE.INFINITE, i, 0);
					}
					else if (curState == ReadyPanel.eReadyState.WorldBoss)
					{
						DataManager.SetEquipedUnit(GAME_MODE.WORLDBOSS, i, 0);
					}
				}
				else
				{
					MyTeamGroup[i].Init(UnitManagementSlot.SlotType.Unit, gsn, false, true);
					// allUpdate marks the matching inventory entry selected; this path only sets
					// flags and never clears one.
					if (allUpdate)
					{
						for (int j = 0; j < UnitDatas.Count; ++j)
						{
							if (UnitDatas[j].unitData.pc_gsn == MyTeamGroup[i].Gsn)
							{
								UnitDatas[j].bSelected = true;
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Removes a placed unit. It flips the matching entry's bSelected (true to false for a placed
	/// unit), zeroes the saved entry and empties the slot. Clicks on empty slots are ignored.
	/// </summary>
	void OnClickMyDeck(GameObject sender)
	{
		UnitManagementSlot Slot = sender.GetComponent<UnitManagementSlot>();
		if (Slot.Gsn == 0) return;

		uint[] MyTeam = new uint[4];

		if(curState == ReadyPanel.eReadyState.StoryDungeon)
		{
			MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.SINGLE);
		}
		else if (curState == ReadyPanel.eReadyState.Raid)
		{
			if (NetData.instance.curRaidType == eRaidType.Missing)
			{
				MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.RAID);
			}
			else if (NetData.instance.curRaidType == eRaidType.Secret)
			{
				MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.RAID);
			}
		}
		else if (curState == ReadyPanel.eReadyState.InfiniteTop)
		{
			MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.INFINITE);
		}
		else if (curState == ReadyPanel.eReadyState.WorldBoss)
		{
			MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.WORLDBOSS);
		}

		for (int i = 0; i < UnitDatas.Count; ++i)
		{
			if (UnitDatas[i].unitData.pc_gsn == Slot.Gsn)
			{
				UnitDatas[i].bSelected = !UnitDatas[i].bSelected;
				break;
			}
		}


		if (curState == ReadyPanel.eReadyState.StoryDungeon)
		{
			// slotNum is one-based, hence the -1: slot 1 maps to saved index 0.
			DataManager.SetEquipedUnit(GAME_MODE.SINGLE, Slot.slotNum - 1, 0);
		}
		else if (curState == ReadyPanel.eReadyState.Raid)
		{
			DataManager.SetEquipedUnit(GAME_MODE.RAID, Slot.slotNum - 1, 0);
		}
		else if (curState == ReadyPanel.eReadyState.InfiniteTop)
		{
			DataManager.SetEquipedUnit(GAME_MODE.INFINITE, Slot.slotNum - 1, 0);
		}
		else if (curState == ReadyPanel.eReadyState.WorldBoss)
		{
			DataManager.SetEquipedUnit(GAME_MODE.WORLDBOSS, Slot.slotNum - 1, 0);
		}

		Slot.Init(UnitManagementSlot.SlotType.Unit, 0u, false, true);
		SoundHelper.UIClickSound(205);
	}
	/// <summary>
	/// Toggles the clicked unit in the team, then shows it in the mini info panel whether or not it
	/// was placed.
	/// </summary>
	void OnClickInvenSlot(GameObject sender)
	{
		UnitkeepInvenContent keep = sender.GetComponent<UnitkeepInvenContent>();
		SetInvenClickData(keep.SlotData);
		if (unitMiniInfoPanel != null)
		{
			unitMiniInfoPanel.Init(keep.SlotData.unitData.pc_gsn);
		}
	}

	/// <summary>
	/// If the unit already sits in one of the first count slots it is removed; otherwise it goes
	/// into the first empty slot among them. NotUnitpanel only changes the feedback: when true,
	/// sound 204 and tutorial event 303 are skipped.
	/// </summary>
	void SetInvenClickData(NetData.UnitSlotData SlotData,bool NotUnitpanel = false)
	{
		if (TutorialMgr.TutorialActive)
		{
			Singleton<EventListner>.instance.TriggerEvent("TUTORIAL_CALL", 303);
		}
		NetData.UnitData pData = Immortal<NetData>.instance.GetUnitData(SlotData.unitData.pc_gsn);

		// 3rd이 아닌 유닛보석 좌표 띄워주기
		if (LowDataMgr.GetUnitData(pData.pc_id).type != 1)
		{
			// Only units whose low data type is 1 may join a team. Any other type shows an error
			// popup naming its grade string, and nothing else changes.
			UnitLowData.GradeInfo wakeupdata = LowDataMgr.GetUnitGradeData(pData.pc_id, pData.star_grade, pData.pc_awaken_type);
			string msg = string.Format(LowDataMgr.GetLocale(1323).title, LowDataMgr.GetLocale(wakeupdata.stringId).title);
			StartCoroutine(UIHelper.ErrPopup(msg, () => { }, null, null, null, null, true));
			return;
		}

		bool bCheckAddUnit = true;
		// 현재 팀에 이미 있는 유닛 제거
		uint[] MyTeam = null;

		if (curState == ReadyPanel.eReadyState.StoryDungeon)
		{
			MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.SINGLE);
		}
		else if (curState == ReadyPanel.eReadyState.Raid)
		{
			if (NetData.instance.curRaidType == eRaidType.Missing)
			{
				MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.RAID);
			}
			else if (NetData.instance.curRaidType == eRaidType.Secret)
			{
				MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.RAID);
			}
		}
		else if (curState == ReadyPanel.eReadyState.InfiniteTop)
		{
			MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.INFINITE);
		}
		else if (curState == ReadyPanel.eReadyState.WorldBoss)
		{
			MyTeam = DataManager.LoadEquipedUnit(GAME_MODE.WORLDBOSS);
		}
		// Without a saved team for this mode nothing happens, not even the full-team toast.
		if (MyTeam == null) return;

		byte count = GetSlotCount(curState);

		// Only the first count slots are searched, so a unit held in a hidden slot is not found
		// here.
		for (int i = 0; i < count; ++i)
		{
			if (MyTeam[i] == SlotData.unitData.pc_gsn)
			{
				if (curState == ReadyPanel.eReadyState.StoryDungeon)
				{
					DataManager.SetEquipedUnit(GAME_MODE.SINGLE, i, 0);
				}
				else if (curState == ReadyPanel.eReadyState.Raid)
				{
					DataManager.SetEquipedUnit(GAME_MODE.RAID, i, 0);
				}
				else if (curState == ReadyPanel.eReadyState.InfiniteTop)
				{
					DataManager.SetEquipedUnit(GAME_MODE.INFINITE, i, 0);
				}
				else if (curState == ReadyPanel.eReadyState.WorldBoss)
				{
					DataManager.SetEquipedUnit(GAME_MODE.WORLDBOSS, i, 0);
				}
				MyTeamGroup[i].Init(UnitManagementSlot.SlotType.Unit, 0u, false, true);
				SlotData.bSelected = false;
				bCheckAddUnit = false;
				SoundHelper.UIClickSound(205);
				TutorialMgr.SendEvent(315);
				break;
			}
		}
		if (bCheckAddUnit)
		{
			bool bCheckAddFalse = true;
			// 현재 팀에 빈자리가 있으면 넣어줌
			for (int i = 0; i < count; ++i)
			{
				if (MyTeam[i] == 0)
				{
					// Rejects a second copy of the same hero. CheckDeckSlot compares pc_id rather
					// than gsn; the exact same unit was already caught by the removal loop above.
					if (CheckDeckSlot(Immortal<NetData>.instance.GetUnitData(SlotData.unitData.pc_gsn).pc_id))
					{
						StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(91001).desc, () => { }, null, null, null, null, true));
						return;
					}

					if (!NotUnitpanel)
					{
						if (curState == ReadyPanel.eReadyState.StoryDungeon)
						{
							DataManager.SetEquipedUnit(GAME_MODE.SINGLE, i, SlotData.unitData.pc_gsn);
						}
						else if (curState == ReadyPanel.eReadyState.Raid)
						{
							DataManager.SetEquipedUnit(GAME_MODE.RAID, i, SlotData.unitData.pc_gsn);
						}
						else if (curState == ReadyPanel.eReadyState.InfiniteTop)
						{
							DataManager.SetEquipedUnit(GAME_MODE.INFINITE, i, SlotData.unitData.pc_gsn);
						}
						else if (curState == ReadyPanel.eReadyState.WorldBoss)
						{
							DataManager.SetEquipedUnit(GAME_MODE.WORLDBOSS, i, SlotData.unitData.pc_gsn);
						}

						SlotData.bSelected = true;
						MyTeamGroup[i].Init(UnitManagementSlot.SlotType.Unit, SlotData.unitData.pc_gsn, false, true);
						TutorialMgr.SendEvent(303);
						SoundHelper.UIClickSound(204);
					}
					else
					{
						if (curState == ReadyPanel.eReadyState.StoryDungeon)
						{
							DataManager.SetEquipedUnit(GAME_MODE.SINGLE, i, SlotData.unitData.pc_gsn);
						}
						else if (curState == ReadyPanel.eReadyState.Raid)
						{
							DataManager.SetEquipedUnit(GAME_MODE.RAID, i, SlotData.unitData.pc_gsn);
						}
						else if (curState == ReadyPanel.eReadyState.InfiniteTop)
						{
							DataManager.SetEquipedUnit(GAME_MODE.INFINITE, i, SlotData.unitData.pc_gsn);
						}
						else if (curState == ReadyPanel.eReadyState.WorldBoss)
						{
							DataManager.SetEquipedUnit(GAME_MODE.WORLDBOSS, i, SlotData.unitData.pc_gsn);
						}

						SlotData.bSelected = true;
						MyTeamGroup[i].Init(UnitManagementSlot.SlotType.Unit, SlotData.unitData.pc_gsn, false, true);
					}

					bCheckAddFalse = false;
					break;
				}
			}
			// Reached when all count slots are full, or count is 0, and the unit was not already
			// in the team.
			if (bCheckAddFalse)
			{
				Immortal<UIMgr>.instance.OpenToastPanel("이미 모든 슬롯에 영웅이 배치 되었습니다.");
			}
		}
	}
	/// <summary>
	/// Pressing a slot that holds an owned unit starts the hold timer. Releasing clears the flag,
	/// which ends the timer if half a second has not yet passed.
	/// </summary>
	void OnPressMyDeck(GameObject sender, bool bPress)
	{
		if (bPress == true)
		{
			NetData.UnitData Data = Immortal<NetData>.instance.GetUnitData(sender.GetComponent<UnitManagementSlot>().Gsn);
			if (Data != null)
			{
				bMyDeckPress = true;
				StartCoroutine(ShowUnitInfoPanel(Data));
			}
		}
		else
		{
			bMyDeckPress = false;
		}
	}
	/// <summary>
	/// Adds Time.deltaTime each frame while the press lasts. At 0.5 s (about 30 frames at 60 fps)
	/// it opens the unit info panel once and clears the flag.
	/// </summary>
	IEnumerator ShowUnitInfoPanel(NetData.UnitData unit)
	{
		float time = 0.0f;
		while (bMyDeckPress)
		{
			time += Time.deltaTime;
			if (time >= 0.5f)
			{
				GameObject panel = UIMgr.Open("UnitInfoPanel", unit, new Vector3(0, 0, 0));
				// The panel is set up one frame after opening. Its data callback is RefreshList,
				// so edits made there redraw this list, and its single button (locale 7060) closes
				// the UI and opens the unit manager on this unit.
				yield return null;
				panel.GetComponent<UnitInfoPanel>().SetDataCall = this.RefreshList;
				panel.GetComponent<UnitInfoPanel>().SetOneButtonType(LowDataMgr.GetLocale(7060).title, 
					delegate()
					{
						UIMgr.UIShutDown();
						UIMgr.Open("UnitManagerPanel", UnitManagerPanel.PanelType.None, unit.pc_gsn);
				}, true, null);

				panel.GetComponent<UnitInfoPanel>().bGetItemLink = true;

				bMyDeckPress = false;
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Team size limit from the stage data for the given state; 0 for other states or raid types,
	/// which hides every team slot.
	/// </summary>
	byte GetSlotCount(ReadyPanel.eReadyState state)
	{
		if (state == ReadyPanel.eReadyState.StoryDungeon)
		{
			return LowDataMgr.GetStage(stageid).unitLimitNum;
		}
		else if (state == ReadyPanel.eReadyState.Raid)
		{
			if (NetData.instance.curRaidType == eRaidType.Missing)
			{
				return LowDataMgr.GetRaidData(stageid).unitLimitNum;
			}
			else if (NetData.instance.curRaidType == eRaidType.Secret)
			{
				return LowDataMgr.GetSecretRaidData(stageid).unitLimitNum;
			}
		}
		else if (state == ReadyPanel.eReadyState.InfiniteTop)
		{
			return LowDataMgr.GetInfiniteStageData(stageid).unitLimitNum;
		}
		else if (state == ReadyPanel.eReadyState.WorldBoss)
		{
			return LowDataMgr.GetWorldBossData(stageid).unitLimitNum;
		}
		return 0;
	}

	/// <summary>
	/// True when any filled team slot holds a unit with the given pc_id. For example, a slot with
	/// gsn 101 and pc_id 7 matches a click on gsn 205 that also has pc_id 7.
	/// </summary>
	bool CheckDeckSlot(uint unitId)
	{
		for (int i = 0; i < MyTeamGroup.Length; ++i)
		{
			if (MyTeamGroup[i].Gsn == 0)
				continue;
			if (unitId == Immortal<NetData>.instance.GetUnitData(MyTeamGroup[i].Gsn).pc_id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True if any team slot, shown or hidden, holds a non-zero gsn; ShowList uses false to trigger
	/// auto-placement.
	/// </summary>
	bool CheckEquipUnit()
	{
		for (int i = 0; i < MyTeamGroup.Length; ++i)
		{
			if (MyTeamGroup[i].Gsn != 0)
			{
				return true;
			}
		}
		return false;
	}
}
