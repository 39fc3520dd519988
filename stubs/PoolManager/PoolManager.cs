// Stand-in for PathologicalGames' PoolManager and SpawnPoolsDict: the SpawnPools by name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict : Dictionary<string, SpawnPool>
	{
		public SpawnPool Create(string poolName)
		{
			var owner = new GameObject(poolName + "Pool");
			SpawnPool pool = owner.AddComponent<SpawnPool>();
			pool.poolName = poolName;
			this[poolName] = pool;
			return pool;
		}

		public bool Destroy(string poolName)
		{
			SpawnPool pool;
			if (!TryGetValue(poolName, out pool)) return false;
			Remove(poolName);
			Object.Destroy(pool.gameObject);
			return true;
		}
	}
}
