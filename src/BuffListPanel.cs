using UnityEngine;

/// <summary>
/// Row of buff icons over a unit's HUD slot, laid out by a UIGrid: at most maxCount icons,
/// lineCount to a line, growing to the left when bReverse is set (the target's side).
/// </summary>
public class BuffListPanel : MonoBehaviour
{
	Unit owner;
	UIGrid grid;

	public static BuffListPanel CreatePanel(Unit unit, Transform parent, Vector3 localPos, Vector3 localScale, bool bReverse, int maxCount, int lineCount)
	{
		GameObject go = new GameObject("BuffListPanel");
		go.layer = parent.gameObject.layer;
		go.transform.parent = parent;
		go.transform.localPosition = localPos;
		go.transform.localScale = localScale;
		go.transform.localRotation = Quaternion.identity;

		BuffListPanel panel = go.AddComponent<BuffListPanel>();
		panel.grid = go.AddComponent<UIGrid>();
		panel.Setup(unit, bReverse, maxCount, lineCount);
		return panel;
	}

	/// <summary>
	/// Follows another unit; the icons of the previous one are dropped.
	/// </summary>
	public void Setup(Unit unit, bool bReverse, int _maxCount, int lineCount)
	{
		owner = unit;

		grid.arrangement = UIGrid.Arrangement.Horizontal;
		grid.maxPerLine = lineCount;
		grid.cellWidth = bReverse ? -40f : 40f;
		grid.cellHeight = 40f;

		transform.DestroyChildren(false);
		grid.repositionNow = true;
	}
}
