using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that is not a MonoBehaviour (delayed calls, Task).
/// </summary>
public class TempCoroutine : Immortal<TempCoroutine>
{
	// Calls action after delay seconds.
	public void FrameDelay(float delay, Action action)
	{
		StartCoroutine(DelayCo(delay, action));
	}

	// Calls action on the next frame.
	public void NextFrame(Action action)
	{
		StartCoroutine(NextFrameCo(action));
	}

	private IEnumerator DelayCo(float delay, Action action)
	{
		yield return new WaitForSeconds(delay);
		action();
	}

	private IEnumerator NextFrameCo(Action action)
	{
		yield return null;
		action();
	}
}
