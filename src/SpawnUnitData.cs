/*
 * Plain holder of an index, a first object and a spawned unit object.
 */
using UnityEngine;

public class SpawnUnitData 
{
	public int idx;
	public GameObject FirstObj;
	public GameObject SpawnUnit;
}
