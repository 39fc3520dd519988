using UnityEngine;

/// <summary>
/// Marks a team's spawn wall on a pvp map (the map's Wall_TEAM1 and Wall_TEAM2 objects).
/// </summary>
public class SpawnWall : MonoBehaviour
{
}
