using UnityEngine;
using System;

/// <summary>
/// One tab of a UITabGroup. The group calls FocusOnDelegate when the tab gains focus and
/// FocusOffDelegate when another tab takes it.
/// </summary>
public class UITabbase : MonoBehaviour
{
	public Action<UITabbase> FocusOnDelegate;
	public Action<UITabbase> FocusOffDelegate;
}
