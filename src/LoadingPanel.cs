using UnityEngine;

/// <summary>
/// Loading screen: what is being loaded and how far it has got.
/// </summary>
public class LoadingPanel : UIBasePanel
{
	public UILabel DescLbl;
	public UILabel PercentLbl;
	public UISlider ProgressBar;

	public void Show(bool show)
	{
		gameObject.SetActive(show);
		if (show)
		{
			SetLoadingInfo(string.Empty, 0f);
		}
	}

	/// <summary>
	/// ratio runs from 0 to 1; 0.5 shows as "50%".
	/// </summary>
	public void SetLoadingInfo(string desc, float ratio)
	{
		DescLbl.text = desc;
		PercentLbl.text = (int)(ratio * 100f) + "%";
		ProgressBar.value = ratio;
	}
}
