/*
 * Plain holder pairing a target unit with a position, with no behaviour.
 */
using UnityEngine;

public class ShowTargetData
{
	public Unit Targetunit;
	public Vector3 SetPos;
}
