using UnityEngine;

/// <summary>
/// A trap's place on a map; TrapSpawnID is its trap table id. Spawn sets up the trap on this object.
/// </summary>
public class TrapSpawner : MonoBehaviour
{
	public int TrapSpawnID;

	public void Spawn(TrapLowData.DataInfo data)
	{
		TrapBase trap = GetComponentInChildren<TrapBase>();
		if (trap == null)
			trap = gameObject.AddComponent<TrapBase>();

		trap.Setup(data);
	}
}
