using System.Collections;
using UnityEngine;

/// <summary>
/// A coroutine started from code that is not a MonoBehaviour; it runs on TempCoroutine and can be stopped.
/// </summary>
public class Task
{
	private Coroutine coroutine;

	public Task(IEnumerator c, bool autoStart = true)
	{
		if (autoStart)
		{
			coroutine = TempCoroutine.instance.StartCoroutine(c);
		}
	}

	public void Stop()
	{
		if (coroutine != null)
		{
			TempCoroutine.instance.StopCoroutine(coroutine);
			coroutine = null;
		}
	}
}
