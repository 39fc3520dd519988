using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Row of the buff icons of a unit's HUD slot, laid out by a UIGrid: at most maxCount icons,
/// lineCount to a line, growing to the left when bReverse is set (the target's side).
/// </summary>
public class BuffListPanel : MonoBehaviour
{
	Unit owner;
	UIGrid grid;
	int maxCount;
	List<UnitBuff> shown = new List<UnitBuff>();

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
		maxCount = _maxCount;
		shown.Clear();

		grid.arrangement = UIGrid.Arrangement.Horizontal;
		grid.maxPerLine = lineCount;
		grid.cellWidth = bReverse ? -40f : 40f;
		grid.cellHeight = 40f;

		transform.DestroyChildren(false);
		grid.repositionNow = true;
	}

	// One icon per buff on the owner (its buff row's icon), with the seconds it has left.
	void Update()
	{
		int count = owner != null && owner.CharInfo != null ? System.Math.Min(maxCount, owner.CharInfo.Buffs.Count) : 0;
		List<UnitBuff> buffs = count > 0 ? owner.CharInfo.Buffs.GetRange(0, count) : new List<UnitBuff>();
		if (!buffs.SequenceEqual(shown))
		{
			transform.DestroyChildren(true);
			for (int i = 0; i < count; i++)
			{
				GameObject icon = new GameObject(owner.CharInfo.Buffs[i].Info.icon);
				icon.layer = gameObject.layer;
				icon.transform.parent = transform;
				icon.AddComponent<UISprite>().spriteName = owner.CharInfo.Buffs[i].Info.icon;
				GameObject time = new GameObject("Time");
				time.transform.parent = icon.transform;
				time.AddComponent<UILabel>();
			}
			shown = buffs;
			grid.repositionNow = true;
		}

		for (int i = 0; i < count; i++)
		{
			float left = owner.CharInfo.Buffs[i].EndTime - Time.time;
			transform.GetChild(i).GetComponentInChildren<UILabel>().text = Mathf.CeilToInt(System.Math.Max(0f, left)).ToString();
		}
	}
}
