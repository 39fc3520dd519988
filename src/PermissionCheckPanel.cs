using UnityEngine;
using System;

/// <summary>
/// Shown when the device refuses a permission the game needs; parameters[0] is the action that
/// checks again.
/// </summary>
public class PermissionCheckPanel : UIBasePanel
{
	public GameObject RetryBtn;

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(RetryBtn).onClick = delegate(GameObject sender)
		{
			Action retryAction = parameters[0] as Action;
			Close();
			retryAction();
		};
	}
}
