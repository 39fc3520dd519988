using UnityEngine;

/// <summary>
/// The difficulties of the raid area chosen in RaidPanel, one button each; SelectRaidID is the raid
/// stage last chosen, read back by the ready and result screens. A difficulty opens at its
/// levelLimit, and a raid's only after its requireRaidId is cleared.
/// </summary>
public class RaidDiffList : ListBase<RaidPanel>
{
	public static uint SelectRaidID;

	public UIGrid Grid;
	public GameObject DiffPrefab;

	public override void ShowList(int type, params object[] args)
	{
		for (int i = Grid.transform.childCount - 1; i >= 0; i--)
			Destroy(Grid.transform.GetChild(i).gameObject);

		NetData netData = Immortal<NetData>.instance;
		if (netData.curRaidType == eRaidType.Secret)
		{
			foreach (RaidLowData.SecretDataInfo info in LowDataMgr.GetSecretRaidDataList())
			{
				if (info.areaType == type)
					AddDiff(info.id, info.level, info.stageString, info.levelLimit <= netData.UserLevel);
			}
		}
		else
		{
			foreach (RaidLowData.DataInfo info in LowDataMgr.GetRaidDataList())
			{
				if (info.areaType != type)
					continue;
				bool open = info.levelLimit <= netData.UserLevel
					&& (info.requireRaidId == 0 || netData.RaidClearList.Find(s => s.stage_id == info.requireRaidId) != null);
				AddDiff(info.id, info.level, info.stageString, open);
			}
		}
		Grid.repositionNow = true;
	}

	void AddDiff(uint raidId, byte level, uint stageString, bool open)
	{
		GameObject go = Instantiate(DiffPrefab) as GameObject;
		go.name = "Diff" + level;
		go.transform.parent = Grid.transform;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
		UIBasePanel.Find<UILabel>(go.transform, "NameLbl").text = LowDataMgr.GetLocale(stageString).title;
		UIBasePanel.Find(go.transform, "LockObj").SetActive(!open);
		UIEventListener.Get(go).onClick = delegate(GameObject sender)
		{
			if (open)
				parentPanel.OnSelectDiff(raidId);
		};
	}
}
