using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The spawn groups of a map, found under this object.
/// </summary>
public class SpawnController : MonoBehaviour
{
	public GameObject mainAgent;

	public void Init(GameObject _mainAgent)
	{
		mainAgent = _mainAgent;
		List<SpawnGroup> groups = GetList<SpawnGroup>();
		for (int i = 0; i < groups.Count; i++)
			groups[i].Init(_mainAgent);
	}

	public List<T> GetList<T>() where T : Component
	{
		return new List<T>(GetComponentsInChildren<T>());
	}
}
