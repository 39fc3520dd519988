using UnityEngine;

/// <summary>
/// The mission screen (UIMgr.GoToMission): one PieceEventContent row per quest of the table that is
/// on today (DayCheck), with its progress or its reward button. A reward taken hides its row.
/// </summary>
public class MissionPanel : UIBasePanel
{
	public GameObject CloseBtn;
	public UIGrid Grid;
	public PieceEventContent RowPrefab;

	public override void Init()
	{
		base.Init();

		RowPrefab.gameObject.SetActive(false);

		UIEventListener.Get(CloseBtn).onClick = (sender) => { Immortal<UIMgr>.instance.Prev(1); };
	}

	public override void LateInit()
	{
		base.LateInit();

		Grid.transform.DestroyChildren(true);
		int slot = 0;
		foreach (QuestLowData.DataInfo data in LowDataMgr.GetQuestDatas().Values)
		{
			if (!MissionManager.DayCheck(data))
				continue;

			GameObject row = Instantiate(RowPrefab.gameObject) as GameObject;
			row.transform.parent = Grid.transform;
			row.transform.localScale = Vector3.one;
			row.name = "Quest" + data.questId;
			row.SetActive(true);
			row.GetComponent<PieceEventContent>().Init(data, slot++, (System.Action)(() => { Grid.Reposition(); }));
		}
		Grid.Reposition();
	}
}
