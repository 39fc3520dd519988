/*
 * Drives a collection screen with three tab groups: a main tab that picks the character, item or
 * rabbit group, six property tabs that filter the character scroll list, and a right-side pair
 * that switches between a selected character's 3D model and its zone list. A click focuses the tab
 * in its UITabGroup and then runs the matching refresh method, which reads FocusIndex to decide
 * what to show. The chosen character id and awaken value are kept in fields so the detail tab can
 * redraw the model after a switch. LeftTabIdx remembers which right tab was last shown so
 * RefreshList can restore it, and LateInit builds the first view by calling RefreshList.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionPanel : UIBasePanel
{
	public enum CollectionType
	{
		Char,
		Item,
		Rabbit,
	}

	public GameObject CharGroup;
	public GameObject ItemGroup;
	public GameObject RabbitGroup;

	public UITabGroup MainTabgroup;
	public List<GameObject> MainTablist;

	public UITabGroup CharpropertiTabgroup;
	public List<GameObject> CharpropertiTablist;
	public enum CollectionCharGroupPropertiType
	{
		Forest,
		Earth,
		Water,
		Iron,
		Fire,
		Silver,
	}

	public UITabGroup RightgroupTabgroup;
	public List<GameObject> RightgroupTablist;
	public enum CollectionRightGroupType
	{
		Detail,
		ZoneInfo,
	}

	public GameObject CharRightGroup;
	public GameObject ItemRightGroup;

	public CollectionZoneItemScrollView ItemZoneScrollView;
    public CollectionRabbitScrollView collectionRabbitScrollView;
	public CollectionScrollView Charscrollview;
	public CollectionCharModel Charmodelcs;

	public GameObject ZoneInfogroup;

	public CollectionZoneScrollView ZoneScrollview;

	/// <summary>
	/// Id and awaken value from the last SetCharModel call; an id of zero means none chosen yet, so
	/// the detail tab then draws no model.
	/// </summary>
	private uint selectpcid;
	private uint awaken;

	public UILabel ZoomBtnLabel;

	/// <summary>
	/// Right tab index that RefreshList re-focuses; SetCharModel writes 0 (Detail) and SetZoneData
	/// writes 1 (ZoneInfo).
	/// </summary>
	public int LeftTabIdx = 0;

	/// <summary>
	/// While true, focusing a main or property tab also rebuilds that tab's list.
	/// </summary>
	private bool bfirst = true;
	/// <summary>
	/// Main tab index last recorded by ChangeTab; -1 until the first record.
	/// </summary>
	private int curmaintabindex = -1;

	public override void Init()
	{
		base.Init();

		// Every main tab shares one click handler, which reads the group's focused index rather
		// than which object was clicked.
		for (int i = 0; i < MainTablist.Count; i++)
		{
			UIEventListener.Get(MainTablist[i]).onClick = MainTabClick;

			MainTablist[i].GetComponent<UITabbase>().FocusOnDelegate = MainTabListFocusOnTab;
			MainTablist[i].GetComponent<UITabbase>().FocusOffDelegate = MainTabListFocusOffTab;
		}

		// The labels assume at least three main tabs and, below, six property tabs, in enum order.
		ZoomBtnLabel.text = LowDataMgr.GetLocale(1272).title;
		UIBasePanel.Find<UILabel>(MainTablist[0].transform, "Label").text = LowDataMgr.GetLocale(1912).title;
		UIBasePanel.Find<UILabel>(MainTablist[1].transform, "Label").text = LowDataMgr.GetLocale(1403).title;
        UIBasePanel.Find<UILabel>(MainTablist[2].transform, "Label").text = LowDataMgr.GetLocale(1913).title;

		for (int i = 0; i < CharpropertiTablist.Count; i++)
		{
			UIEventListener.Get(CharpropertiTablist[i]).onClick = CharPropertiTabClick;

			CharpropertiTablist[i].GetComponent<UITabbase>().FocusOnDelegate = CharPropertiTabListFocusOnTab;
			CharpropertiTablist[i].GetComponent<UITabbase>().FocusOffDelegate = CharPropertiTabListFocusOffTab;
		}

		UIBasePanel.Find<UILabel>(CharpropertiTablist[0].transform, "Label").text = LowDataMgr.GetLocale(1406).title;
		UIBasePanel.Find<UILabel>(CharpropertiTablist[1].transform, "Label").text = LowDataMgr.GetLocale(1407).title;
		UIBasePanel.Find<UILabel>(CharpropertiTablist[2].transform, "Label").text = LowDataMgr.GetLocale(1408).title;
		UIBasePanel.Find<UILabel>(CharpropertiTablist[3].transform, "Label").text = LowDataMgr.GetLocale(1409).title;
		UIBasePanel.Find<UILabel>(CharpropertiTablist[4].transform, "Label").text = LowDataMgr.GetLocale(1410).title;
		UIBasePanel.Find<UILabel>(CharpropertiTablist[5].transform, "Label").text = LowDataMgr.GetLocale(1411).title;

		for (int i = 0; i < RightgroupTablist.Count; i++)
		{
			UIEventListener.Get(RightgroupTablist[i]).onClick = RightgroupTabClick;

			RightgroupTablist[i].GetComponent<UITabbase>().FocusOnDelegate = RightgroupTabListFocusOnTab;
			RightgroupTablist[i].GetComponent<UITabbase>().FocusOffDelegate = RightgroupTabListFocusOffTab;
		}

		// Gives the character scroll view a back reference so it can reach this panel.
		Charscrollview.parentPanel = this;
	}

	public override void LateInit()
	{
		base.LateInit();

		// Town-only setup: opens the asset bar with this screen's title, turns off the main camera
		// and turns on the town light.
		if (TownState.IsMapLoad)
		{
			GameObject c = UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other);
			c.GetComponent<AssetInfoPanel>().SetTitleName(LowDataMgr.GetLocale(1901).title);

			UIHelper.SetMainCameraActive(false); if (TownState.TownLight != null) { TownState.TownLight.SetActive(true); }
		}

		Charmodelcs.LateInit();
		RefreshList();
	}

	public override PrevReturnType Prev()
	{
		// Hands the shown model to the open event before the panel closes, then drops disposable
		// assets loaded while browsing.
		if (_UiOpenEvent != null && Charmodelcs.createdGO != null)
		{
			_UiOpenEvent.AddUnits(Charmodelcs.createdGO);		
		}
		AssetbundleLoader.ClearDisposableAssetList();
		return base.Prev();
	}

	private void MainTabClick(GameObject GO)
	{
		MainTabgroup.SetFocus(GO.GetComponent<UITabbase>(), false);
		ChangeTab(MainTabgroup.FocusIndex);
		RefreshList();
	}

	private void ChangeTab(int idx)
	{
		// Calling with the already recorded index does nothing; otherwise the group's current
		// FocusIndex is stored.
		if(curmaintabindex == idx)
			return;

		curmaintabindex = MainTabgroup.FocusIndex;
	}

	public void RefreshList()
	{
		// All three groups are hidden first, so at most one is active afterward; a FocusIndex
		// outside the three enum values leaves all of them hidden.
		CharGroup.SetActive(false);
		ItemGroup.SetActive(false);
		RabbitGroup.SetActive(false);

		if (MainTabgroup.FocusIndex == (int)CollectionType.Char)
		{
			CharGroup.SetActive(true);
            Charmodelcs.gameObject.SetActive(true);
			CharRightGroup.SetActive(true);
			ItemRightGroup.SetActive(false);
		}
		else if (MainTabgroup.FocusIndex == (int)CollectionType.Item)
		{
			ItemGroup.SetActive(true);
			// The item tab has no model view, so the loaded character model is removed instead of
			// just hidden.
			Charmodelcs.RemoveModel();
			CharRightGroup.SetActive(false);
			ItemRightGroup.SetActive(true);
		}
        else if (MainTabgroup.FocusIndex == (int)CollectionType.Rabbit)
        {
            RabbitGroup.SetActive(true);
            collectionRabbitScrollView.SetList();
            Charmodelcs.gameObject.SetActive(true);
            CharRightGroup.SetActive(false);
            ItemRightGroup.SetActive(false);
            
        }

		// Re-focuses the right tab last used and rebuilds the right side, so changing the main tab
		// keeps the detail or zone view the user had open.
		RightgroupTabgroup.SetFocus(RightgroupTablist[LeftTabIdx].GetComponent<UITabbase>(), false);
		RightgroupRefreshList();
	}

	public void MainTabListFocusOnTab(UITabbase Tab)
	{
		Tab.transform.Find("BackGround").gameObject.SetActive(true);
		Tab.transform.Find("Label").GetComponent<UILabel>().color = Color.white;

		if (bfirst)
		{
			RefreshList();
		}

		// Runs after any refresh above, so the model stays hidden until SetCharModel shows it
		// again.
		HideCharModel();
	}

	public void MainTabListFocusOffTab(UITabbase Tab)
	{
		Tab.transform.Find("BackGround").gameObject.SetActive(false);
		// Channel values are divided by 255 to turn 0–255 bytes into the 0–1 range that Color
		// takes.
		Tab.transform.Find("Label").GetComponent<UILabel>().gradientBottom = new Color(193f / 255f, 169f / 255f, 135f / 255f);
		Tab.transform.Find("Label").GetComponent<UILabel>().gradientTop = new Color(255f / 255f, 242f / 255f, 216f / 255f);
	}

	private void CharPropertiTabClick(GameObject GO)
	{
		CharpropertiTabgroup.SetFocus(GO.GetComponent<UITabbase>(), false);
		CharPropertiRefreshList();
	}

	public void CharPropertiRefreshList()
	{
		AssetbundleLoader.ClearDisposableAssetList();

		// Shifts the tab index by one: the first tab (index 0, Forest) passes 1 and the sixth
		// (Silver) passes 6.
		Charscrollview.SetList((byte)(CharpropertiTabgroup.FocusIndex + 1), this);
	}

	public void CharPropertiTabListFocusOnTab(UITabbase Tab)
	{
		Tab.transform.Find("BackGround").gameObject.SetActive(true);
		Tab.transform.Find("Label").GetComponent<UILabel>().color = Color.white;

		if (bfirst)
		{
			CharPropertiRefreshList();
		}
	}

	public void CharPropertiTabListFocusOffTab(UITabbase Tab)
	{
		Tab.transform.Find("BackGround").gameObject.SetActive(false);
		Tab.transform.Find("Label").GetComponent<UILabel>().gradientBottom = new Color(193f / 255f, 169f / 255f, 135f / 255f);
		Tab.transform.Find("Label").GetComponent<UILabel>().gradientTop = new Color(255f / 255f, 242f / 255f, 216f / 255f);
	}

	public void SetRightTab(int idx)
	{
		// Follows the same path as a click, so idx must be a valid index into RightgroupTablist.
		RightgroupTabClick(RightgroupTablist[idx]);
	}

	private void RightgroupTabClick(GameObject GO)
	{
		RightgroupTabgroup.SetFocus(GO.GetComponent<UITabbase>(), false);
		RightgroupRefreshList();
	}

	public void RightgroupRefreshList()
	{
		if (RightgroupTabgroup.FocusIndex == (int)CollectionRightGroupType.Detail)
		{
			// Redraws the stored character only when one was chosen; the zone group is hidden
			// either way.
			if (selectpcid != 0)
			{
				SetCharModel(selectpcid, awaken);
			}

			HideZoneData();
		}
		else if (RightgroupTabgroup.FocusIndex == (int)CollectionRightGroupType.ZoneInfo)
		{
			// The model is hidden, then removed after the zone list for the stored character is
			// filled.
			HideCharModel();
			
			SetZoneData();
			Charmodelcs.RemoveModel();
		}
	}

	public void RightgroupTabListFocusOnTab(UITabbase Tab)
	{
		Tab.transform.Find("BackGround").gameObject.SetActive(true);
		Tab.transform.Find("Label").GetComponent<UILabel>().color = Color.white;
	}

	public void RightgroupTabListFocusOffTab(UITabbase Tab)
	{
		Tab.transform.Find("BackGround").gameObject.SetActive(false);
		Tab.transform.Find("Label").GetComponent<UILabel>().gradientBottom = new Color(193f / 255f, 169f / 255f, 135f / 255f);
		Tab.transform.Find("Label").GetComponent<UILabel>().gradientTop = new Color(255f / 255f, 242f / 255f, 216f / 255f);
	}

	public void SetCharModel(uint _pcid, uint _awaken)
	{
		selectpcid = _pcid;
		awaken = _awaken;

        Charmodelcs.gameObject.SetActive(true);
		Charmodelcs.SetData(_pcid, awaken);
		// Forces Detail focus without running RightgroupRefreshList, and the reset LeftTabIdx
		// makes later RefreshList calls land on Detail too.
		RightgroupTabgroup.SetFocus(RightgroupTablist[0].GetComponent<UITabbase>(), false);
		ChangeTab(MainTabgroup.FocusIndex);

		HideZoneData();
		LeftTabIdx = 0;
	}

	public void HideCharModel()
	{
        Charmodelcs.gameObject.SetActive(false);
	}

	public void SetZoneData()
	{
		ZoneInfogroup.SetActive(true);
		ZoneScrollview.SetList(selectpcid);

		HideCharModel();
		// Recording 1 lets RefreshList reopen the zone view after a main tab change.
		LeftTabIdx = 1;
	}

	public void HideZoneData()
	{
		ZoneInfogroup.SetActive(false);
	}
}
