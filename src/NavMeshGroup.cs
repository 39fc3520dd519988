using UnityEngine;

/// <summary>
/// A stretch of a map's walkable path, placed on the map; end is the point where it ends.
/// </summary>
public class NavMeshGroup : MonoBehaviour
{
	public Transform end;
}
