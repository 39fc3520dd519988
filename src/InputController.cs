using UnityEngine;

/// <summary>
/// A player unit's input: the facing the joystick asks for (identity while the stick is released).
/// </summary>
public class InputController
{
	public Quaternion RotationFromJoyStick = Quaternion.identity;
}
