using System.Collections.Generic;
using UnityEngine;

public partial class UIMgr
{
	// Where the camera looks for a building's purchase event: the building's position and angle,
	// and the quest for creating that building (null when there is none).
	void GetBuildInfo(int buildId, out Vector3 pos, out Vector3 qua, out QuestLowData.DataInfo questInfo)
	{
		GetUpgradeBuildInfo(buildId, out pos, out qua);

		questInfo = null;
		Dictionary<uint, QuestLowData.DataInfo> datas = LowDataMgr.GetQuestDatas();
		foreach (QuestLowData.DataInfo data in datas.Values)
		{
			if (data.flagType == (int)eQuestType.CreateBuilding && data.flagValue01 == (uint)buildId)
			{
				questInfo = data;
				break;
			}
		}
	}

	// Where the camera looks for a building's upgrade event: the building's position and angle.
	void GetUpgradeBuildInfo(int buildId, out Vector3 pos, out Vector3 qua)
	{
		Transform build = Singleton<StructureMgr, StructureBase>.instance.CreateBuildDic[(uint)buildId].obj.transform;
		pos = build.position;
		qua = build.eulerAngles;
	}
}
