/*
 * Cells are pooled: UpdateAllCellData only ever creates cells and never destroys them. Shrinking
 * the item list hides the surplus cells, and later growth reactivates them before making new ones.
 * m_itemList and m_cellList share indices, so item i always goes to cell i.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid of cells made from CellPrefab, one per added item. UpdateAllCellData makes the cells the
/// items need, hands each its item and lays them out in lines of maxPerLine (0: one line).
/// </summary>
public class FreeScrollGrid : MonoBehaviour
{
	public GameObject CellPrefab;
	public UIGrid.Arrangement arrangement = UIGrid.Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public List<FreeScrollViewCell> m_cellList = new List<FreeScrollViewCell>();
	List<FreeCellData> m_itemList = new List<FreeCellData>();

	public void AddItem(FreeCellData item, bool update = true)
	{
		m_itemList.Add(item);
		// Passing false lets a caller add many items and lay them out once, as
		// ChattingPanel.SetBlackList does.
		if (update)
			UpdateAllCellData();
	}

	public void ClearItem(bool resetPosition = false)
	{
		m_itemList.Clear();
		UpdateAllCellData(resetPosition);
	}

	public void UpdateAllCellData(bool resetPosition = false)
	{
		while (m_cellList.Count < m_itemList.Count)
		{
			GameObject go = Instantiate(CellPrefab) as GameObject;
			go.name = CellPrefab.name + m_cellList.Count;
			go.transform.parent = transform;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			m_cellList.Add(go.GetComponent<FreeScrollViewCell>());
		}

		for (int i = 0; i < m_cellList.Count; i++)
		{
			GameObject go = m_cellList[i].gameObject;
			if (i < m_itemList.Count)
			{
				go.SetActive(true);
				go.transform.localPosition = CellPosition(i);
				m_cellList[i].UpdateData(m_itemList[i]);
			}
			else
			{
				go.SetActive(false);
			}
		}

		if (resetPosition)
		{
			UIScrollView view = GetComponentInParent<UIScrollView>();
			if (view != null)
				view.ResetPosition();
		}
	}

	Vector3 CellPosition(int index)
	{
		int line = maxPerLine > 0 ? index / maxPerLine : 0;
		int pos = maxPerLine > 0 ? index % maxPerLine : index;
		if (arrangement == UIGrid.Arrangement.Horizontal)
			return new Vector3(pos * cellWidth, -line * cellHeight, 0f);
		return new Vector3(line * cellWidth, -pos * cellHeight, 0f);
	}
}
