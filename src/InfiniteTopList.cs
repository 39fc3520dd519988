/*
 * Drives the scrolling floor list for the current difficulty. ShowList stores the difficulty, and
 * CreateObject gathers the floor records of ten pages, picks the row to focus and scroll to, and
 * hands the count to an ObjectPaging pool. The pool calls PagingObject for each visible slot,
 * which initializes the recycled InfiniteTopContent, sets the first selection and opens the right
 * panel; onClickFloor then moves the selection on clicks. LastClearStage, LoadingStage and
 * selectid are shared between these methods. The link button jumps to a floor id saved in
 * PlayerPrefs under the nickname and difficulty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InfiniteTopList : ListBase<InfiniteTopPanel>
{
	public UIScrollView ScrollView;
	public UIGrid Grid;
	public GameObject LinkButton;

	/// <summary>
	/// The slot currently highlighted; cleared whenever the list is rebuilt so that PagingObject
	/// can choose again.
	/// </summary>
	public InfiniteTopContent SelectFloor;
	ObjectPaging paging = null;
	/// <summary>
	/// Floor records in page order, pages 1 to 10; record i fills row i, while LastClearStage
	/// counts rows from one.
	/// </summary>
	List<InfiniteLowData.DataInfo> Itemlist = new List<InfiniteLowData.DataInfo>();
	/// <summary>
	/// Caches the content component of each pooled GameObject, so GetComponent runs once per
	/// object.
	/// </summary>
	Dictionary<GameObject, InfiniteTopContent> PagingObjDic = new Dictionary<GameObject, InfiniteTopContent>();
	/// <summary>
	/// One-based row to focus and auto-select; 0 means none.
	/// </summary>
	int LastClearStage = 0;
	/// <summary>
	/// One-based row whose arrival in PagingObject removes the loading indicator; 0 means nothing
	/// is pending.
	/// </summary>
	int LoadingStage = 0;

	/// <summary>
	/// Id of the selected floor. Highlights follow this id rather than the slot object, because
	/// pooled slots change floors.
	/// </summary>
	uint selectid = 0;

	protected override void Init()
	{
		base.Init();

		// The button appears only when a Normal floor id has been saved; a stored 0 or a missing
		// key hides it.
		LinkButton.SetActive(PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "Infinite_LastStage_Normal") != 0);

		UIEventListener.Get(LinkButton).onClick = (data) =>
		{
			// The key read depends on the difficulty shown, with the Normal key as the default.
			int lastCleared = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "Infinite_LastStage_Normal");
			if (InfiniteTopPanel.levelType == InfiniteTopPanel.InfiniteLevelType.Hard)
				lastCleared = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "Infinite_LastStage_Hard");
			else if (InfiniteTopPanel.levelType == InfiniteTopPanel.InfiniteLevelType.Hell)
				lastCleared = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "Infinite_LastStage_Hell");

			for (int i = 0; i < Itemlist.Count; ++i)
			{
				// Matches by floor id, so a saved id that is absent from the current list does
				// nothing.
				if (Itemlist[i].id == lastCleared)
				{
					if (SelectFloor != null)
						SelectFloor.SetSelect(false);

					SelectFloor = null;
					selectid = 0;
					// Zero-based index i is row i + 1, so the slot holding that floor is
					// auto-selected when paging reaches it.
					LastClearStage = i + 1;

					// The first three rows keep the panel at the top. Beyond them the panel
					// scrolls by i - 2 rows; for example, i = 10 with cellHeight 100 gives y =
					// -800.
					if (i <= 2)
						ScrollView.SetPanelPos(new Vector3(0, 0, 0));
					else
					{
						ScrollView.SetPanelPos(new Vector3(0, -(Grid.cellHeight * (i - 2)), 0));
						Immortal<SceneManager>.instance.AddIndicator(true);
						// A coroutine started by name must be stopped by name. Restarting it gives
						// a fresh five-second limit, after which the indicator is removed even if
						// the target row never arrives.
						StopCoroutine("FinishIndicator");
						StartCoroutine("FinishIndicator");
						LoadingStage = LastClearStage;
					}
					// Rebuilding the pool makes PagingObject run again with the new LastClearStage
					// and LoadingStage.
					paging.NowCreate(Itemlist.Count);
					break;
				}
			}
		};
	}

	IEnumerator FinishIndicator()
	{
		yield return new WaitForSeconds(5.0f);
		Immortal<SceneManager>.instance.RemoveIndicator();
	}

	public override void ShowList(int type, params object[] args)
	{
		// Difficulty is stored one-based: type 0 becomes 1, 1 becomes 2 and 2 becomes 3.
		Immortal<NetData>.instance.InfiniteDifficulty = (byte)(type + 1);
		SelectFloor = null;
		LastClearStage = 0;
		selectid = 0;

		CreateObject();
	}

	void CreateObject()
	{
		// Rebuilt on every call because the difficulty may have changed; pages 1 through 10 are
		// concatenated.
		Itemlist.Clear();
		for (uint i = 1; i <= 10; ++i)
		{
			List<InfiniteLowData.DataInfo> list = LowDataMgr.GetInfininteStagePageList(Immortal<NetData>.instance.InfiniteDifficulty, (byte)i);

			for (int j = 0; j < list.Count; ++j)
			{
				Itemlist.Add(list[j]);
			}
		}
        float posX = 0;

		// With no progress data, or a first entry whose clear floor is 3 or less, the panel stays
		// at the top. Otherwise it scrolls to the focus row behind a loading indicator.
		if (Immortal<NetData>.instance.infiniteMainInfo == null || Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList == null || Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList.Count == 0 || Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList[0].last_clear_floor <= 3)
        {
			if (Immortal<NetData>.instance.infiniteMainInfo == null || Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList == null || Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList.Count == 0)
			{
				LastClearStage = 1;
			}
			else if (InfiniteTopPanel.levelType == InfiniteTopPanel.InfiniteLevelType.Normal)
			{
				// The focus row is one past the cleared floor of the entry for the difficulty, at
				// index 0, 1 or 2. A missing entry falls back to row 1; for example,
				// last_clear_floor 2 focuses row 3.
				LastClearStage = Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList[0].last_clear_floor + 1;
			}
			else if (InfiniteTopPanel.levelType == InfiniteTopPanel.InfiniteLevelType.Hard)
			{
				if (Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList.Count < 2)
				{
					LastClearStage = 1;
				}
				else
				{
					LastClearStage = Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList[1].last_clear_floor + 1;
				}
			}
			else if (InfiniteTopPanel.levelType == InfiniteTopPanel.InfiniteLevelType.Hell)
			{
				if (Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList.Count < 3)
				{
					LastClearStage = 1;
				}
				else
				{
					LastClearStage = Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList[2].last_clear_floor + 1;
				}
			}
			posX = 0;

			LoadingStage = 0;
        }
        else
        {
			if (InfiniteGameState.curStageLowData != null)
			{
				// A stage record in the game state takes priority: its level becomes the focus
				// row.
				LastClearStage = (int)InfiniteGameState.curStageLowData.level;
			}
			else if (InfiniteTopPanel.levelType == InfiniteTopPanel.InfiniteLevelType.Normal)
			{
				LastClearStage = Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList[0].last_clear_floor + 1;
			}
			else if (InfiniteTopPanel.levelType == InfiniteTopPanel.InfiniteLevelType.Hard)
			{
				if (Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList.Count < 2)
				{
					LastClearStage = 1;
				}
				else
				{
					LastClearStage = Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList[1].last_clear_floor + 1;
				}
			}
			else if (InfiniteTopPanel.levelType == InfiniteTopPanel.InfiniteLevelType.Hell)
			{
				if (Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList.Count < 3)
				{
					LastClearStage = 1;
				}
				else
				{
					LastClearStage = Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList[2].last_clear_floor + 1;
				}
			}

			// Caps the focus row at 100.
			if (LastClearStage > 100)
				LastClearStage = 100;

			// Places the focus row third from the top. For example, LastClearStage 20 with
			// cellHeight 100 gives posX 1700, applied below as y = -1700.
			posX = Grid.cellHeight * (LastClearStage - 3);
			LoadingStage = LastClearStage;
			// PagingObject removes this indicator when the focus row's slot comes up.
			Immortal<SceneManager>.instance.AddIndicator(true);
		}

        // The pool is created once, from a prefab in Resources with PagingObject as its fill
        // callback; later calls only resize it.
        if (paging == null)
            paging = ObjectPaging.CreatePagingPanel(ScrollView.gameObject, Grid.gameObject, Resources.Load("UI/InfiniteTop/Content/infiniteContent") as GameObject, 1, 5, Itemlist.Count, 10f, PagingObject);
        else
            paging.NowCreate(Itemlist.Count);

        // The SpringPanel is added, and the scroll view reset, only when none exists yet.
        if (!ScrollView.GetComponent<SpringPanel>())
        {
            ScrollView.gameObject.AddComponent<SpringPanel>();
            ScrollView.GetComponent<SpringPanel>().enabled = true;
            ScrollView.ResetPosition();
        }

        ScrollView.SetPanelPos(new Vector3(0, -posX, 0.0f));

        // A positive clip offset is undone by putting the panel back at its origin.
        if (ScrollView.GetComponent<UIPanel>().clipOffset.y > 0)
        {
            ScrollView.transform.localPosition = Vector3.zero;
            ScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        }
    }

	/// <summary>
	/// Fill callback from the pool: idx is the zero-based row and obj the pooled slot.
	/// </summary>
	public void PagingObject(int idx, GameObject obj)
	{
		// When the awaited row arrives, the indicator is removed and the pool rebuilt with
		// LoadingStage at 0, so the next pass fills slots normally and this one is left to that
		// pass.
		if (LoadingStage > 0 && idx + 1 == LoadingStage)
		{
			LoadingStage = 0;
			Immortal<SceneManager>.instance.RemoveIndicator();

			if (paging != null)
			{
				paging.NowCreate(Itemlist.Count);
				return;
			}
		}

		if (!PagingObjDic.ContainsKey(obj))
			PagingObjDic.Add(obj, obj.GetComponent<InfiniteTopContent>()); 

		// While a target row is pending, rows past index 5 are left unfilled until the rebuild.
		if (LoadingStage != 0 && idx > 5)
			return;

        //	포커스 맞춘 층
        if (Itemlist.Count > idx)
        {
            // Init runs on every reuse, so the callback is assigned again after it.
            PagingObjDic[obj].Init(Itemlist[idx]);
            PagingObjDic[obj].callBack = (go) =>
            {
                onClickFloor(go);
            };

            // Only the first slot that matches the focus row becomes the selection, and the right
            // panel opens for it then.
            if (SelectFloor == null && LastClearStage == idx + 1)
            {
                //최초 선택된 층
                SelectFloor = PagingObjDic[obj];

                //오른쪽 슬롯 보여주기
                parentPanel.infiniteTopRightPanel.ShowList(0);
                selectid = SelectFloor.InfiniteInfo.id;
            }

            // A recycled slot shows the highlight only when it now holds the selected floor's id.
            PagingObjDic[obj].SetSelect(selectid == PagingObjDic[obj].InfiniteInfo.id);
        }
        else
            PagingObjDic[obj].gameObject.SetActive(false);
    }

	/// <summary>
	/// A click on an unlocked floor moves the highlight and refreshes the right panel; a click on a
	/// locked floor shows a toast.
	/// </summary>
	void onClickFloor(GameObject sender)
	{
		if (!sender.GetComponent<InfiniteTopContent>().Lock)
		{
			if (SelectFloor != null)
				SelectFloor.SetSelect(false);

			SelectFloor = sender.GetComponent<InfiniteTopContent>();
            selectid = SelectFloor.InfiniteInfo.id;
			SelectFloor.SetSelect(true);
			parentPanel.RightShowList(0);
        }
        else
            Immortal<UIMgr>.instance.OpenToastPanel("아직 잠겨있습니다");
    }
}
