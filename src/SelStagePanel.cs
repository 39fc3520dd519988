using UnityEngine;

/// <summary>
/// Stage list of one map, opened by MapSelectPanel with the map index, the callback that unlocks
/// the maps when this panel closes and whether to go straight on to the stage last entered. Map
/// idx holds the stages (idx + 1) * 100 + n (plus 30000 on level 2) that the table has; a stage is
/// locked until the stage it requires is cleared. Choosing a stage opens its ready screen.
/// SingleLevelCallback lets the map list redraw when the difficulty changes here.
/// </summary>
public class SelStagePanel : UIBasePanel
{
	public System.Action SingleLevelCallback;

	public UIGrid Grid;
	public GameObject StagePrefab;
	public GameObject CloseBtn;

	public override void Init()
	{
		base.Init();

		StagePrefab.SetActive(false);
		UIEventListener.Get(CloseBtn).onClick = (sender) =>
		{
			Close();
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		int mapIdx = (int)parameters[0];
		EventDelegate.Set(onClose, (EventDelegate.Callback)parameters[1]);

		uint firstStageId = (uint)((mapIdx + 1) * 100 + 1);
		if (Immortal<NetData>.instance.SingleStageLevel == 2)
			firstStageId += 30000;

		Grid.transform.DestroyChildren(true);
		for (uint stageId = firstStageId; LowDataMgr.GetStage(stageId) != null; stageId++)
			AddStage(mapIdx, LowDataMgr.GetStage(stageId));
		Grid.Reposition();

		string lastStageKey = Immortal<NetData>.instance.Nickname + "_LastStageIdx";
		if ((bool)parameters[2] && PlayerPrefs.HasKey(lastStageKey))
			OpenReady(mapIdx, (uint)PlayerPrefs.GetInt(lastStageKey));
	}

	void AddStage(int mapIdx, StageLowData.DataInfo stage)
	{
		NetData.StageData clear = Immortal<NetData>.instance.StageClearList.Find(data => data.stage_id == stage.stageId);
		bool locked = stage.requireStageId != 0
			&& Immortal<NetData>.instance.StageClearList.Find(data => data.stage_id == stage.requireStageId && data.clear_rank > 0) == null;

		GameObject row = Instantiate(StagePrefab) as GameObject;
		row.transform.parent = Grid.transform;
		row.transform.localScale = Vector3.one;
		row.name = "Stage" + stage.stageId;
		row.SetActive(true);
		Find<UILabel>(row.transform, "Name").text = LowDataMgr.GetLocale(stage.stringId).title;
		Find<UILabel>(row.transform, "Star").text = (clear != null ? clear.clear_rank : 0) + "/3";
		Find(row.transform, "Lock").SetActive(locked);

		UIEventListener.Get(row).onClick = (sender) =>
		{
			if (locked)
			{
				Immortal<UIMgr>.instance.OpenToastPanel("아직 오픈되지 않았습니다.");
				return;
			}
			OpenReady(mapIdx, stage.stageId);
		};
	}

	// The map and stage are kept for MapSelectPanel's last-stage button.
	void OpenReady(int mapIdx, uint stageId)
	{
		PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "_LastMapIdx", mapIdx);
		PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "_LastStageIdx", (int)stageId);
		UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.Single, stageId);
	}
}
