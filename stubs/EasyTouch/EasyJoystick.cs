// Stand-in for EasyTouch's EasyJoystick: holds whether the joystick is shown.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public bool visible = true;
}
