using UnityEngine;

/// <summary>
/// The quarry screen. PlayRefreshDirection plays the refresh tweens of the target list.
/// </summary>
public class QuarryPanel : UIBasePanel
{
	public UITweener[] RefreshTweens = new UITweener[0];

	public void PlayRefreshDirection()
	{
		for (int i = 0; i < RefreshTweens.Length; i++)
		{
			RefreshTweens[i].ResetToBeginning();
			RefreshTweens[i].PlayForward();
		}
	}
}
