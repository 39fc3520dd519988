using UnityEngine;

/// <summary>
/// One pointer event handed to input receivers: what happened and the ray under the pointer.
/// </summary>
public class POINTER_INFO
{
	public enum INPUT_EVENT
	{
		PRESS,
		DRAG,
		CLICK,
	}

	public INPUT_EVENT evt;
	public Ray ray;
}
