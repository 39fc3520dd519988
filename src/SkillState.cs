using UnityEngine;

/// <summary>
/// The state a unit is in while it uses a skill.
/// </summary>
public class SkillState : UnitStateBase
{
	// True while a skill's camera event holds the camera.
	public static bool SkillCameraEvent;
}
