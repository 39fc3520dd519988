/*
 * Pairs a dodge direction with its measured distance so PvpAI can rank its two candidate sides.
 */
using UnityEngine;

internal class EvasionDisInfo
{
	public Vector3 Look;
	public float Dis;

	public EvasionDisInfo(Vector3 _Look, float _Dis)
	{
		Look = _Look;
		Dis = _Dis;
	}
}
