/*
 * Runs the seven-tab shop screen. Init labels the tabs from the locale table, hides tabs 5 and 6
 * and shifts the tab group when GameDefine.IOSTest is set, and wires each tab's click and focus
 * handlers. LateInit calls Setup, which chooses the focused tab from the open parameters or from
 * defaults and then calls RefreshList. RefreshList asks the scroll view for the ShopType that
 * matches the focused tab and shows the in-app terms link and label only on tabs 2 and 5. Outside
 * town, tabs 0 and 1 only open a popup, so they never change the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class NShopPanel : UIBasePanel
{
	/// <summary>
	/// Starts true and is cleared by each RefreshList, so only a focus callback that fires before
	/// the first refresh in this panel's lifetime triggers a refresh from MainTabListFocusOnTab.
	/// </summary>
	private bool bfirst = true;

	private ShopType category;

	public GameObject InappTermLinkBtn;

	public GameObject TabGroup;

	public ShopPanelScrollView scrollview;

	public UITabGroup MainTabgroup;

	public List<GameObject> MainTablist;

	public UILabel[] MainButtonLabel;

	/// <summary>
	/// Index of the last tab opened by a click; -1 means none, so the next click always refreshes.
	/// </summary>
	private int NowIdx = -1;

	/// <summary>
	/// Item passed to scrollview.SetList; Setup resets it to 0 and sets it from parameters[2] when
	/// that is supplied.
	/// </summary>
	[HideInInspector]
	public uint SelectItemID;

	public UILabel GuideLbl;

	public UILabel InappTermLbl;

	public override void Init()
	{
		base.Init();
		// Locale 2564 goes to tab 4 and 2565 to tab 3, so label order follows tab index, not
		// locale order.
		MainTablist[0].transform.FindChild("Label").GetComponent<UILabel>().text = LowDataMgr.GetLocale(2561).title;
		MainTablist[1].transform.FindChild("Label").GetComponent<UILabel>().text = LowDataMgr.GetLocale(2562).title;
		MainTablist[2].transform.FindChild("Label").GetComponent<UILabel>().text = LowDataMgr.GetLocale(2563).title;
		MainTablist[4].transform.FindChild("Label").GetComponent<UILabel>().text = LowDataMgr.GetLocale(2564).title;
		MainTablist[3].transform.FindChild("Label").GetComponent<UILabel>().text = LowDataMgr.GetLocale(2565).title;
		MainTablist[5].transform.FindChild("Label").GetComponent<UILabel>().text = LowDataMgr.GetLocale(2566).title;
		MainTablist[6].transform.FindChild("Label").GetComponent<UILabel>().text = "사파이어";

		if (GameDefine.IOSTest)
		{
			MainTablist[5].SetActive(false);
			MainTablist[6].SetActive(false);
			TabGroup.transform.localPosition = new Vector3(-186.0f, 273.0f, 0.0f);
		}
		else
		{
			MainTablist[5].SetActive(true);
			MainTablist[6].SetActive(true);
			TabGroup.transform.localPosition = new Vector3(0.0f, 273.0f, 0.0f);
		}

		UIEventListener.Get(InappTermLinkBtn).onClick = (UIEventListener.VoidDelegate)delegate(GameObject sender)
		{
			Application.OpenURL("http://img.example:10011/File/9999/9999/9999/withdraw.html");
		};

		for (int i = 0; i < MainTablist.Count; i++)
		{
			// In town every tab gets the shared click and focus handlers; elsewhere tabs 0 and 1
			// only show the locale 1241 popup with an empty callback.
			if (TownState.TownActive)
			{
				UIEventListener.Get(MainTablist[i]).onClick = (UIEventListener.VoidDelegate)this.MainTabClick;
				MainTablist[i].GetComponent<UITabbase>().FocusOnDelegate = this.MainTabListFocusOnTab;
				MainTablist[i].GetComponent<UITabbase>().FocusOffDelegate = this.MainTabListFocusOffTab;
			}
			else
			{
				if (i == 0 || i == 1)
					UIEventListener.Get(MainTablist[i]).onClick = delegate (GameObject sender)
					{
						Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(1241).title, delegate()
                        {
						}, false);
					};
				else
				{
					UIEventListener.Get(MainTablist[i]).onClick = (UIEventListener.VoidDelegate)this.MainTabClick;
					MainTablist[i].GetComponent<UITabbase>().FocusOnDelegate = this.MainTabListFocusOnTab;
					MainTablist[i].GetComponent<UITabbase>().FocusOffDelegate = this.MainTabListFocusOffTab;
				}
			}
		}
	}

	public override void LateInit()
	{
		base.LateInit();
		GuideLbl.gameObject.SetActive(false);
		// Resetting here makes the first click after each opening refresh the list, even on the
		// tab Setup already focused, because Setup never sets NowIdx.
		NowIdx = -1;
		this.Setup();
		// Recolours the labels again using the category's numeric value as the index, after Setup
		// has already highlighted its chosen tab.
		this.MainLabelUpdate((int)this.category);

		if (TownState.IsMapLoad == true)
		{
			GameObject temp = UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other);
			temp.GetComponent<AssetInfoPanel>().SetTitleName(LowDataMgr.GetLocale(2501).title); //상점
		}
		// Tab 2 shows the Cash list and tab 5 the Package list, as mapped in RefreshList.
		SetInappTerm(MainTabgroup.FocusIndex == 2 || MainTabgroup.FocusIndex == 5);
	}

	public override PrevReturnType Prev()
	{
		UIMgr.BuffItemBuyCall = null;
		// The enchant return callback runs once and is cleared before the panel's own Prev.
		if (UIMgr.EnchantPrevCall != null)
		{
			UIMgr.EnchantPrevCall();
			UIMgr.EnchantPrevCall = null;
		}

		return base.Prev();
	}

	public void Setup()
	{
		this.SelectItemID = 0u;
		// The main camera is switched off only while a map is loaded.
		if (TownState.IsMapLoad == true)
		{
			UIHelper.SetMainCameraActive(false);
		}

		// Cash is the default, or Build under IOSTest; these matter only in the final branch
		// below.
		this.category = ShopType.Cash;
		if (GameDefine.IOSTest)
			this.category = ShopType.Build;

		// Parameter layout is [0] ShopType, [1] ShopCashType, [2] item ID. These are unboxing
		// casts, so [2] must be a boxed uint. The cash type falls back to None when [1] is absent.
		if (this.parameters != null && this.parameters.Length > 0)
		{
			this.category = (ShopType)this.parameters[0];
			scrollview.curCashType = ShopCashType.None;
			if (this.parameters.Length > 1)
			{
				scrollview.curCashType = (ShopCashType)this.parameters[1];
			}

			if (this.parameters.Length > 2)
			{
				SelectItemID = (uint)this.parameters[2];
			}
			// Maps each ShopType to its tab explicitly, for example Cash to 2 and Build to 0. A
			// type not listed leaves the tab group's current focus in place before RefreshList.
			switch (this.category)
			{
			case ShopType.Cash:
				this.MainTabgroup.FocusIndex = 2;
				this.MainLabelUpdate(2);
				this.MainTabgroup.SetFocus(this.MainTablist[2].GetComponent<UITabbase>(), false);
				break;
			case ShopType.Build:
				this.MainTabgroup.FocusIndex = 0;
				this.MainLabelUpdate(0);
				this.MainTabgroup.SetFocus(this.MainTablist[0].GetComponent<UITabbase>(), false);
				break;
			case ShopType.Honor:
				this.MainTabgroup.FocusIndex = 1;
				this.MainLabelUpdate(1);
				this.MainTabgroup.SetFocus(this.MainTablist[1].GetComponent<UITabbase>(), false);
				break;
			case ShopType.Special:
				this.MainTabgroup.FocusIndex = 3;
				this.MainLabelUpdate(3);
				this.MainTabgroup.SetFocus(this.MainTablist[3].GetComponent<UITabbase>(), false);
				break;
			case ShopType.InGame:
				if (this.parameters.Length > 1)
				{
					this.scrollview.curCashType = (ShopCashType)this.parameters[1];
				}
				this.MainTabgroup.FocusIndex = 4;
				this.MainLabelUpdate(4);
				this.MainTabgroup.SetFocus(this.MainTablist[4].GetComponent<UITabbase>(), false);
				break;
			case ShopType.Package:
				this.MainTabgroup.FocusIndex = 5;
				this.MainLabelUpdate(5);
				this.MainTabgroup.SetFocus(this.MainTablist[5].GetComponent<UITabbase>(), false);
				break;
			case ShopType.Sapphire:
				this.MainTabgroup.FocusIndex = 6;
				this.MainLabelUpdate(6);
				this.MainTabgroup.SetFocus(this.MainTablist[6].GetComponent<UITabbase>(), false);
				break;
			}
			this.RefreshList();
		}
		else if (!TownState.TownActive)
		{
			// Outside town with no parameters the Cash tab is forced, since tabs 0 and 1 only show
			// a popup there.
			this.MainTabgroup.FocusIndex = 2;
			this.MainLabelUpdate(2);
			this.MainTabgroup.SetFocus(this.MainTablist[2].GetComponent<UITabbase>(), false);
			this.RefreshList();
		}
		else
		{
			// Uses the category's numeric value directly as the tab index, so this branch needs
			// Cash and Build to equal their tab positions.
			this.MainTabgroup.FocusIndex = (int)this.category;
			this.MainLabelUpdate((int)this.category);
			this.MainTabgroup.SetFocus(this.MainTablist[(int)this.category].GetComponent<UITabbase>(), false);
			this.RefreshList();
		}
	}

	/// <summary>
	/// Runs over MainButtonLabel, not MainTablist: the label at idx gets a plain white gradient,
	/// and every other label gets a light top fading to a darker tan bottom.
	/// </summary>
	private void MainLabelUpdate(int idx)
	{
		for (int i = 0; i < this.MainButtonLabel.Length; i++)
		{
			if (i == idx)
			{
				this.MainButtonLabel[i].gradientBottom = Color.white;
				this.MainButtonLabel[i].gradientTop = Color.white;
			}
			else
			{
				this.MainButtonLabel[i].gradientBottom = new Color(0.7568628f, 0.6627451f, 0.5294118f, 1f);
				this.MainButtonLabel[i].gradientTop = new Color(1f, 0.9490196f, 0.84705883f, 1f);
			}
		}
	}

	private void MainTabClick(GameObject GO)
	{
		this.MainTabgroup.SetFocus(GO.GetComponent<UITabbase>(), false);
		// Reselecting the focused tab does nothing, so the scroll view is not rebuilt for the same
		// list.
		if (NowIdx != this.MainTabgroup.FocusIndex)
		{
			NowIdx = this.MainTabgroup.FocusIndex;
			this.MainLabelUpdate(NowIdx);

			this.RefreshList();
		}
	}

	/// <summary>
	/// Indexes 0 to 6 map to Build, Honor, Cash, Special, InGame, Package and Sapphire. Any other
	/// focus index leaves the scroll view unchanged but still updates the terms link.
	/// </summary>
	public void RefreshList()
	{
		bfirst = false;
		switch (this.MainTabgroup.FocusIndex)
		{
		case 0:
			scrollview.SetList(ShopType.Build, SelectItemID, true);
			break;
		case 2:
			scrollview.SetList(ShopType.Cash, SelectItemID, true);
			break;
		case 1:
			scrollview.SetList(ShopType.Honor, SelectItemID, true);
			break;
		case 3:
			scrollview.SetList(ShopType.Special, SelectItemID, true);
			break;
		case 4:
			scrollview.SetList(ShopType.InGame, SelectItemID, true);
			break;
		case 5:
			scrollview.SetList(ShopType.Package, SelectItemID, true);
			break;
		case 6:
			scrollview.SetList(ShopType.Sapphire, SelectItemID, true);
			break;
		}
		SetInappTerm(MainTabgroup.FocusIndex == 2 || MainTabgroup.FocusIndex == 5);
	}

	/// <summary>
	/// Shows the tab's BackGround child; MainTabListFocusOffTab hides it again.
	/// </summary>
	public void MainTabListFocusOnTab(UITabbase Tab)
	{
		Tab.transform.Find("BackGround").gameObject.SetActive(true);

		if (bfirst)
		{
			RefreshList();
		}
	}

	public void MainTabListFocusOffTab(UITabbase Tab)
	{
		Tab.transform.Find("BackGround").gameObject.SetActive(false);
	}

	/// <summary>
	/// Toggles the terms button and its label together.
	/// </summary>
	void SetInappTerm(bool bOn)
	{
		InappTermLinkBtn.SetActive(bOn);
		InappTermLbl.gameObject.SetActive(bOn);
	}
}
