using System;
using UnityEngine;

/// <summary>
/// The success of a chapter's last stage: opened with the stage id, the type-8 quest that stage
/// completes and the action to run once it is confirmed. It shows the quest's name and its
/// completion text; OK closes it and runs the action.
/// </summary>
public class StageSuccessPanel : UIBasePanel
{
	public UILabel TitleLbl;
	public UILabel MsgLbl;
	public GameObject OkBtn;

	private Action callBack;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(OkBtn).onClick = (sender) =>
		{
			Close();
			callBack();
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		LocaleLowData.QuestInfo quest = LowDataMgr.GetQuestLocale((uint)parameters[1]);
		callBack = (Action)parameters[2];

		TitleLbl.text = quest.questName;
		MsgLbl.text = quest.completeText;
	}
}
