using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a long list in a scroll view with a fixed pool of objects made from one prefab. Each
/// pooled object is handed to the callback with the index of the entry it now shows; as the view
/// scrolls, the objects that leave it are moved and handed out again with new indexes.
/// </summary>
public class ObjectPaging : MonoBehaviour
{
	public enum eScrollType
	{
		Horizontal,
		Vertical,
	}

	GameObject grid;
	GameObject prefab;
	int lineCount;		// entries per line
	int createCount;	// pooled objects
	int totalCount;
	float spacing;
	System.Action<int, GameObject> callback;
	eScrollType scrollType;

	UIPanel panel;
	List<GameObject> pool = new List<GameObject>();
	int firstLine = 0;

	public static ObjectPaging CreatePagingPanel(GameObject scrollView, GameObject grid, GameObject prefab, int lineCount, int createCount,
												 int totalCount, float spacing, System.Action<int, GameObject> callback,
												 eScrollType scrollType = eScrollType.Vertical, bool notScroll = false)
	{
		ObjectPaging paging = scrollView.AddComponent<ObjectPaging>();
		paging.grid = grid;
		paging.prefab = prefab;
		paging.lineCount = lineCount;
		paging.createCount = createCount;
		paging.spacing = spacing;
		paging.callback = callback;
		paging.scrollType = scrollType;
		paging.panel = scrollView.GetComponent<UIPanel>();

		UIScrollView view = scrollView.GetComponent<UIScrollView>();
		if (view != null && notScroll)
			view.enabled = false;

		paging.NowCreate(totalCount);
		return paging;
	}

	// Size of one entry along and across the scroll direction: the grid's cell plus the spacing.
	float LineSize()
	{
		UIGrid uiGrid = grid.GetComponent<UIGrid>();
		float cell = 0f;
		if (uiGrid != null)
			cell = scrollType == eScrollType.Vertical ? uiGrid.cellHeight : uiGrid.cellWidth;
		return cell + spacing;
	}

	float CellSize()
	{
		UIGrid uiGrid = grid.GetComponent<UIGrid>();
		float cell = 0f;
		if (uiGrid != null)
			cell = scrollType == eScrollType.Vertical ? uiGrid.cellWidth : uiGrid.cellHeight;
		return cell + spacing;
	}

	// Rebuilds the pool for count entries, keeping the current scroll line.
	public void NowCreate(int count)
	{
		totalCount = count;

		while (pool.Count < createCount)
		{
			GameObject go = Instantiate(prefab) as GameObject;
			go.transform.parent = grid.transform;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.SetActive(true);
			pool.Add(go);
		}

		int maxFirst = MaxFirstLine();
		firstLine = System.Math.Min(firstLine, maxFirst);
		Refresh();
	}

	// Rebuilds the pool for count entries from the first line.
	public void NowCreate3(int count)
	{
		firstLine = 0;
		NowCreate(count);
	}

	// The last first line that still fills the pool.
	int MaxFirstLine()
	{
		int lines = (totalCount + lineCount - 1) / lineCount;
		int poolLines = (createCount + lineCount - 1) / lineCount;
		return System.Math.Max(0, lines - poolLines);
	}

	void Refresh()
	{
		for (int i = 0; i < pool.Count; i++)
		{
			int idx = firstLine * lineCount + i;
			Place(pool[i], idx);
			callback(idx, pool[i]);
		}
	}

	void Place(GameObject go, int idx)
	{
		float along = (idx / lineCount) * LineSize();
		float across = (idx % lineCount) * CellSize();
		if (scrollType == eScrollType.Vertical)
			go.transform.localPosition = new Vector3(across, -along, 0f);
		else
			go.transform.localPosition = new Vector3(along, -across, 0f);
	}

	void Update()
	{
		if (panel == null || pool.Count == 0)
			return;

		float size = LineSize();
		if (size <= 0f)
			return;

		// How far the view has scrolled, in lines.
		float offset = scrollType == eScrollType.Vertical ? -panel.clipOffset.y : panel.clipOffset.x;
		int maxFirst = MaxFirstLine();
		int line = System.Math.Max(0, System.Math.Min((int)System.Math.Floor(offset / size), maxFirst));
		if (line != firstLine)
		{
			firstLine = line;
			Refresh();
		}
	}
}
