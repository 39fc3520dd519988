using UnityEngine;

/// <summary>
/// Holds the tabs found under it. FocusIndex is the focused tab's index in child order.
/// </summary>
public class UITabGroup : MonoBehaviour
{
	public int FocusIndex = 0;

	bool focused;

	// A group that nothing has focused by its start focuses the tab at FocusIndex, as a click on it would.
	void Start()
	{
		UITabbase[] tabs = GetComponentsInChildren<UITabbase>(true);
		if (!focused && FocusIndex < tabs.Length)
			SetFocus(tabs[FocusIndex], false);
	}

	/// <summary>
	/// Focuses tab and unfocuses the others. FocusIndex is set before the delegates run, so they
	/// can read it. With bSilent true no delegate runs.
	/// </summary>
	public void SetFocus(UITabbase tab, bool bSilent)
	{
		UITabbase[] tabs = GetComponentsInChildren<UITabbase>(true);
		focused = true;

		for (int i = 0; i < tabs.Length; i++)
		{
			if (tabs[i] == tab)
			{
				FocusIndex = i;
			}
		}

		if (bSilent)
			return;

		for (int i = 0; i < tabs.Length; i++)
		{
			if (tabs[i] == tab)
			{
				if (tabs[i].FocusOnDelegate != null)
					tabs[i].FocusOnDelegate(tabs[i]);
			}
			else if (tabs[i].FocusOffDelegate != null)
			{
				tabs[i].FocusOffDelegate(tabs[i]);
			}
		}
	}
}
