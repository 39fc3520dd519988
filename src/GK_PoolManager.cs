/*
 * Wraps the PathologicalGames PoolManager registry so callers can spawn, despawn and create pools
 * by name. Spawn looks up the pool by name and returns null when that pool, or in the string
 * overload the named prefab, is absent; it then applies the given local scale. The Transform
 * overload also clamps speed and passes it to NsEffectManager. Despawn finds the pool by name, by
 * searching every pool, or directly. CreatePool returns an existing pool or creates one parented
 * to this manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class GK_PoolManager : Immortal<GK_PoolManager>
{
	public Transform Spawn(string poolName, string prefabName, Vector3 spawnPos, Quaternion spawnRot, Transform parent, Vector3 scale, float speed = 1f)
	{
		PathologicalGames.SpawnPool pool;
		if (!PathologicalGames.PoolManager.Pools.TryGetValue(poolName, out pool))
		{
			return null;
		}

		if (!pool.prefabs.ContainsKey(prefabName))
		{
			return null;
		}

		Transform spawnTransform  = pool.Spawn(prefabName, spawnPos, spawnRot, parent);

		spawnTransform.localScale = scale;

		return spawnTransform;
	}

	public Transform Spawn(string poolName, Transform prefabTrans, Vector3 spawnPos, Quaternion spawnRot, Transform parent, Vector3 scale, float speed = 1f)
	{
		PathologicalGames.SpawnPool pool;
		if (!PathologicalGames.PoolManager.Pools.TryGetValue(poolName, out pool))
		{
			return null;
		}

		Transform spawnTransform = pool.Spawn(prefabTrans, spawnPos, spawnRot, parent);

		spawnTransform.localScale = scale;

		// Speed is clamped into 0.5 to 4 before effect playback is adjusted, so 10 becomes 4 and
		// 0.2 becomes 0.5.
		NsEffectManager.AdjustSpeedRuntime(spawnTransform.gameObject, Mathf.Clamp(speed, 0.5f, 4f));

		return spawnTransform;
	}
		
	public void Despawn(Transform target)
	{
		// Searches all registered pools for the one that spawned the target; a target that no pool
		// spawned is left untouched.
		foreach(KeyValuePair<string,PathologicalGames.SpawnPool> item in PathologicalGames.PoolManager.Pools)
		{
			if (item.Value.IsSpawned(target))
			{
				Despawn(item.Value, target);
			}
		}
	}

	public void Despawn(string poolName, Transform target)
	{
		PathologicalGames.SpawnPool pool;
		if (!PathologicalGames.PoolManager.Pools.TryGetValue(poolName, out pool))	
		{	
			return;
		}

		Despawn(pool, target);
	}

	public void Despawn(PathologicalGames.SpawnPool spawnPool, Transform target)
	{
		if (null == spawnPool || null == target)
		{
			return;
		}

		if (spawnPool.IsSpawned(target))
		{
			// On despawn the instance is reparented under the pool's own transform.
			spawnPool.Despawn(target, spawnPool.transform);
		}
	}

	public void AddPrefabPool()
	{

	}

	public PathologicalGames.SpawnPool CreatePool(string poolName)
	{
		PathologicalGames.SpawnPool pool;
		if (PathologicalGames.PoolManager.Pools.TryGetValue(poolName, out pool))
		{
			return pool;
		}

		pool = PathologicalGames.PoolManager.Pools.Create(poolName);
		// A new pool is parented under this manager so it moves with its hierarchy.
		pool.transform.SetParent(transform);

		return pool;
	}

	public bool DestroyPool(string poolName)
	{
		return PathologicalGames.PoolManager.Pools.Destroy(poolName);
	}
}
