using System;
using UnityEngine;

/// <summary>
/// One world boss of the select list: its name and level limit. Clicking passes the boss's stage
/// to the select callback; an entry without data shows as locked.
/// </summary>
public class WorldBossSelectListInPref : MonoBehaviour
{
	public UILabel NameLbl;
	public UILabel LevelLbl;
	public GameObject LockObj;

	public void UIUpdate(int idx, WorldBossLowData.DataInfo data, Action<uint> onSelect)
	{
		LockObj.SetActive(data == null);
		NameLbl.text = data != null ? LowDataMgr.GetLocale(data.stageString).title : string.Empty;
		LevelLbl.text = data != null ? data.requireMinLevel.ToString() : string.Empty;

		UIEventListener.Get(gameObject).onClick = delegate(GameObject go)
		{
			if (data != null && Immortal<NetData>.instance.UserLevel >= data.requireMinLevel)
				onSelect(data.worldbossStageId);
		};
	}
}
