using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The name boards over the town's buildings: one mark per structure with its name, level and
/// a tag for something waiting there. Opened on demand by the first structure that asks for a mark.
/// </summary>
public class BuildingBoardPanel : UIBasePanel
{
	static BuildingBoardPanel instance;

	// The board is opened on demand by the first caller that needs it.
	public static BuildingBoardPanel Instance
	{
		get
		{
			if (instance == null)
				UIMgr.Open("BuildingBoardPanel");
			return instance;
		}
	}

	// Template of one mark, copied for each structure.
	public GameObject NameMarkPrefab;
	public GameObject MarkRoot;

	Dictionary<StructureBase, Transform> NameMarkDic = new Dictionary<StructureBase, Transform>();

	void Awake()
	{
		instance = this;
	}

	public static Transform CreateStructureNameMark(StructureBase structure)
	{
		return Instance.CreateNameMark(structure);
	}

	Transform CreateNameMark(StructureBase structure)
	{
		Transform mark;
		if (!NameMarkDic.TryGetValue(structure, out mark))
		{
			GameObject go = Instantiate(NameMarkPrefab) as GameObject;
			mark = go.transform;
			mark.parent = MarkRoot.transform;
			mark.localScale = Vector3.one;
			NameMarkDic.Add(structure, mark);
		}
		mark.gameObject.SetActive(true);
		UpdateNameMark(structure, mark);
		return mark;
	}

	void UpdateNameMark(StructureBase structure, Transform mark)
	{
		mark.name = structure.netData != null ? "NameMark_" + structure.netData.building_id : "NameMark";

		UILabel nameLbl = Find<UILabel>(mark, "Name");
		UILabel levelLbl = Find<UILabel>(mark, "Level");
		if (structure.netData == null)
		{
			nameLbl.text = string.Empty;
			levelLbl.text = string.Empty;
		}
		else
		{
			BuildLowData.DataInfo data = LowDataMgr.GetBuildData(structure.netData.building_id);
			nameLbl.text = data != null ? LowDataMgr.GetLocale(data.stringId).title : string.Empty;
			levelLbl.text = "Lv." + structure.netData.building_level;
		}
		UpdateTag(structure, mark);
	}

	// The summon building (1021) is tagged while a free summon is waiting.
	void UpdateTag(StructureBase structure, Transform mark)
	{
		bool tag = structure.netData != null && structure.netData.building_id == 1021 && Immortal<NetData>.instance.NewFreeGacha;
		Find(mark, "Tag").SetActive(tag);
	}

	public static void AllUpdateTag()
	{
		if (instance == null)
			return;

		foreach (KeyValuePair<StructureBase, Transform> pair in Instance.NameMarkDic)
		{
			Instance.UpdateTag(pair.Key, pair.Value);
		}
	}

	public static void RemoveUI(StructureBase structure)
	{
		if (instance == null)
			return;

		Instance.RemoveNameMark(structure);
	}

	public void RemoveNameMark(StructureBase structure)
	{
		Transform mark;
		if (NameMarkDic.TryGetValue(structure, out mark))
		{
			NameMarkDic.Remove(structure);
			if (mark != null)
			{
				Destroy(mark.gameObject);
			}
		}
	}

	// Shows or hides the mark of one building.
	public void SetActive(bool active, uint buildId)
	{
		foreach (KeyValuePair<StructureBase, Transform> pair in NameMarkDic)
		{
			if (pair.Key.netData != null && pair.Key.netData.building_id == buildId)
			{
				pair.Value.gameObject.SetActive(active);
				if (active)
				{
					UpdateNameMark(pair.Key, pair.Value);
				}
			}
		}
	}

	// Shows or hides the whole board; withMarks also sets every single mark to the same state.
	public void AllActive(bool active, bool withMarks = false)
	{
		MarkRoot.SetActive(active);

		if (withMarks)
		{
			foreach (KeyValuePair<StructureBase, Transform> pair in NameMarkDic)
			{
				pair.Value.gameObject.SetActive(active);
			}
		}
	}

	public override void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
		base.OnDestroy();
	}
}
