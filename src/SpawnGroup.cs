using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of spawn points (its ISpawner children) that spawn together; groupNo tags the units
/// they make.
/// </summary>
public class SpawnGroup : MonoBehaviour
{
	public enum eEvent
	{
		Spawned,
		Dead,
		AllDead,
	}

	public int groupNo;
	public GameObject mainAgent;
	public List<ISpawner> spawnerList = new List<ISpawner>();

	public virtual void Init(GameObject _mainAgent, bool preload = false)
	{
		mainAgent = _mainAgent;
		Ready(null);
		if (preload)
		{
			for (int i = 0; i < spawnerList.Count; i++)
				spawnerList[i].Preload();
		}
	}

	// Collects the spawners under this group and makes it their owner; the group waits disabled.
	public void Ready(object arg)
	{
		spawnerList.Clear();
		spawnerList.AddRange(GetComponentsInChildren<ISpawner>());
		for (int i = 0; i < spawnerList.Count; i++)
			spawnerList[i].Owner = this;
		enabled = false;
	}

	public void Execute()
	{
		for (int i = 0; i < spawnerList.Count; i++)
			spawnerList[i].Spawn();
	}

	protected virtual void OnEvent(object obj)
	{
	}
}
