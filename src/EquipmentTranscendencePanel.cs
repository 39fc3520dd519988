using UnityEngine;

/// <summary>
/// Equipment transcendence screen. TranscendSuccess holds whether the last transcend reply was a
/// forced success.
/// </summary>
public class EquipmentTranscendencePanel : UIBasePanel
{
	public static bool TranscendSuccess = false;
}
