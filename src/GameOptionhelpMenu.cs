/*
 * Shows a paged list of help topics and the description of the selected one. The topic titles and
 * descriptions are locale entries whose ids are in LocalList. ShowList stores the requested index
 * and rebuilds the pager. PagingCallBack then fills each slot, colours the slot at SelectIdx and
 * calls FocusBtn for it, which loads its description into ContentLbl. A click recovers the slot's
 * index from its object name and moves the highlight. SetScrollPos scrolls the list toward the
 * selected row.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameOptionhelpMenu : ListBase<GameOptionPanel>
{
	public UILabel ContentLbl;
	public GameObject HelpContent;

	public UIScrollView ScrollView;

	public UIScrollView ContentScrollView;
	public UIGrid Grid;
	private GameObject SelectObj;
	private uint SelectIdx;
	private ObjectPaging Paging;

	protected override void Init()
	{
		base.Init();
	}

	/// <summary>
	/// Slot order follows this list, so a slot's index is also the position of its locale id here.
	/// </summary>
	List<uint> LocalList = new List<uint>() {
		8062u,
		8063u,
		8064u,
		8065u,
		8066u,
		8067u,
		8068u,
		8069u,
		8070u,
		8071u,
		8072u,
		8073u,
		8074u,
		8075u,
		8076u,
		8077u,
		8078u,
		8079u,
	};

	public override void ShowList(int type, params object[] args)
	{
		// The type argument is reused as the index of the topic to select. SelectObj is cleared so
		// that no slot from an earlier build gets recoloured.
		SelectIdx = (uint)type;
		SelectObj = null;

		CreateList();
	}

	void CreateList()
	{
		// 스크롤 위치 초기화
		if (ScrollView.transform.localPosition != Vector3.zero)
			ScrollView.SetPanelPos(Vector3.zero);

		if (Paging == null)
		{
			// The pager is created once, with HelpContent as the slot template. Later calls only
			// rebuild it for the current count.
			Paging = ObjectPaging.CreatePagingPanel(ScrollView.gameObject, Grid.gameObject, HelpContent,
			1, 10, LocalList.Count, 10, PagingCallBack);
		}
		else
			Paging.NowCreate(LocalList.Count);

		ScrollView.ResetPosition();

		SetContentScrollView();
		SetScrollPos();
	}

	void SetContentScrollView()
	{
		ContentScrollView.enabled = true;
		ContentScrollView.ResetPosition();
		// ResetPosition runs while the view is still enabled, so the text starts at the top.
		// Scrolling then stays on only when the label is taller than 460.
		ContentScrollView.enabled = (ContentLbl.height > 460) ? true : false;
	}

	void PagingCallBack(int idx, GameObject obj)
	{
		if (LocalList.Count > idx)
		{
			obj.SetActive(true);
			// The index is encoded in the name because onClickHelpSlot reads it back from there.
			obj.name = "HelpContent" + idx;
			obj.transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(LocalList[idx]).title;
			UIEventListener.Get(obj).onClick = onClickHelpSlot;
			// The highlight is chosen here, so the selection only appears once the pager builds
			// that slot.
			if (idx == SelectIdx)
			{
				SelectObj = obj;
				FocusBtn((uint)idx);
				obj.GetComponent<UISprite>().color = new Color32(255, 79, 0, 255);
			}
			else
			{
				obj.GetComponent<UISprite>().color = new Color32(137, 91, 70, 255);
			}
		}
		else
		{
			obj.SetActive(false);
		}
	}


	void onClickHelpSlot(GameObject oBtn)
	{
		uint idx = 0;
		// For example, "HelpContent3" becomes "3", so idx is 3. A name that fails to parse leaves
		// the selection unchanged.
		if (uint.TryParse(oBtn.name.Replace("HelpContent", string.Empty), out idx))
		{
			if (SelectObj != null) SelectObj.GetComponent<UISprite>().color = new Color32(137, 91, 70, 255);
			SelectObj = oBtn;
			SelectObj.GetComponent<UISprite>().color = new Color32(255, 79, 0, 255);
			FocusBtn(idx);
		}
	}


	/// <summary>
	/// _id must be below LocalList.Count, or the indexer throws.
	/// </summary>
	public void FocusBtn(uint _id)
	{
		SelectIdx = _id;

		ContentLbl.text = LowDataMgr.GetLocale(LocalList[(int)SelectIdx]).desc;
		SetContentScrollView();
	}


	const uint ScrollInterval = 55; // 슬롯 간격

	void SetScrollPos()
	{
		// For example, SelectIdx 5 gives 275 and the panel moves to -275. SelectIdx 10 gives 550,
		// which is capped at 460.
		float yPose = SelectIdx * ScrollInterval;

		// The SpringPanel is added only once, on the first call that finds it missing.
		if (!ScrollView.GetComponent<SpringPanel>())
		{
			ScrollView.gameObject.AddComponent<SpringPanel>();
			ScrollView.GetComponent<SpringPanel>().enabled = true;
			ScrollView.ResetPosition();
		}


		if (yPose > 460)
			ScrollView.SetPanelPos(new Vector2(0, -460));
		else
			ScrollView.SetPanelPos(new Vector2(0, -yPose));

		SpringPanel.Begin(ScrollView.gameObject, new Vector3(0, Mathf.Min(yPose, 460f), 0), 18f);
	}

}
