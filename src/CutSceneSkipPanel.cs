/*
 * Runs a one-shot skip callback from the skip button, from a countdown while
 * RaidGameInfo.AutoStartActive is set, or from Prev, which also closes the panel.
 */
using System;
using UnityEngine;

public class CutSceneSkipPanel : UIBasePanel
{
	public GameObject SkipButton;
	public Action SkipCallBack;

	private bool Live;
	/// <summary>
	/// Seconds counted down only while Live and auto-start hold.
	/// </summary>
	private float AutoSkipDelay = 2f;

	public override void Init()
	{
		UIEventListener.Get(SkipButton).onClick = delegate
		{
			if (SkipCallBack != null)
			{
				SkipCallBack();
			}
			SkipCallBack = null;
		};
		Live = false;
		base.Init();
	}

	public override void LateInit()
	{
		base.LateInit();
		// Update ignores the countdown until LateInit has run.
		Live = true;
	}

	private void Update()
	{
		if (!Live)
			return;

		if (RaidGameInfo.AutoStartActive)
		{
			AutoSkipDelay -= Time.deltaTime;
			if (AutoSkipDelay <= 0f)
			{
				if (SkipCallBack != null)
				{
					SkipCallBack();
				}
				SkipCallBack = null;
				Live = false;
			}
		}
	}

	public override PrevReturnType Prev()
	{
		if (SkipCallBack != null)
		{
			SkipCallBack();
		}
		SkipCallBack = null;
		Live = false;

		Close();

		return PrevReturnType.Not;
	}
}
