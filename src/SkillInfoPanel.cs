/*
 * Shows the actions of one skill in up to four fixed display groups. Init collects the groups
 * under Center, then LateInit reads the skill index from the panel's first parameter and SetData
 * fills or hides each group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillInfoPanel : UIBasePanel
{
	uint SelectIdx = 0;
	List<GameObject> Groups = new List<GameObject>();
	public override void Init()
	{
		base.Init();
		Groups.Add(Find(transform, "Center/SkillListObj_1"));
		Groups.Add(Find(transform, "Center/SkillListObj_2"));
		Groups.Add(Find(transform, "Center/SkillListObj_3"));
		Groups.Add(Find(transform, "Center/SkillListObj_4"));
	}

	public override void LateInit()
	{
		base.LateInit();
		// Depends on Init having already filled Groups, since SetData reads them right away.
		SelectIdx = (uint)parameters[0];
		SetData();
	}

	void SetData()
	{
		List<SkillTablesLowData.ActionInfo> infos = LowDataMgr.GetSkillActions(SelectIdx, 6, false);
		for (int i = 0; i < Groups.Count; i++)
		{
			// For example, three returned actions fill groups 0 to 2 and hide group 3; any actions
			// past the fourth are not shown.
			if (i < infos.Count)
			{
				Groups[i].SetActive(true);
				Find<UISprite>(Groups[i].transform, "Sprite").spriteName = infos[i].icon;
				Find<UILabel>(Groups[i].transform, "NameLabel").text = LowDataMgr.GetLocale(infos[i].name).title;
				Find<UILabel>(Groups[i].transform, "InfoLabel").text = LowDataMgr.GetLocale(infos[i].name).desc;
			}
			else
			{
				Groups[i].SetActive(false);
			}
		}
	}

	public void SetPos(Vector3 pos)
	{
		Find(transform, "Center").transform.localPosition = pos;
	}
}
