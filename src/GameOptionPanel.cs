/*
 * Options panel with four tabs: account, notice, options and help. Each tab button toggles its own
 * ListBase content group. A tab is chosen by setting eMenu and calling SetToggle, which shows the
 * matching group and hides the rest. GoHelpPanel lets a caller open a given tab before LateInit,
 * which otherwise opens the account tab.
 */
using UnityEngine;
using System;
public class GameOptionPanel : UIBasePanel
{
	private enum GameOptionMenu
	{
		Account,
		Notice,
		Option,		
		Help,
		Max
	}

	/// <summary>
	/// Indexed by GameOptionMenu. Each tab object's name must match an enum member name, because
	/// Enum.Parse reads the name and throws if it does not match.
	/// </summary>
	public GameObject[] TabList = new GameObject[(int)GameOptionMenu.Max];
	public ListBase<GameOptionPanel>[] UIGroup = new ListBase<GameOptionPanel>[(int)GameOptionMenu.Max];
	/// <summary>
	/// Set to false by GoHelpPanel so the next LateInit keeps that tab; LateInit then resets it to
	/// true.
	/// </summary>
	bool bGoTabFinish = true;
	
	private GameOptionMenu eMenu;
	public AccountMenu accountMenu;
	public NoticeMenu noticeMenu;

	public OptionMenu optionMenu;
	public GameOptionhelpMenu helpMenu;

	public Action QuestionPrevCallBack;
	
	public GameObject CloseBtn;
	
	/// <summary>
	/// When true, the next Prev returns Hide instead of the base result, then clears itself.
	/// </summary>
	bool bNotPrev = false;
	public override void Init()
	{
		base.Init();

		// UIGroup slots must be filled in enum order; SetToggle stops at the first null slot.
		UIGroup[(int)GameOptionMenu.Account] = accountMenu;
		UIGroup[(int)GameOptionMenu.Notice] = noticeMenu;
		UIGroup[(int)GameOptionMenu.Option] = optionMenu;
		UIGroup[(int)GameOptionMenu.Help] = helpMenu;
		
		Find<UILabel>(TabList[(int)GameOptionMenu.Account].transform, "Label").text = LowDataMgr.GetLocale(8002).title;//계정;
		Find<UILabel>(TabList[(int)GameOptionMenu.Notice].transform, "Label").text = "알림";
		Find<UILabel>(TabList[(int)GameOptionMenu.Option].transform, "Label").text = LowDataMgr.GetLocale(8003).title;//설정;
		Find<UILabel>(TabList[(int)GameOptionMenu.Help].transform, "Label").text = LowDataMgr.GetLocale(8004).title;//도움말;


		for (int i = 0; i < TabList.Length; i++)
		{
			UIEventListener.Get(TabList[i]).onClick = OnClickToggle;
		}

		UIEventListener.Get(CloseBtn).onClick = delegate(GameObject sender)
		{
			Immortal<UIMgr>.instance.Prev(1);
			Close();
		};


	}
	
	public override void LateInit()
	{
		base.LateInit();
		UIHelper.SetMainCameraActive(true);
		GameObject RetObj = UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other, false);
		RetObj.GetComponent<AssetInfoPanel>().SetTitleName("게임옵션");
		// Opens the account tab unless GoHelpPanel already picked a tab.
		if(bGoTabFinish) SetToggle((int)GameOptionMenu.Account);
		bGoTabFinish = true;
	}

	public void GoHelpPanel(int _tab, int _btnId, bool _bNotPrev = false)
	{
		bGoTabFinish = false;

		bNotPrev = _bNotPrev;
		// _tab picks the tab by the name of its object, and _btnId is passed on to that group's
		// ShowList.
		eMenu = (GameOptionMenu)Enum.Parse(typeof(GameOptionMenu), TabList[_tab].name);
		SetToggle(_btnId);
	}
		
	
	public override PrevReturnType Prev()
	{
		
		// The callback runs at most once, because it is cleared right after it is called.
		if(QuestionPrevCallBack != null)
		{
			QuestionPrevCallBack();
			QuestionPrevCallBack = null;
		}
		if(bNotPrev)
		{
			bNotPrev = false;
			return PrevReturnType.Hide;
		}
		return base.Prev();
	}
	private void OnClickToggle(GameObject sender)
	{
		// A tab click always shows its group with type 0.
		eMenu = (GameOptionMenu)Enum.Parse(typeof(GameOptionMenu), sender.name);
		SetToggle(0);
	}
	
	public void SetToggle(int type)
	{
		for (int i = 0; i < TabList.Length; i++)
		{
			// Stops at the first unassigned group, so later tabs are neither shown nor hidden.
			if (UIGroup[i] == null) break;

			// Selected tab: its group is shown, its background is on, and its label gradient is
			// white.
			if (eMenu == (GameOptionMenu)i)
			{
				UIGroup[i].gameObject.SetActive(true);
				UIGroup[i].ShowList(type);
				TabList[i].transform.FindChild("BackGround").gameObject.SetActive(true);
				UILabel Lbl = TabList[i].transform.FindChild("Label").GetComponent<UILabel>();

				Lbl.gradientBottom = Color.white;
				Lbl.gradientTop = Color.white;
			}
			else
			{
				UIGroup[i].gameObject.SetActive(false);
				TabList[i].transform.FindChild("BackGround").gameObject.SetActive(false);
				UILabel Lbl = TabList[i].transform.FindChild("Label").GetComponent<UILabel>();

				// Unselected tabs get a beige label gradient from these RGB values over 255.
				Lbl.gradientBottom = new Color(193f/255f,169f/255f,135f/255f, 1);
				Lbl.gradientTop = new Color(255f/255f,242f/255f,216f/255f, 1);
			}
		}
	}
}
