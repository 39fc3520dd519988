using UnityEngine;

/// <summary>
/// The terms of service, opened from the account options.
/// </summary>
public class TermsPanel : UIBasePanel
{
	public UILabel TitleLbl;
	public GameObject CloseBtn;

	public override void Init()
	{
		base.Init();
		TitleLbl.text = LowDataMgr.GetLocale(8011).title;
		UIEventListener.Get(CloseBtn).onClick = delegate(GameObject sender)
		{
			Close();
		};
	}
}
