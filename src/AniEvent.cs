using System;
using UnityEngine;

/// <summary>
/// Receives the sound events of an object's clips and hands each sound id to callBack.
/// </summary>
public class AniEvent : MonoBehaviour
{
	public Action<int> callBack;

	public void PlaySound(int soundID)
	{
		if (callBack != null)
			callBack(soundID);
	}
}
