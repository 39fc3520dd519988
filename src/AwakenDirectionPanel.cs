using UnityEngine;

/// <summary>
/// The awaken direction screen, opened with the unit's id, gsn, awaken type and the direction
/// that led to it: it presents the unit that was awakened or made by a mix. OK closes it.
/// </summary>
public class AwakenDirectionPanel : UIBasePanel
{
	public enum DirectionState
	{
		Awaken,
		Mix,
	}

	public UILabel NameLbl;
	public UISprite StarSprite;
	public GameObject OkBtn;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(OkBtn).onClick = (sender) => Close();
	}

	public override void LateInit()
	{
		base.LateInit();

		uint pcId = (uint)parameters[0];
		int awaken = System.Convert.ToInt32(parameters[2]);
		UnitLowData.GradeInfo grade = LowDataMgr.GetUnitGradeInfo(pcId, awaken);
		NameLbl.text = LowDataMgr.GetLocale(grade.stringId).title;
		UIHelper.ChangeGradeSprite(StarSprite, grade.grade, 1f, awaken, 0);
	}
}
