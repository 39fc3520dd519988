/*
 * Component exposing a SetStop(bool) method whose body performs no action.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public void SetStop(bool type)
	{
	}
}
