using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A panel's opening event. It is live for Duration seconds after the panel is enabled; unit
/// models added meanwhile stay hidden until it ends, and then EndCallBack runs.
/// </summary>
public class UiOpenEvent : MonoBehaviour
{
	public float Duration = 0.3f;
	public bool Live = false;
	public System.Action EndCallBack;

	List<GameObject> units = new List<GameObject>();

	void OnEnable()
	{
		Live = true;
		StartCoroutine(Play());
	}

	IEnumerator Play()
	{
		yield return new WaitForSeconds(Duration);

		Live = false;
		for (int i = 0; i < units.Count; i++)
		{
			if (units[i] != null)
				units[i].SetActive(true);
		}
		units.Clear();

		if (EndCallBack != null)
			EndCallBack();
	}

	public void AddUnits(GameObject unit)
	{
		if (Live == false)
			return;

		unit.SetActive(false);
		units.Add(unit);
	}

	public void AddUnits(Transform unit)
	{
		AddUnits(unit.gameObject);
	}
}
