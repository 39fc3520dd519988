using UnityEngine;

/// <summary>
/// The terms of service, opened from the account options.
/// </summary>
public class TermsPanel : UIBasePanel
{
	public UILabel TitleLbl;
	public GameObject CloseBtn;

	// The locale row of the title.
	protected virtual uint TitleId { get { return 8011; } }

	public override void Init()
	{
		base.Init();
		TitleLbl.text = LowDataMgr.GetLocale(TitleId).title;
		UIEventListener.Get(CloseBtn).onClick = delegate(GameObject sender)
		{
			Close();
		};
	}
}
