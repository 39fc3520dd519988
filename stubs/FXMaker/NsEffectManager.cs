// Stand-in for FXMaker's NsEffectManager: effects are not played, so a speed change has nothing to adjust.
using UnityEngine;

public static class NsEffectManager
{
	public static void AdjustSpeedRuntime(GameObject target, float speedRate)
	{
	}
}
