using UnityEngine;

/// <summary>
/// Where the panel's item can be won: one row per stage, raid and secret raid listed in the
/// item's equipment data, each row's label the stage's name.
/// </summary>
public class EquipItemCourseMenu : ListBase<EquipItemPanel>
{
	public UIGrid Grid;
	public GameObject CourseSlot;

	public void ShowList()
	{
		ClearContents();

		EquipmentLowData.DataInfo data = LowDataMgr.GetEquipmentData(parentPanel.itemId);
		if (data == null)
			return;

		for (int i = 0; i < data.rewardStageId.list.Count; i++)
		{
			StageLowData.DataInfo stage = LowDataMgr.GetStage(uint.Parse(data.rewardStageId[i]));
			if (stage != null)
				AddRow(stage.stringId);
		}
		for (int i = 0; i < data.rewardRaidId.list.Count; i++)
		{
			RaidLowData.DataInfo raid = LowDataMgr.GetRaidData(uint.Parse(data.rewardRaidId[i]));
			if (raid != null)
				AddRow(raid.stageString);
		}
		for (int i = 0; i < data.rewardSecretId.list.Count; i++)
		{
			RaidLowData.SecretDataInfo secret = LowDataMgr.GetSecretRaidData(uint.Parse(data.rewardSecretId[i]));
			if (secret != null)
				AddRow(secret.stageString);
		}
		Grid.Reposition();
	}

	public new void ClearContents()
	{
		base.ClearContents();
	}

	void AddRow(uint stringId)
	{
		GameObject row = AddContents(CourseSlot, Grid.transform);
		row.GetComponentInChildren<UILabel>().text = LowDataMgr.GetLocale(stringId).title;
	}
}
