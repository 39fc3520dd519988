using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;


public partial class UIMgr : Immortal<UIMgr>
{
	public static System.Action EnchantPrevCall = null;
	public static System.Action BuffItemBuyCall = null;

	public static bool IsActiveSelfCheck = false;
	public static List<UIBasePanel> BeforeActivePanels = new List<UIBasePanel>();
	private GameObject _uiRootGO;
	public UIRoot UIRoot { get { return _uiRootGO.GetComponent<UIRoot>(); } }

	private GameObject _uiCameraGO;
	public UICamera UICamera { get { return _uiCameraGO.GetComponent<UICamera>(); } }

	private int _uiLayer;
	public int UILayer { get { return _uiLayer; } }

	public List<string> atlasSetlist = new List<string>();
	private Queue<System.Action> queue = new Queue<System.Action>();

	#region Operation Function & Variable

	protected override void Init()
	{
		base.Init();

		CheckUIRoot();

		_uiLayer = LayerMask.NameToLayer("UILayer");

		ShowingPanels = new List<UIBasePanel>();

		UIType[] uiTypes = Enum.GetValues(typeof(UIType)) as UIType[];
		var uiTypesCnt = uiTypes.Length;

		uiPanelDic = new Dictionary<UIType, List<UIBasePanel>>();
		for (int i = 0; i < uiTypesCnt; i++)
		{
			uiPanelDic.Add(uiTypes[i], new List<UIBasePanel>());
		}

		ReconnectRoot();
	}

	#endregion
	#region Runtime Functions

	// 대상 UI 오픈
	public static GameObject Open(string uiPath, params object[] args)
	{
		UIBasePanel basePanel = Immortal<UIMgr>.instance.FindInShowing(uiPath);
		if (null != basePanel)
		{
			basePanel.Show(args);
		}
		else
		{
			var loadUIObj = ResourceMgr.InstantiateUI(uiPath);

			if (null != loadUIObj)
			{
				basePanel = loadUIObj.GetComponent<UIBasePanel>();
				if (null == basePanel)
				{
					Debug.LogError("UIBasePanel이 존재하지 않는 UI객체입니다.");
				}

				basePanel.name = uiPath;

				basePanel.SetParams(args);
			}
		}

		return basePanel.gameObject;
	}

	// 대상 UI 가져오기
	public static GameObject GetUI(string uiPath)
	{
		if (Immortal<UIMgr>.instance == null)
			return null;

		UIBasePanel find = Immortal<UIMgr>.instance.FindInShowing(uiPath);
		if (find != null)
		{
			return find.gameObject;
		}
		return null;
	}

	//GameObject 활성화 시키기.
	public static void ClosePanel(string uiPath)
	{
		new Task(_ClosePanel(uiPath), true);
	}

	static IEnumerator _ClosePanel(string uiPath)
	{
		yield return null;
		GameObject go = GetUI(uiPath);
		if (go != null)
			go.SetActive(false);
	}

	// 상점으로 강제 이동
	public static void GoToShop(ShopType Category, ShopCashType cashType = ShopCashType.None, uint selectID = 0)
	{
		if (Immortal<UIMgr>.instance.GetFirstUI().name == "Shop/ShopPanel")
		{
			NShopPanel shopPanel = GetUI("Shop/ShopPanel").GetComponent<NShopPanel>();
			shopPanel.SetParams(Category, cashType, selectID);
			shopPanel.Setup();
		}
		else
		{
			BeforeActivePanels.Clear();
			List<UIBasePanel> panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
			foreach (UIBasePanel i in panels)
			{
				if (i.ShowOption != UIMgr.ShowOption.Ignore)
				{
					if (i.gameObject.activeSelf && IsActiveSelfCheck)
						BeforeActivePanels.Add(i);
					i.Hide();
				}
			}

			UIMgr.Open("Shop/ShopPanel", Category, cashType, selectID);

			// 자산 UI Title 수정
			GameObject assetgo = UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other);
			assetgo.GetComponent<AssetInfoPanel>().SetTitleName(LowDataMgr.GetLocale(2501).title);
		}
	}

	// 친구 패널 강제 이동
	public static void GoToFriendPanel()
	{
		List<UIBasePanel> panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				i.Hide();
			}
		}
		UIMgr.Open("Friend/FriendManagementPanel");
	}

	// 인벤토리 패널 강제 이동
	public static void GoToInventory()
	{
		List<UIBasePanel> panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				i.Hide();
			}
		}
		UIMgr.Open("Inventory/InventoryPanel");

		GameObject assetgo = UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other);
		assetgo.GetComponent<AssetInfoPanel>().SetTitleName("인벤토리");
	}

	// 부대 관리 패널 강제 이동
	public static GameObject GoToUnitManagement(UnitManagerPanel.PanelType Type)
	{
		List<UIBasePanel> panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				i.Hide();
			}
		}
		return UIMgr.Open("UnitManagerPanel", Type);
	}

	// 퀘스트 강제 이동
	public static void GoToMission()
	{
		List<UIBasePanel> panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				i.Hide();
			}
		}
		UIMgr.Open("Mission/MissionPanel", false);
	}

	public static void GoToMail()
	{
		List<UIBasePanel> panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				i.Hide();
			}
		}
		UIMgr.Open("MailPanel");
	}

	// 광산 강제 이동
	public static void GoToQuarry()
	{
		if (TownState.TownActive == false)
		{
			Immortal<UIMgr>.instance.OpenToastPanel("마을에서만 입장이 가능합니다.");
			return;
		}
		if (Immortal<NetData>.instance.UserLevel < LowDataMgr.GetConfigValue("Build_Mine_OpenLevel"))
		{
			Immortal<UIMgr>.instance.OpenPopup("레벨이 부족합니다.");
			return;
		}

		List<UIBasePanel> panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				i.Hide();
			}
		}
		UIMgr.Open("QuarryPanel", eQuarryType.MY);

		// 자산 UI Title 수정
		GameObject assetgo = UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other);
		AssetInfoPanel ai = assetgo.GetComponent<AssetInfoPanel>();
		ai.SetTitleName(LowDataMgr.GetLocale(1055).title);
		ai.TitleBackPanel.SetActive(false);

	}

	// 창고(영웅) 강제 이동 - 창고(영웅)은 묶어두겠습니다.
	public static void GoToStorage()
	{
		List<UIBasePanel> panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				i.Hide();
			}
		}
		UIMgr.Open("UnitkeepPanel");
	}

	// 유닛 훈련 강제 이동
	public static void GoToTraining()
	{
		List<UIBasePanel> panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				i.Hide();
			}
		}
		UIMgr.Open("UnitTrainningPanel");
	}

	// 옵션 강제 이동
	public static void GoToGameOption(int _tab = 0, int _BtnId = 0)
	{
		List<UIBasePanel> panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				i.Hide();
			}
		}
		GameObject go = UIMgr.Open("GameOption/GameOptionPanel");
		if (_tab == 3)
			go.GetComponent<GameOptionPanel>().GoHelpPanel(_tab, _BtnId, false);
	}

	// 원정 강제 이동
	public static void GoToMineStart()
	{
		List<UIBasePanel> panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				i.Hide();
			}
		}

		UIMgr.Open("MineStartPanel", true);
	}

	// 도감 강제 이동
	public static void GoToCollection()
	{
		List<UIBasePanel> panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				i.Hide();
			}
		}

		UIMgr.Open("Collection/CollectionPanel");
	}

	// 영웅모집 강제이동
	public static void GoToSummonPanel(int summonType = 0)
	{
		List<UIBasePanel> panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				i.gameObject.SetActive(false);
			}
		}

		StructureBase.SelectBuild = Singleton<StructureMgr, StructureBase>.instance.CreateBuildDic[1021].obj;

		UIMgr.Open("Summon/UnitSummonPanel", summonType);
	}
	#endregion

	#region UI Stack System

	[SerializeField]
	private List<UIBasePanel> ShowingPanels;

	// 서버 관리 공지 예외처리 UI 기능
	public static void UIShutDown()
	{
		List<UIBasePanel> panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				if (i.Popup)
				{
					i.CloseEvent();
				}
				else
				{
					i.Hide();
				}
			}
		}
	}
	// 이전 상태로 돌리기
	public void Prev(int depth = 1)
	{
		if (TownState.IsMapLoad == false)
			return;

		if (ShowingPanels.Count < 2)
		{
			Debug.LogWarning("이전 UI로 가기위해 숨겨진 UI가 없습니다.");
			return;
		}

		{		// 채팅 On/Off 분기 (Chat Off 상태 시 Chat on)
			var __chatPanel = ShowingPanels.Find(panel => panel.name == "Chatting/ChattingPanel");
			if (__chatPanel != null && __chatPanel.gameObject.activeSelf)
			{
				__chatPanel.Hide();
				return;
			}
		}

		for (int i = 0; i < depth; i++)
		{
			int currentIndex = ShowingPanels.FindIndex(basePanel => basePanel.ShowOption != UIMgr.ShowOption.Ignore);
			int prevIndex = ShowingPanels.FindIndex(currentIndex + 1, basePanel => basePanel.ShowOption != UIMgr.ShowOption.Ignore);
			GameObject VillagePanelGo = GetUI("VillagePanel");
			UIBasePanel VillagePanel = null;
			if (VillagePanelGo != null)
				VillagePanel = VillagePanelGo.GetComponent<UIBasePanel>();

			UIBasePanel Popup = ShowingPanels[currentIndex];
			if (Popup.Popup)
			{
			}
			else if (VillagePanel != null && VillagePanel == ShowingPanels[currentIndex])
			{
				// 게임종료 시딩 UI 띄워주기
				if (EndGameUI == null)
				{
					EndGameUI = Open("GameEndPanel").GetComponent<UIBasePanel>();
					return;
				}
				else
				{
					EndGameUI.Hide();
					EndGameUI = null;
					return;
				}
			}

			UIBasePanel Cur = ShowingPanels[currentIndex];

			// 가챠 패널 모두 켜기.
			if (BeforeActivePanels.Count > 0 && IsActiveSelfCheck)
			{
				if (Cur is NShopPanel)
				{
					for (int active = BeforeActivePanels.Count - 1; active > -1; active--)
					{
						BeforeActivePanels[active].gameObject.SetActive(true);
					}
					BeforeActivePanels.Clear();
					IsActiveSelfCheck = false;
				}
			}
			switch (Cur.Prev())
			{
				case PrevReturnType.None:
					ShowingPanels[prevIndex].Show();
					EventDelegate.Add(Cur.onHide, this.OnHidePanel, true);
					Cur.Hide();
					break;
				case PrevReturnType.Hide:
					EventDelegate.Add(Cur.onHide, this.OnHidePanel, true);
					Cur.Hide();
					break;
				case PrevReturnType.Not:
					break;
				case PrevReturnType.HideAndLastDepth:

					EventDelegate.Add(Cur.onHide, this.OnHidePanel, true);
					Cur.Hide();
					SetLastDepth(Cur);
					break;
				case PrevReturnType.HideEnvetReady:
					UIBasePanel NextPanel = ShowingPanels[prevIndex];
					EventDelegate.Add(Cur.onHide, this.OnHidePanel, true);
					Cur.Hide();
					Cur.HideSuccessCB = () =>
					{
						NextPanel.Show();
					};
					break;
			}
		}
	}
	// 바로 전 UI 출력
	public void SetPrev()
	{
		if (TownState.IsMapLoad == false)
		{
			return;
		}

		if (ShowingPanels.Count < 2)
		{
			Debug.LogWarning("이전 UI로 가기위해 숨겨진 UI가 없습니다.");
			return;
		}

		for (int i = 0; i < 1; ++i)		// 뒤로 가기 3회. 일단 1개로 변경.
		{
			// 현재 실행 패널
			int currentIndex = ShowingPanels.FindIndex(basePanel => basePanel.ShowOption != UIMgr.ShowOption.Ignore);
			// 이전 실행 패널
			int prevIndex = ShowingPanels.FindIndex(currentIndex + 1, basePanel => basePanel.ShowOption != UIMgr.ShowOption.Ignore);
			// 마을 UI
			GameObject VillagePanelGo = GetUI("VillagePanel");
			UIBasePanel VillagePanel = null;
			if (VillagePanelGo != null)
				VillagePanel = VillagePanelGo.GetComponent<UIBasePanel>();
			else
				return;

			UIBasePanel Popup = ShowingPanels[currentIndex];
			if (Popup.Popup)
			{
			}
			else if (VillagePanel != null && VillagePanel == ShowingPanels[currentIndex])
			{
				// 팝업 걸기.
				StartCoroutine(UIHelper.ErrPopup("게임을 종료하시겠습니까?", () =>
				{
					Process.GetCurrentProcess().Kill();
				},
				null,
				null,
				null,
				null,
				true));
				return;
			}

			UIBasePanel Cur = ShowingPanels[currentIndex];
			UIBasePanel NextPanel = ShowingPanels[prevIndex];
			NextPanel.Show();
			EventDelegate.Add(Cur.onHide, this.OnHidePanel, true);
			Cur.Hide();

		}
	}

	// 창 순서 변경
	public void ChangeDepth(string owner, string target)
	{
		int ownerIndex = 0;
		int targetIndex = 0;

		for (int i = 0; i < ShowingPanels.Count; i++)
		{
			if (ShowingPanels[i].name == target)
			{
				targetIndex = i;
			}
			if (ShowingPanels[i].name == owner)
			{
				ownerIndex = i;
			}
		}
		UIBasePanel Re = ShowingPanels[ownerIndex];
		UIBasePanel Tar = ShowingPanels[targetIndex];

		ShowingPanels[ownerIndex] = Tar;
		ShowingPanels[targetIndex] = Re;
	}
	// 창 순서 가장 뒤로 변경
	public void SetLastDepth(UIBasePanel panel)
	{
		UIBasePanel getPanel = null;
		for (int i = 0; i < ShowingPanels.Count; ++i)
		{
			if (ShowingPanels[i].name == panel.name)
			{
				getPanel = ShowingPanels[i];
				ShowingPanels.RemoveAt(i);
				break;
			}
		}

		if (getPanel != null)
			ShowingPanels.Add(getPanel);
	}

	// 방어적으로 처리하자
	public UIBasePanel GetFirstUI()
	{
		for (int i = 0; i < ShowingPanels.Count; ++i)
		{
			if (ShowingPanels[i].ShowOption != UIMgr.ShowOption.Ignore)
			{
				return ShowingPanels[i];
			}
		}
		if (ShowingPanels.Count == 0)
		{
			return null;
		}
		return ShowingPanels[0];
	}

	// Open으로 생긴 GameObject 닫기
	public static bool Close(GameObject panelGO)
	{
		if (null == panelGO)
		{
			return false;
		}

		if (null == panelGO.GetComponent<UIBasePanel>())
		{
			GameObject.Destroy(panelGO);
			return false;
		}

		panelGO.GetComponent<UIBasePanel>().Close();
		return true;
	}

	public static bool Close(string uiPath)
	{

		UIBasePanel open = Immortal<UIMgr>.instance.FindInShowing(uiPath);

		if (null == open)
		{
			return false;
		}

		open.Close();
		return true;
	}

	// Depth 상관없이 Clear
	// Delete Type: UIType가 Default인 창을 지울 때.
	public static void ClearAll(UIType deleteType = UIType.Default)
	{
		Immortal<UIMgr>.instance.Clear(deleteType);
	}

	#endregion

	#region UI Category System
	public enum UIType
	{
		System = 1,
		Default = 1 << 1,
		Free = 1 << 2,
	}

	public enum ShowOption
	{
		Next = 0,
		Immediately = 1,
		Ignore = 2,
	}

	#endregion

	#region Management Logic
	private Dictionary<UIType, List<UIBasePanel>> uiPanelDic;
	public GameObject uiDefaultObj;
	public GameObject uiSystemObj;

	public UIBasePanel EndGameUI;

	public void AddUI(UIBasePanel basePanel)
	{
		AddUI(basePanel, basePanel.UIType, basePanel.ShowOption);
	}

	void AddUI(UIBasePanel basePanel, UIType _uiType, ShowOption _showOpt)
	{
		SetToProperParent(basePanel);

		if (basePanel.Managed == false)
		{
			return;
		}

		if (_showOpt == ShowOption.Next)
		{
			MoveToWaiting(basePanel);
		}
		else if (_showOpt == ShowOption.Immediately)
		{
			MoveToShowing(basePanel);
		}
		else if (_showOpt == ShowOption.Ignore)
		{
			MoveToShowing(basePanel);
		}
	}

	public void RemoveUI(UIBasePanel basePanel)
	{
		if (uiPanelDic.ContainsKey(basePanel.UIType) == false)
		{
			// 관리되지 않는 타입..
			return;
		}

		uiPanelDic[basePanel.UIType].Remove(basePanel);
		ShowingPanels.Remove(basePanel);

		UpdateShowList();
	}

	public void Clear(UIType deleteType = UIType.Default)
	{
		// 짐
		List<UIBasePanel> _NotClearPanels = new List<UIBasePanel>();

		for (int i = 0; i < ShowingPanels.Count; ++i)
		{
			if (null == ShowingPanels[i] || null == ShowingPanels[i].gameObject || (ShowingPanels[i].UIType & deleteType) == 0)
			{
				continue;
			}
			if (ShowingPanels[i].NotClear)
			{
				_NotClearPanels.Add(ShowingPanels[i]);
				if (ShowingPanels[i].gameObject.activeSelf)
					ShowingPanels[i].Hide();
			}
			else
			{
				GameObject.Destroy(ShowingPanels[i].gameObject);
			}

		}
		ShowingPanels.Clear();

		for (int i = 0; i < _NotClearPanels.Count; ++i)
		{
			ShowingPanels.Add(_NotClearPanels[i]);
		}
	}

	public T FindInShowing<T>() where T : MonoBehaviour
	{
		return ShowingPanels.Find(basePanel => basePanel is T) as T;
	}

	public List<T> FindAllInShowing<T>() where T : MonoBehaviour
	{
		return ShowingPanels.FindAll(basePanel => basePanel is T).ConvertAll(bb => bb as T);
	}

	public UIBasePanel FindInShowing(string uiPath)
	{
		return ShowingPanels.Find(basePanel => basePanel.name == uiPath);
	}

	public UIBasePanel FocusedUI()
	{
		return ShowingPanels.Find(basePanel => basePanel.ShowOption == UIMgr.ShowOption.Immediately);
	}

	public Popupbase OpenStartPopup(string _message, System.Action OKAction = null, System.Action CancelAction = null, string buttonname1 = null)
	{
		// 팝업창 만들기
		GameObject msgbox = UIMgr.Open("Popup/StartPopupBase");
		Popupbase pBase = msgbox.GetComponent<Popupbase>();
		// 메세지박스 텍스트, 확인버튼 스타일, 콜백함수 세팅
		pBase.SetMessage(_message, OKAction, CancelAction, buttonname1, null, null);
		pBase.CloseBtn.gameObject.SetActive(false);
		return pBase;
	}

	public void OpenPopup(string _message, System.Action OKAction, bool CloseBtnActive)
	{
		StartCoroutine(_OpenPopup(new object[]{ePopupType.NOTICE, 
											_message, 
											OKAction,
											null,
											null,
											null,
											null,
											CloseBtnActive}));
	}

	public void OpenPopup(string _message, System.Action OKAction = null, System.Action CancelAction = null, string buttonname1 = null, string buttonname2 = null,string titlename = null)
	{
		StartCoroutine(_OpenPopup(new object[]{ePopupType.NOTICE, 
											_message, 
											OKAction,
											CancelAction,
											buttonname1,
											buttonname2,
											titlename}));
	}

	public void OpenPopup(ePopupType type, string Itemname, int price, uint ItemIdx, eAssetType BuyType, int Grade, System.Action<bool> _OKAction)
	{
		StartCoroutine(_OpenPopup(new object[]{type, 
											Itemname, 
											price, 
											ItemIdx, 
											BuyType, 
											Grade, 
											_OKAction}));
	}

	public void OpenPopup(eAssetType type, string name, int value, eAssetType BuyType, System.Action<bool> _OKAction)
	{
		StartCoroutine(_OpenPopup(new object[]{ePopupType.ASSETBUY, 
											type, 
											name, 
											value, 
											BuyType, 
											_OKAction}));
	}

	public PopupThreeBtn OpenThreeBtnPopup(string msg, System.Action call1 = null, System.Action call2 = null, System.Action call3 = null,
									string btnName1 = null, string btnName2 = null, string btnName3 = null, string titleName = null)
	{
		GameObject msgbox = UIMgr.Open("Popup/PopupThreeBtn");
		PopupThreeBtn pTbtn = msgbox.GetComponent<PopupThreeBtn>();
		pTbtn.SetMessage(msg, call1, call2, call3, btnName1, btnName2, btnName3, titleName);
		return pTbtn;
	}

	// UI 리프레쉬 시키기!
	public void  RefreshUI()
	{
		List<UIBasePanel> resultPanels = ShowingPanels.FindAll(basepanel => (basepanel.gameObject.activeSelf && 
		                                                                basepanel.ShowOption == ShowOption.Immediately));
		for(int i = 0 ; i < resultPanels.Count ; ++i)
		{
			
			if (resultPanels[i].gameObject.activeSelf)
			{
				if (EventDelegate.IsValid(resultPanels[i].RefreshSlot) && resultPanels[i].RefreshSlot == null)
					continue;
				EventDelegate.Execute(resultPanels[i].RefreshSlot);
			}
		}
	}

	IEnumerator _OpenPopup(params object[] obj)
	{
		yield return null;

		if((int)obj[0] == (int)ePopupType.NOTICE)
		{
			GameObject popupgo = UIMgr.Open("Popup/PopupBase");
			Popupbase msg = popupgo.GetComponent<Popupbase>();
			// 메세지박스 텍스트, 확인버튼 스타일, 콜백함수 세팅
			msg.SetMessage((string)obj[1],
			               (System.Action)obj[2],
			               (System.Action)obj[3],
			               (string)obj[4],
			               (string)obj[5],
			               (string)obj[6]);

			if(obj.Length > 7)
				msg.CloseBtn.gameObject.SetActive((bool)obj[7]);
		}
		else if((int)obj[0] == (int)ePopupType.ASSETBUY)
		{
			GameObject popupgo = UIMgr.Open("Popup/PopupPanel");
			PopupPanel popup = popupgo.GetComponent<PopupPanel>();
			popup.SetMessage((eAssetType)(int)obj[1], // type
			                 (string)obj[2],			// name
			                 (int)obj[3],			// value
			                 (eAssetType)(int)obj[4],	// BuyType
			                 (System.Action<bool>)obj[5]);// _OKAction

		}
		else
		{
			// 팝업창 만들기
			GameObject popupgo = UIMgr.Open("Popup/PopupPanel");
			PopupPanel popup = popupgo.GetComponent<PopupPanel>();
			// 메세지박스 텍스트, 확인버튼 스타일, 콜백함수 세팅
			popup.SetMessage((ePopupType)(int)obj[0],	// type
			                 (string)obj[1],			// Itemname
			                 (int)obj[2],			// price
			                 (uint)obj[3],			// ItemIdx
			                 (eAssetType)(int)obj[4],	// BuyType
			                 (int)obj[5],			// Grade
							 (System.Action<bool>)obj[6]);
		}

		Singleton<EventListner>.instance.TriggerEvent("OnPopupPanel");
	}
	#endregion

	#region UIRoot Management

	private void CheckUIRoot()
	{
		if (_uiRootGO)
		{
			return;
		}

		// 중복 예외처리
		UIRoot uiRoot = FindObjectOfType<UIRoot>();
		if (uiRoot)
		{
			GameObject.Destroy(uiRoot.gameObject);
		}

		_uiRootGO = GameObject.Instantiate(Resources.Load("Default/UIRoot") as GameObject) as GameObject;
		_uiCameraGO = _uiRootGO.transform.Find("UICamera").gameObject;

		DontDestroyOnLoad(_uiRootGO);
	}

	private void ReconnectRoot()
	{
		AsignToRoot(ref uiSystemObj, UIType.System.ToString(), GetEndPosOfUIType(UIType.System));
		AsignToRoot(ref uiDefaultObj, UIType.Default.ToString(), GetEndPosOfUIType(UIType.Default));
	}

	protected void AsignToRoot(ref GameObject obj, string name, float zPos)
	{
		Transform tt = _uiCameraGO.transform.FindChild(name);
		if (tt == null)
		{
			obj = new GameObject(name);

			obj.transform.localScale = _uiCameraGO.transform.lossyScale;
			obj.transform.parent = _uiCameraGO.transform;
			obj.transform.position = _uiCameraGO.transform.position;
		}
		else obj = tt.gameObject;

		var localPos = obj.transform.localPosition;
		obj.transform.localPosition = new Vector3(localPos.x, localPos.y, zPos);

	}

	protected void SetToProperParent(UIBasePanel basePanel)
	{
		basePanel.transform.position = _uiRootGO.transform.position;

		switch (basePanel.UIType)
		{
			case UIType.System:
				basePanel.transform.parent = uiSystemObj.transform;
				break;

			case UIType.Default:
				basePanel.transform.parent = uiDefaultObj.transform;
				break;
			case UIType.Free:
				basePanel.transform.parent = _uiCameraGO.transform;
				break;
		};

		basePanel.transform.localPosition = Vector3.zero;
		basePanel.transform.localScale = Vector3.one;
	}


	protected void MoveToWaiting(UIBasePanel basePanel)
	{
		var panels = uiPanelDic[basePanel.UIType];

		if (panels.Contains(basePanel))
		{
			Debug.LogWarning("이미 존재하는데 다시 추가하려고 시도함! : " + basePanel, basePanel);
			return;
		}

		panels.Add(basePanel);
		UpdateShowList();
	}

	protected void MoveToShowing(UIBasePanel basePanel)
	{
		if (ShowingPanels.Exists(p => p.UIType == UIType.System))
		{
			if (basePanel.gameObject.activeSelf)
			{
				basePanel.gameObject.SetActive(false);
			}
		
			uiPanelDic[basePanel.UIType].Add(basePanel);
		}
		else
		{
			AddShowingList(basePanel);
		}

	}

	protected void AddShowingList(UIBasePanel basePanel)
	{
		if (basePanel.gameObject.activeSelf == false)
		{
			basePanel.gameObject.SetActive(true);
		}

		ShowingPanels.Insert(0, basePanel);

		AdjustShowPosition(basePanel);
	}


	// 기본 화면 출력 처리
	protected void UpdateShowList()
	{

		bool anotherShow = false;

		{
			var panels = uiPanelDic[UIType.System];

			for (int i = 0; i < panels.Count; ++i)
			{
				var uiPanel = panels[i];

				if (uiPanel.gameObject.activeSelf && ShowingPanels.Count != 0)
				{
					continue;
				}

                if (uiPanel.ShowOption == ShowOption.Next)
				{
					AddShowingList(uiPanel);
					return;
				}
				else
				{
					AddShowingList(uiPanel);
                    anotherShow = true;
				}
			}
		}

		if (anotherShow)
		{
			return;
		}

		{
			var panels = uiPanelDic[UIType.Default];

			for (int i = 0; i < panels.Count; ++i)
			{
				var uiPanel = panels[i];

				if (uiPanel.gameObject.activeSelf && ShowingPanels.Count != 0)
				{
					continue;
				}

				if (uiPanel.ShowOption == ShowOption.Next)
				{
					AddShowingList(uiPanel);
					break;
				}
				else
				{
					AddShowingList(uiPanel);
				}

			}
		}
	}

	protected void AdjustShowPosition(UIBasePanel basePanel)
	{
		float ZPos = 0;
		UIBasePanel frontPanel = null;
		ShowingPanels.ForEach(p =>
		{
			if (p == basePanel)
			{
				return;
			}

			if (p.UIType != basePanel.UIType)
			{
				return;
			}


			if (p.ShowOption != basePanel.ShowOption)
			{
				return;
			}

			if (ZPos >= p.transform.localPosition.z)
			{
				ZPos = p.transform.localPosition.z;
				frontPanel = p;
			}
		});

		if (null != frontPanel)
		{
			ZPos -= frontPanel.ZThickness;
		}

		basePanel.transform.SetLocalZ(ZPos - basePanel.Depth);
	}

	protected float GetEndPosOfUIType(UIType _uiType)
	{
		switch (_uiType)
		{
			case UIType.System:
				return -2000f;
			case UIType.Default:
				return 2000f;
			default:
				return 0;
		}
	}

	public void OnShowPanel(UIBasePanel basePanel)
	{
		if (basePanel.ShowOption == UIMgr.ShowOption.Ignore)
		{
			return;
		}

		ShowingPanels.Remove(basePanel);
		ShowingPanels.Insert(0, basePanel);
	}

	protected void OnHidePanel()
	{
		ShowingPanels.Remove(UIBasePanel.current);
		ShowingPanels.Add(UIBasePanel.current);
	}

	public void OnClosePanel()
	{
		ShowingPanels.Remove(UIBasePanel.current);
	}
	#endregion

	#region MissionConfirmPanel
	public void OpenConfirmPanel(string str, MissionContent content, System.Action callBack = null)
	{
		GameObject confirmPanelObj = GameObject.Instantiate(Resources.Load("UI/Mission/MissionConfirmPanel")) as GameObject;
		MissionConfirmPanel confirmPanel = confirmPanelObj.GetComponent<MissionConfirmPanel>();

		confirmPanelObj.transform.parent = uiDefaultObj.transform;
		confirmPanelObj.transform.localPosition = Vector3.zero;
		confirmPanelObj.transform.localRotation = Quaternion.identity;
		confirmPanelObj.transform.localScale = Vector3.one;

		confirmPanel.Init(str, content);
		confirmPanel.callBackLevelup = callBack;
	}
	#endregion

	#region ToastMsgPanel
	ToastMsgPanel ToastPanel;

	public void OpenToastPanel(string str)
	{
		if (ToastPanel == null)
		{
			GameObject obj = GameObject.Instantiate(Resources.Load("UI/ToastMsgPanel")) as GameObject;
			ToastPanel = obj.GetComponent<ToastMsgPanel>();

			ToastPanel.transform.parent = uiDefaultObj.transform;
			ToastPanel.transform.localPosition = Vector3.zero;
			ToastPanel.transform.localRotation = Quaternion.identity;
			ToastPanel.transform.localScale = Vector3.one;
		}

		ToastPanel.Setup(str);
	}
	#endregion

	#region Element Find Method

	public static GameObject FindElement(Transform[] trn, string name)
	{
		for (int i = 0; i < trn.Length; i++)
		{
			if (trn[i].gameObject.name == name)
				return trn[i].gameObject;
		}
		return null;
	}

	public static GameObject FindElement(Transform[] trn, string parent, string name)
	{
		for (int i = 0; i < trn.Length; i++)
		{
			if (trn[i].parent != null && trn[i].parent.name == parent &&
				trn[i].gameObject.name == name) 
				return trn[i].gameObject;
		}
		return null;
	}

	public static GameObject FindElement(Transform[] trn, string parent, string parent2, string name)
	{
		for (int i = 0; i < trn.Length; i++)
		{
			if (trn[i].parent != null && trn[i].parent.name == parent2 &&
				trn[i].parent.parent != null && trn[i].parent.parent.name == parent &&
				trn[i].gameObject.name == name)
				return trn[i].gameObject;
		}
		return null;
	}

	public static GameObject FindElement(GameObject parent, string name)
	{
		Transform[] trans1 = parent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < trans1.Length; i++)
		{
			if (trans1[i].name == name)
			{
				return trans1[i].gameObject;
			}
		}
		return null;
	}
	#endregion

	#region Time

	public static DateTime UnixTimeToDateTime(ulong time)
	{
		DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		dtDateTime = dtDateTime.AddSeconds(time);
		dtDateTime = dtDateTime.AddHours(9);
		return dtDateTime;
	}

	public static string GetLimitTimeString(double totalSec, bool dayOnly = false)
	{
		int totalSecInt = (int)totalSec;
		int sec = (totalSecInt % 60);
		int min = ((totalSecInt / 60) % 60);
		int hour = ((totalSecInt / 60 / 60) % 24);
		int day = (totalSecInt / 60 / 60 / 24);

		if (day == 0)
		{
			return string.Format("{0}:{1}:{2}", hour, min.ToString("00"), sec.ToString("00"));
		}
		else if (day != 0 && dayOnly == true)
		{
			return string.Format("{0}일", day);
		}
		else
		{
			return string.Format("{0}일 {1}:{2}:{3}", day, hour, min.ToString("00"), sec.ToString("00"));
		}

	}

	public static string GetCoolTime_UnStr(ulong endtime, float AddMinutes = 0, bool NotSeconds = false)
	{
		string str = string.Empty;
		DateTime CoolTime = UnixTimeToDateTime((ulong)(endtime / 1000.0));
		if (AddMinutes > 0.0f)
		{
			CoolTime = CoolTime.AddMinutes(AddMinutes);
		}

		TimeSpan Result = CoolTime - UnixTimeToDateTime((ulong)Immortal<TimeMgr>.instance.RealTime);
		if (Result.Days > 0)
		{
			str = Result.Days.ToString() + "일";
		}
		else
		{
			if (Result.Hours > 0)
			{
				if (Result.Hours > 9)
				{
					str = Result.Hours.ToString();
				}
				else
				{
					str = "0" + Result.Hours.ToString();
				}

				str += ":";
			}

			if (Result.Minutes >= 0 && Result.Seconds >= 0)
			{
				if (Result.Minutes > 9)
				{
					str += Result.Minutes.ToString();
				}
				else
				{
					str = str + "0" + Result.Minutes.ToString();
				}

				if (NotSeconds == false)
				{
					str += ":";
					if (Result.Seconds > 9)
					{
						str += Result.Seconds.ToString();
					}
					else
					{
						str = str + "0" + Result.Seconds.ToString();
					}
				}
				else if(Result.Hours <= 0)
				{
					str =  "00:" + str;
				}
			}
			else
			{
				str = "00:00";
			}
		}

		return str;
	}

	public static string[] GetDayCoolTime_UnStr(DateTime nowtime)
	{
		string[] str = new string[3];

		int hour = 23 - nowtime.Hour;
		int minute = 59 - nowtime.Minute;
		int second = 59 - nowtime.Second;

		if (hour < 10)
		{
			str[0] = "0" + hour.ToString();
		}
		else
		{
			str[0] = hour.ToString();
		}

		if (minute < 10)
		{
			str[1] = "0" + minute.ToString();
		}
		else
		{
			str[1] = minute.ToString();
		}

		if (second < 10)
		{
			str[2] = "0" + second.ToString();
		}
		else
		{
			str[2] = second.ToString();
		}

		return str;
	}
	#endregion

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && !TutorialMgr.TutorialActive && !BuildBuyEventActive)
		{
			// 최초1회 이벤트 획득 시 ESC버튼 사용못하여 최초 1회 이벤트 완료시까지 예외처리
			if (Immortal<NetData>.instance.QuestDic == null) return;
			if (!Immortal<NetData>.instance.QuestDic.ContainsKey(102)) return;
			if (!Immortal<NetData>.instance.QuestDic.ContainsKey(103)) return;
			if (!Immortal<NetData>.instance.QuestDic.ContainsKey(104)) return;

			if (Immortal<SceneManager>.instance.IndicatorCount <= 0)
				Prev(1);
		}

		if (ChatData.bChatErr && TownState.TownActive)
		{
			//에러 팝업.
			UIHelper.ChattingPopup();
			ChatData.bChatErr = false;
		}

		if (ChatData.GameEndActive)
		{
			ChatData.GameEndActive = false;
			//운영자에따른 밴 처리.
			Immortal<UIMgr>.instance.OpenPopup(ChatData.GameEndMsg, () =>
			{
				Application.Quit();
			}, false);

			if (Immortal<ChattingWebSocket>.instance.ws != null)
				Immortal<ChattingWebSocket>.instance.ws.Dispose();
			if (Immortal<ChattingWebSocket>.instance.ws_guild != null)
				Immortal<ChattingWebSocket>.instance.ws_guild.Dispose();

			GameObject.Destroy(Immortal<ChattingWebSocket>.instance.gameObject);
		}			
	}

	private int HightRq = 0;
	public int GetRenderQ()
	{
		HightRq = 0;
		for(int i=0; i<ShowingPanels.Count; i++)
		{
			if(ShowingPanels[i] == null || !ShowingPanels[i].gameObject.activeSelf)
			{
				continue;
			}

			if(ShowingPanels[i].ShowOption == UIMgr.ShowOption.Ignore)
			{
				continue;
			}

			var PanelRender = ShowingPanels[i].GetComponent<UIPanel>();
			if(PanelRender == null || PanelRender.renderQueue != UIPanel.RenderQueue.Automatic)
			{
				continue;
			}

			if(HightRq < PanelRender.startingRenderQueue)
			{
				HightRq = PanelRender.startingRenderQueue;
			}
		}
		return (HightRq + 20);
	}


	#region BuildEvent
	//건물 구입 연출
	BuildBuyInfoPanel _BuildBuyInfoPanel;

	public bool BuildBuyEventActive = false;

	public void SetBuildBuyEvent(uint buildId)
	{
		// 애셋번들 바로 다운로드 걸기.
		AssetbundleLoader.GetEffect("Fx_build_casting_01", (eff) =>
		{
			return;
		}, false, false);

		if (_BuildBuyInfoPanel == null)
		{
			GameObject obj = GameObject.Instantiate(Resources.Load("UI/BuildBuyInfoPanel")) as GameObject;
			_BuildBuyInfoPanel = obj.GetComponent<BuildBuyInfoPanel>();

			_BuildBuyInfoPanel.transform.parent = Immortal<UIMgr>.instance.UICamera.transform;
			_BuildBuyInfoPanel.transform.localPosition = Vector3.zero;
			_BuildBuyInfoPanel.transform.localScale = Vector3.one;
			_BuildBuyInfoPanel.gameObject.SetActive(false);
		}

		StartCoroutine(BuildBuyEventUpdate(buildId));
	}

	private IEnumerator BuildBuyEventUpdate(uint buildId)
	{
		SoundHelper.SetSoundLoad(218);
		BuildBuyEventActive = true;

		Immortal<UIMgr>.instance.UICamera.enabled = false;

		while(true)
		{
			// 건물 오브젝트 생성시 까지 대기
			if(Singleton<StructureMgr, StructureBase>.instance.CreateBuildDic.ContainsKey(buildId))
			{
				break;
			}
			yield return null;
		}

		bool NextStap = false;
		// 상점 패널 대기
		GameObject _ShopPopupPanel = GetUI("Shop/ShopPopupPanel");
		if(_ShopPopupPanel != null)
		{
			while(true)
			{
				// 상점 팝업 보이기
				Immortal<UIMgr>.instance.UICamera.enabled = false;
				if(_ShopPopupPanel.activeSelf == false)
				{
					break;
				}			
				yield return null;
			}
		}

		// 기존 패널 모두 감추기
		List<UIBasePanel> Panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in Panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				i.gameObject.SetActive(false);
			}
		}

		// 선택된 빌드 이펙트 제거
		Singleton<StructureMgr, StructureBase>.instance.DestroySelectFx();

		// 메인 카메라 포커스 해제
		GetUI("AssetInfoPanel").GetComponent<AssetInfoPanel>().TitleGroup.SetActive(false);
		UIHelper.SetMainCameraActive(true);

		StructureBase.SelectBuild = Singleton<StructureMgr, StructureBase>.instance.CreateBuildDic[buildId].obj;

		// BuildBoard UI 삭제
		BuildingBoardPanel.Instance.AllActive(false, true);

		// 건물 강제 감추기.
		StructureBase.SelectBuild.SetActive(false);

		// 연출 전 딜레이.
		yield return new WaitForSeconds(0.5f);

		UICameraEvent _UICameraEvent = new GameObject().AddComponent<UICameraEvent>();

		// 건물 Position, Angle 받아오기.

		Vector3 pos;
		Vector3 qua;
		QuestLowData.DataInfo questInfo;
		GetBuildInfo((int)buildId, out pos, out qua, out questInfo);

		_UICameraEvent.Setup(null ,pos, qua);
		_UICameraEvent.StartEvent(() =>
		{
			NextStap = true;
		});

		while (true)
		{
			if (NextStap)
			{
				break;
			}
			yield return null;
		}

		// 이펙트 생성.
		GameObject EffectObj = null;
		AssetbundleLoader.GetEffect("Fx_build_casting_01", (eff) =>
		{
			EffectObj = GameObject.Instantiate(eff) as GameObject;
			EffectObj.transform.localScale = Vector3.one;
			EffectObj.transform.localPosition = StructureBase.SelectBuild.transform.position;
			SoundHelper.PlaySfxSound(218, 2f);
			return;
		}, false, false);
		// 카메라 줌인 후 정지시점.

		yield return new WaitForSeconds(2.5f);

		// 건물 활성화 시키기.
		StructureBase.SelectBuild.SetActive(true);

		// 카메라 활성화 시키기.
		Immortal<UIMgr>.instance.UICamera.enabled = true;

		_BuildBuyInfoPanel.gameObject.SetActive(true);
		_BuildBuyInfoPanel.Open(buildId);
		_BuildBuyInfoPanel.EndCB = () =>
		{
			NextStap = true;
			_BuildBuyInfoPanel.gameObject.SetActive(false);
		};

		NextStap = false;

		// 정보 보여주기.
		while (true)
		{
			if (NextStap)
			{
				break;
			}
			yield return null;
		}

		NextStap = false;

		Immortal<UIMgr>.instance.UICamera.enabled = false;

		// 카메라 줌인 후 정지시점.
		_UICameraEvent.EndEvent(() =>
		{
			NextStap = true;
		});

		while (true)
		{
			if (NextStap)
			{
				break;
			}
			yield return null;
		}

		//메인 카메라 포커스 설정
		UIHelper.SetMainCameraActive(false);

		GetUI("AssetInfoPanel").GetComponent<AssetInfoPanel>().TitleGroup.SetActive(true);
		// UI 다시 되살리기
		Immortal<UIMgr>.instance.GetFirstUI().gameObject.SetActive(true);

		GameObject.Destroy(EffectObj);
		GameObject.Destroy(_UICameraEvent.gameObject);

		// 연출 헬퍼 끄기
		BuildBuyEventActive = false;
		Immortal<UIMgr>.instance.UICamera.enabled = true;

		TutorialMgr.SendEvent(410);
		yield return null;
	}

	//건물 업그레이드 연출
	public void SetBuildUpgradeEvent(uint buildId, bool CallShop)
	{
		StartCoroutine(BuildUpgradeEvent(buildId, CallShop));
	}

	private IEnumerator BuildUpgradeEvent(uint buildId, bool CallShop)
	{
		BuildBuyEventActive = true;

		bool NextStap = false;

		SoundHelper.SetSoundLoad(227);

		// 상점 패널 대기
		GameObject _ShopPopupPanel = GetUI("Shop/ShopPopupPanel");
		if(_ShopPopupPanel != null)
		{
			while(true)
			{
				// 상점 팝업 보이기
				Immortal<UIMgr>.instance.UICamera.enabled = false;
				if(_ShopPopupPanel.activeSelf == false)
				{
					break;
				}			
				yield return null;
			}
		}

		// 기존 패널 모두 감추기
		List<UIBasePanel> Panels = Immortal<UIMgr>.instance.FindAllInShowing<UIBasePanel>();
		foreach (UIBasePanel i in Panels)
		{
			if (i.ShowOption != UIMgr.ShowOption.Ignore)
			{
				i.gameObject.SetActive(false);
			}
		}

		// 선택된 빌드 이펙트 제거
		Singleton<StructureMgr, StructureBase>.instance.DestroySelectFx();

		if(CallShop == false)
			Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other);
		
		GetUI("AssetInfoPanel").GetComponent<AssetInfoPanel>().TitleGroup.SetActive(false);

		// 메인 카메라 포커스 설정
		UIHelper.SetMainCameraActive (true);

		StructureBase.SelectBuild = Singleton<StructureMgr, StructureBase>.instance.CreateBuildDic[buildId].obj;

		// BuildBoard UI 삭제
		BuildingBoardPanel.Instance.AllActive(false, true);

		UICameraEvent _UICameraEvent = new GameObject().AddComponent<UICameraEvent>();

		// 건물 Position, Angle 받아오기.
		Vector3 pos;
		Vector3 qua;
		GetUpgradeBuildInfo((int)buildId, out pos, out qua);

		_UICameraEvent.Setup(null , pos, qua);
		_UICameraEvent.StartEvent(() =>
		{
			NextStap = true;
		});

		while (true)
		{
			if (NextStap)
			{
				break;
			}
			yield return null;
		}

		Immortal<UIMgr>.instance.UICamera.enabled = true;

		NetData.BuildInfo builddata = Immortal<NetData>.instance.GetBuildData(buildId);
		BuildInfoPanel _BuildInfoPanel = Open("BuildInfoPanel", buildId, builddata.building_level).GetComponent<BuildInfoPanel>();

		// BuildInfo 콜백 등록
		_BuildInfoPanel.EndCB = () =>
		{
			NextStap = true;
		};

		// BuildInfo 업그레이드 시 이벤트.
		GameObject EffectObj = null;
		_BuildInfoPanel.UpgradeCB = () =>
		{
			if(EffectObj != null)
			{
				GameObject.DestroyImmediate(EffectObj);
			}

			// 이펙트 생성.
			AssetbundleLoader.GetEffect("Fx_build_growth_01", (eff) =>
			{
				EffectObj = GameObject.Instantiate(eff) as GameObject;
				EffectObj.transform.localScale = Vector3.one;
				EffectObj.transform.localPosition = StructureBase.SelectBuild.transform.position;
				SoundHelper.PlaySfxSound(227, 2f,true);
				return;
			}, false, false);
		};
		NextStap = false;
		Immortal<UIMgr>.instance.UICamera.enabled = true;
		while(!NextStap)
		{
			yield return null;
		}

		NextStap = false;
		_UICameraEvent.EndEvent(() =>
		{
			NextStap = true;
		});

		Immortal<UIMgr>.instance.UICamera.enabled = false;

		while(!NextStap)
		{
			yield return null;
		}

		Immortal<UIMgr>.instance.Prev(1);

		if(CallShop)
		{
			//메인 카메라 포커스 설정
			UIHelper.SetMainCameraActive (false);

			GetUI("AssetInfoPanel").GetComponent<AssetInfoPanel>().TitleGroup.SetActive(true);
		}
		else
		{
			Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Village);
		}

		// UI 다시 되살리기
		Immortal<UIMgr>.instance.GetFirstUI().gameObject.SetActive(true);

		GameObject.Destroy(_UICameraEvent.gameObject);

		// 연출 헬퍼 끄기
		BuildBuyEventActive = false;
		Immortal<UIMgr>.instance.UICamera.enabled = true;
		if(EffectObj != null)
		{
			GameObject.DestroyImmediate(EffectObj);
		}
		yield return null;
	}

	#endregion

	#region SortTap
	//정렬창 만들기.
	public SorttingTab CreateSortTap(Transform tParent, Vector3 LocalPos)
	{
		Transform tr = tParent.transform.FindChild("SorttingTab");
		GameObject go = null;
		if(tr == null)
		{
			go = (GameObject)GameObject.Instantiate(Resources.Load("UI/Popup/SorttingTab"));
			go.name = "SorttingTab";
			go.transform.parent = tParent;
			go.transform.localPosition = LocalPos;
			go.transform.localScale = Vector3.one;
		}
		else
		{
			go = tr.gameObject;
		}
		
		SorttingTab SortTap = go.GetComponent<SorttingTab>();
		return SortTap;
	}
	#endregion




	/// <summary> 받은 친구 신청 수 </summary>
	public int GetHaveFriendCnt()
	{
		int haveCnt = 0;
		for (int i = 0; i < Immortal<NetData>.instance.friendList.Count; i++)
		{
			if (Immortal<NetData>.instance.friendList[i].relation_state == 2)
				haveCnt++;
		}
		return haveCnt;
	}

	/// <summary> 보낸 친구 신청 수 </summary>
	public int GetRequestFriendCnt()
	{
		int requestCnt = 0;
		for (int i = 0; i < Immortal<NetData>.instance.friendList.Count; i++)
		{
			if (Immortal<NetData>.instance.friendList[i].relation_state != 1 &&
				Immortal<NetData>.instance.friendList[i].relation_state != 2)
				requestCnt++;
		}
		return requestCnt;
	}

	static public bool IsReview(System.Action callback = null)
	{
		int IsOpen = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "_IsReviewOpen", 0);
		int ReviewCheck = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "_ReviewCheck4StarSummon", 0);
		int PlayCheck = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "_ReviewCheckPlayStage", 0);

		if (IsOpen < 2)
		{
			if (ReviewCheck > 0)
			{
				if (PlayCheck > 4)
				{
					if (callback != null)
					{
						callback();
					}
					// 이 날짜에 진행 완료.
					PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "_IsReviewOpen", ++IsOpen);
					PlayerPrefs.DeleteKey(Immortal<NetData>.instance.Nickname + "_ReviewCheck4StarSummon");
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// 이 함수는 총 5사이클 진행 시 1회 체크는 얼추 된 것.
	/// </summary>
	static public void AddReviewCheck4StarSummon()
	{
		// 총 2회 진행 완료 되었으면 진행 하지 않는다.
		int IsOpen = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "_IsReviewOpen", 0);

		if (IsOpen < 2)	
			PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "_ReviewCheck4StarSummon", PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "_ReviewCheck4StarSummon", 0) + 1);
	}

	/// <summary>
	/// 이 함수는 스테이지 플레이 카운트 5회 이상부터 체크.
	/// </summary>
	static public void AddReviewCheckPlayStage()
	{
		// 총 2회 진행 완료 되었으면 진행 하지 않는다.
		int IsOpen = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "_IsReviewOpen", 0);
		
		if(IsOpen < 2)
			PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "_ReviewCheckPlayStage", PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "_ReviewCheckPlayStage", 0) + 1);
	}

	/// <summary> 일일보상, 완료 퀘스트 체크 </summary>
	public void CheckingPopupQueue(bool dequeue = true)
	{
		System.DateTime NowTime = UnixTimeToDateTime((ulong)Immortal<TimeMgr>.instance.RealTime);
		if (PlayerPrefs.GetInt("last_check_dt") != NowTime.Day)
		{
			queue.Enqueue(() =>
			{
				UIBasePanel attend = Open("AttendancePanel").GetComponent<UIBasePanel>();
				EventDelegate.Set(attend.onClose, () =>
				{
					if (queue.Count > 0)
						queue.Dequeue()();
				});
				PlayerPrefs.SetInt("last_check_dt", NowTime.Day);
				PlayerPrefs.Save();
			});
		}

		if (GameDefine.IOSTest == false && Immortal<NetData>.instance.bEventPopupCheck && Immortal<NetData>.instance.eventPopupQue.Count > 0)
		{
			queue.Enqueue(() =>
			{
				UIBasePanel attend = Open("EventPopup/EventProductPopup", Immortal<NetData>.instance.eventPopupQue.Dequeue()).GetComponent<UIBasePanel>();
				EventDelegate.Set(attend.onClose, () =>
				{
					if (queue.Count > 0)
						queue.Dequeue()();
				});
			});
		}

		if (Immortal<NetData>.instance.isSurpriseShopInQueue)
		{
			queue.Enqueue(() =>
			{
				UIBasePanel attend = Open("EventPopup/SurpriseShopPopup", Immortal<NetData>.instance.SurpriseShopList).GetComponent<UIBasePanel>();
				EventDelegate.Set(attend.onClose, () =>
				{
					if (queue.Count > 0)
						queue.Dequeue()();
				});
			});
		}
        
        if (IsReview())
        {
            queue.Enqueue(()=>
            {
                ReviewPopup(true);
            });
        }

		if (Immortal<NetData>.instance.NewMaxLevelUnits.Count > 0)
		{
			for (int i = 0; i < Immortal<NetData>.instance.NewMaxLevelUnits.Count; ++i)
			{
				queue.Enqueue(() =>
				{
					// 팝업 출력하고 팝업 종료시 메일함 획득이 남아있는지 알림
					MaxLevelPopup(() =>
					{
						if (queue.Count > 0)
						{
							queue.Dequeue()();
						}
						GameObject assetgo = GetUI("AssetInfoPanel");
						if (assetgo != null)
						{
							assetgo.GetComponent<AssetInfoPanel>().OnNewMailCheck();
						}
					});
				});
			}
		}

		if (queue.Count == 0 || dequeue == false)
			return;
		
		queue.Dequeue()();
	}

	public void ReviewPopup(bool queueCheck = false)
	{
		Immortal<UIMgr>.instance.OpenThreeBtnPopup(LowDataMgr.GetLocale(50103).desc, () =>
		{
			PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "_IsReviewOpen", 3);
#if UNITY_IOS
			string reviewURL = "itms-apps://itunes.apple.com/" + "app/id" + GameDefine.AppID + "?action=write-review";
            Application.OpenURL(reviewURL);
#else
			string url = "market://details?id=" + "com.example.app";

			url = "market://details?id=" + "com.example.app";
            Application.OpenURL(url);
#endif
			if(queueCheck && queue.Count > 0)
					queue.Dequeue()();
		}, () =>
		{
			PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "_IsReviewOpen", 3);
			BadReportPanel bad = Open("BadReportPanel").GetComponent<BadReportPanel>();
            if(queueCheck)
                EventDelegate.Set(bad.onClose, ()=>
                {
                    if (queue.Count > 0)
						queue.Dequeue()();
                });
		}, () =>
		{
			PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "_ReviewCheck4StarSummon", 0);
			PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "_ReviewCheckPlayStage", 0);
			if (queueCheck && queue.Count > 0)
				queue.Dequeue()();
		}, LowDataMgr.GetLocale(50107).title, LowDataMgr.GetLocale(50108).title, LowDataMgr.GetLocale(50109).title, LowDataMgr.GetLocale(50103).title).ReviewPopupCheck();
	}

	public void MaxLevelPopup(System.Action call1 = null)
	{
		if (Immortal<NetData>.instance.NewMaxLevelUnits.Count == 0 && call1 != null)
		{
			call1();
			return;
		}

		Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(9051).desc, LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeInfo(Immortal<NetData>.instance.NewMaxLevelUnits[0], 0).stringId).title, LowDataMgr.GetMailData((ushort)LowDataMgr.GetConfigValue("Reward_LevelUp_FirstMax")).value), () =>
		{
			Immortal<NetData>.instance.NewMaxLevelUnits.RemoveAt(0);
			if (call1 != null)
			{
				call1();
			}
		}, false);
	}

	/// <summary> 국가별 지문화 </summary>
	static public void SetCountryCost(UILabel label, StoreLowData.DataInfo data)
	{
		if (data != null)
		{
			if (GameDefine.MaketType == eMaketType.IOS)
			{
				SetCountryCost(label, data.iOSbuyCost);
			}
			else
			{
				switch (GameDefine.CountryType)
				{
					case eCountryType.KR: { SetCountryCost(label, data.buyCost); } break;
					default: { SetCountryCost(label, data.iOSbuyCost); } break;
				}
			}
		}
	}

	/// <summary> 국가별 지문화 </summary>
	static public void SetCountryCost(UILabel label, EventLowData.PackageInfo data)
	{
		if (data != null)
		{
			if (GameDefine.MaketType == eMaketType.IOS)
			{
				SetCountryCost(label, data.iOSCashSaleId);
			}
			else
			{
				switch (GameDefine.CountryType)
				{
					case eCountryType.KR: { SetCountryCost(label, data.cashSaleId); } break;
					default: { SetCountryCost(label, data.iOSCashSaleId); } break;
				}
			}
		}
	}

	/// <summary> 국가별 지문화 </summary>
	static public void SetCountryCost(UILabel label, double cost)
	{
		label.text = GetCountryCostString(cost);
	}

	/// <summary> 국가별 지문화 </summary>
	static public string GetCountryCostString(double cost)
	{
		string str = string.Empty;
		if (GameDefine.MaketType == eMaketType.IOS)
		{
			str = string.Format("USD {0}", cost.ToString("#.##"));
		}
		else
		{
			switch (GameDefine.CountryType)
			{
				case eCountryType.KR: { str = string.Format("KRW {0}", ((uint)cost).ToString("#,###")); } break;
				default: { str = string.Format("USD {0}", cost.ToString("#.##")); } break;
			}
		}
		return str;
	}

	/// <summary> PVP or 원정 (이벤트, 반교, 특수 반교, pvp 시간체크) </summary>
	public bool IsPvpAndRrenaTimeCheck()
	{
		System.DateTime NowTime = UnixTimeToDateTime((ulong)Immortal<TimeMgr>.instance.RealTime);
		if ((NowTime.DayOfWeek == DayOfWeek.Sunday && NowTime.Hour >= 23) ||
			(NowTime.DayOfWeek == DayOfWeek.Monday && NowTime.Hour == 0 && NowTime.Minute <= 30))
		{
			return false;
		}
		return true;

	}

	public bool IsSameMonth(int mapLevel)
	{
		if (Immortal<NetData>.instance.infiniteMainInfo == null || Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList == null)
			return false;

		if (Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList.Count > 0)
		{
			System.DateTime NowTime = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
			System.DateTime desTime = UIMgr.UnixTimeToDateTime(Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList[0].last_clear_dt / 1000);

			if (mapLevel == 2 && Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList.Count > 1)
			{
				desTime = UIMgr.UnixTimeToDateTime(Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList[1].last_clear_dt / 1000);
			}

			if (NowTime.Month == desTime.Month)
			{
				return true;
			}
		}
		return false;
	}

	static public bool CheckJoinTime(WorldBossLowData.DataInfo inData)
	{
		System.DateTime nowTime = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
		int nWeek = (int)nowTime.DayOfWeek + 1;

		bool bWeekCheck = false;

		if (inData.startWeekDay.Count > 0)
		{
			for (int i = 0; i < inData.startWeekDay.Count; ++i)
			{
				if (int.Parse(inData.startWeekDay[i]) == 0 || int.Parse(inData.startWeekDay[i]) == nWeek)
				{
					bWeekCheck = true;
					break;
				}
			}
		}

		if (bWeekCheck == false)
		{
			return false;
		}

		TimeSpan lWorldTimeSpan = TimeSpan.Zero;

		lWorldTimeSpan = TimeSpan.Parse(inData.startTime);

		System.DateTime lStartTime = nowTime.Date + lWorldTimeSpan;
		System.DateTime lEndTime = lStartTime.AddSeconds(inData.time);

		bool bTimeCheck = NetData.isInTimeRange(lStartTime, lEndTime, nowTime);

		if (bTimeCheck)
		{
			return true;
		}

		return false;
	}
}
