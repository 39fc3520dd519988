// Stand-in for FXMaker's FxMakerPoolItem: ManualDespawn returns the effect to the SpawnPool that spawned it, else deactivates it.
using PathologicalGames;
using UnityEngine;

public class FxMakerPoolItem : MonoBehaviour
{
	public void ManualDespawn()
	{
		foreach (SpawnPool pool in PoolManager.Pools.Values)
		{
			if (pool.IsSpawned(transform))
			{
				pool.Despawn(transform, pool.group);
				return;
			}
		}
		gameObject.SetActive(false);
	}
}
