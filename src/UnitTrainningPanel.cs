using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The training ground's screen: a row per hero. Train puts the hero in the building's next training slot, and
/// Complete takes a training hero's result from its slot (the slot number is the hero's place among the
/// building's trainings). Close goes back.
/// </summary>
public class UnitTrainningPanel : UIBasePanel
{
	const uint TrainingGround = 1041;

	public GameObject Grid;
	public GameObject RowPrefab;
	public GameObject CloseBtn;

	List<GameObject> rows = new List<GameObject>();

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(CloseBtn).onClick = (sender) => Immortal<UIMgr>.instance.Prev();
	}

	public override void LateInit()
	{
		base.LateInit();
		SetRows();
	}

	List<NetData.BuildTrainsData> Trainings()
	{
		return Immortal<NetData>.instance.BuildTrains.FindAll(t => t.building_id == TrainingGround);
	}

	void SetRows()
	{
		for (int i = 0; i < rows.Count; i++)
		{
			Destroy(rows[i]);
		}
		rows.Clear();

		List<NetData.BuildTrainsData> trainings = Trainings();
		foreach (NetData.UnitData unit in Immortal<NetData>.instance.GetUnitDatas().Values)
		{
			GameObject row = Instantiate(RowPrefab) as GameObject;
			row.name = "Unit_" + unit.pc_gsn;
			row.transform.parent = Grid.transform;
			row.transform.localScale = Vector3.one;
			row.SetActive(true);
			rows.Add(row);

			int slot = trainings.FindIndex(t => t.pc_gsn == unit.pc_gsn);
			Find<UILabel>(row.transform, "NameLbl").text = LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeInfo(unit.pc_id, unit.pc_awaken_type).stringId).title;
			Find<UILabel>(row.transform, "StateLbl").text = slot < 0 ? string.Empty : LowDataMgr.GetLocale(104103).title;

			GameObject train = Find(row.transform, "TrainBtn");
			GameObject complete = Find(row.transform, "CompleteBtn");
			train.SetActive(slot < 0);
			complete.SetActive(slot >= 0);

			uint gsn = unit.pc_gsn;
			UIEventListener.Get(train).onClick = (sender) =>
			{
				Singleton<WebSender>.instance.P_NPC_TRAINING(gsn, Trainings().Count, Done);
			};
			UIEventListener.Get(complete).onClick = (sender) =>
			{
				Singleton<WebSender>.instance.P_NPC_TRAINING_COMPLETE(Trainings().FindIndex(t => t.pc_gsn == gsn), Done);
			};
		}
		Grid.GetComponent<UIGrid>().repositionNow = true;
	}

	void Done(TinyJSON.Variant json)
	{
		if ((bool)json["success"] == false)
			return;

		SetRows();
	}
}
