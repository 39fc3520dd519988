using UnityEngine;

/// <summary>
/// A hero's description from the collection. Opened with the unit id and, optionally, its awaken
/// state.
/// </summary>
public class AssessmentPanel : UIBasePanel
{
	public UILabel NameLbl;
	public UILabel DescLbl;
	public GameObject CollectionBtn;
	public GameObject CloseBtn;

	// Runs after the collection button has closed this panel.
	public System.Action CallGoCollection;
	// Runs after the close button has closed this panel.
	public System.Action PrevCallBack;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(CollectionBtn).onClick = (sender) =>
		{
			Close();

			if (CallGoCollection != null)
				CallGoCollection();
		};

		UIEventListener.Get(CloseBtn).onClick = (sender) =>
		{
			Close();

			if (PrevCallBack != null)
				PrevCallBack();
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		uint unitId = (uint)parameters[0];
		uint awaken = parameters.Length > 1 ? (uint)parameters[1] : 0;

		LocaleLowData.DataInfo locale = LowDataMgr.GetLocale(LowDataMgr.GetUnitGradeInfo(unitId, (int)awaken).stringId);
		NameLbl.text = locale.title;
		DescLbl.text = locale.desc;
	}
}
