/*
 * Shows the history list for the id passed as the first panel parameter, read from data already
 * cached on the NetData singleton. LateInit takes the first entry's history_list, or shows the
 * empty label and builds nothing. CreateObject filters that list into historyData, then creates or
 * refreshes the pager, which calls PagingObject to fill each cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuarryHistoryPanel : UIBasePanel
{
	public GameObject UIGrid;
	public GameObject SuccessButton;
	public GameObject CloseButton;
	public UIScrollView ScrollView;
	public GameObject _object;
	public UILabel NotStrLabel;

	/// <summary>
	/// Stays null unless LateInit finds a non-empty history; CreateObject dereferences it without a
	/// check.
	/// </summary>
	NetData.MineHistoryInfo lists = null;
	List<NetData.MineHistoryData> historyData = new List<NetData.MineHistoryData>();
	ObjectPaging paging;

	public override void Init ()
	{
		base.Init ();

		UIEventListener.Get (CloseButton).onClick = delegate {
			Close ();
		};

		UIEventListener.Get (SuccessButton).onClick = delegate {
			Close ();
		};
	}

	public override void LateInit ()
	{
		base.LateInit ();
		if (parameters == null) {
			Close ();
			return;
		}
		// The first parameter must be a boxed int, or this cast throws.
		int gid = (int)parameters [0];
		if (Immortal<NetData>.instance.GetMineHistroyContains (gid) && Immortal<NetData>.instance.GetMineHistroyData (gid).list.Count > 0) {
			if (Immortal<NetData>.instance.GetMineHistroyData (gid).list [0].history_list.Count > 0) {
				lists = Immortal<NetData>.instance.GetMineHistroyData (gid).list [0];
				CreateObject (true);
				NotStrLabel.gameObject.SetActive (false);
			} else {
				NotStrLabel.gameObject.SetActive (true);
				return;
			}
		} else {
			NotStrLabel.gameObject.SetActive (true);
			return;
		};
	}

	void CreateObject (bool setPos = true)
	{
		historyData.Clear ();
		// Entries with attack_type 0 and is_win false are dropped; all others keep their order.
		for(int i = 0;i < lists.history_list.Count;i++) {
		    // Skip the own raids that were lost; every raid on the own mine stays (a lost defence
		    // offers the revenge).
		    if (lists.history_list [i].attack_type == 0 && !lists.history_list [i].is_win)
			    continue;
			 historyData.Add (lists.history_list [i]);
		}
		ScrollView.SetPanelPos (Vector3.zero);
		if (paging == null) {
			// The pager is built once; later calls only pass it the new count.
			paging = ObjectPaging.CreatePagingPanel (ScrollView.gameObject, UIGrid, Resources.Load ("UI/QuarryHistoryObject") as GameObject , 1, 6, historyData.Count, 60, PagingObject, ObjectPaging.eScrollType.Vertical, false);
		} else {
			paging.NowCreate (historyData.Count);
		}
		ScrollView.enabled = true;
		// The view is enabled first so the reset takes effect, then scrolling stays on only above
		// 4 entries; with 3 it is fixed.
		ScrollView.ResetPosition ();
		ScrollView.enabled = (historyData.Count > 4) ? true : false;
	}

	public void PagingObject (int idx,GameObject obj)
	{
		QuarryHistoryObject cell = obj.GetComponent<QuarryHistoryObject > ();
		// Pooled cells past the end of the data are hidden rather than destroyed.
		if (historyData.Count > idx) {
			cell.SetAllActive (true);
			cell.Setup (historyData [idx]);
		} else {
			cell.SetAllActive (false);
		}
	}
}
