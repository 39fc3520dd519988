using UnityEngine;

/// <summary>
/// Single stage state (its play comes with the stage issue). lastSelectStageId is the stage last
/// entered.
/// </summary>
public class SingleGameState : SceneStateBase
{
	public static uint lastSelectStageId;
}
