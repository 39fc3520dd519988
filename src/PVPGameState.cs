using UnityEngine;

/// <summary>
/// PvP state (its play comes with the PvP issue).
/// </summary>
public class PVPGameState : SceneStateBase
{
	public static bool IsMapLoad = false;
}
