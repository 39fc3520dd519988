/*
 * Mission tab that, on Init, sets its reward button caption from locale text and registers a click
 * handler on the button.
 */
using UnityEngine;

public class MyGuildMissionMenu : ListBase<MyGuildPanel>
{
	public UILabel MissionContentLbl;
	public UILabel AchieveConditionLbl;
	public UIButton RewardBtn;

	protected override void Init()
	{
		base.Init();
		UIBasePanel.Find<UILabel>(RewardBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5590u).title;
		UIEventListener.Get(RewardBtn.gameObject).onClick = delegate(GameObject sender)
		{
			
		};
	}
	public override void ShowList(int type, params object[] args)
	{
	}
}
