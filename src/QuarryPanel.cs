using UnityEngine;

/// <summary>
/// The quarry screen, opened for the player's own quarry, a target's or a revenge (the first
/// parameter). PlayRefreshDirection plays the refresh tweens of the target list.
/// </summary>
public class QuarryPanel : UIBasePanel
{
	public eQuarryType QuarryType;
	public UITweener[] RefreshTweens = new UITweener[0];

	public override void LateInit()
	{
		base.LateInit();
		if (parameters.Length > 0)
			QuarryType = (eQuarryType)parameters[0];
	}

	public void PlayRefreshDirection()
	{
		for (int i = 0; i < RefreshTweens.Length; i++)
		{
			RefreshTweens[i].ResetToBeginning();
			RefreshTweens[i].PlayForward();
		}
	}
}
