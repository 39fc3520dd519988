// Stand-in for PathologicalGames' SpawnPool: spawns prefab instances, reusing despawned (deactivated) ones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

		readonly Dictionary<Transform, Transform> spawned = new Dictionary<Transform, Transform>();
		readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();

		public Transform group
		{
			get { return transform; }
		}

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name.Replace("Pool", "");
			PoolManager.Pools[poolName] = this;
		}

		void OnDestroy()
		{
			SpawnPool registered;
			if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this) PoolManager.Pools.Remove(poolName);
		}

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
		{
			Transform prefab;
			return prefabs.TryGetValue(prefabName, out prefab) ? Spawn(prefab, pos, rot, parent) : null;
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
		{
			if (!prefabs.ContainsKey(prefab.name)) prefabs[prefab.name] = prefab;

			List<Transform> free;
			if (!despawned.TryGetValue(prefab, out free)) despawned[prefab] = free = new List<Transform>();
			free.RemoveAll(t => t == null);

			Transform inst;
			if (free.Count > 0)
			{
				inst = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
			}
			else
			{
				inst = ((GameObject)Instantiate(prefab.gameObject)).transform;
			}

			inst.SetParent(parent != null ? parent : group);
			inst.position = pos;
			inst.rotation = rot;
			inst.gameObject.SetActive(true);
			spawned[inst] = prefab;
			return inst;
		}

		public bool IsSpawned(Transform instance)
		{
			return instance != null && spawned.ContainsKey(instance);
		}

		public void Despawn(Transform instance, Transform parent)
		{
			Transform prefab;
			if (instance == null || !spawned.TryGetValue(instance, out prefab)) return;
			spawned.Remove(instance);
			despawned[prefab].Add(instance);
			instance.gameObject.SetActive(false);
			instance.SetParent(parent);
		}

		public void DespawnAll()
		{
			foreach (Transform instance in new List<Transform>(spawned.Keys)) Despawn(instance, group);
		}
	}
}
