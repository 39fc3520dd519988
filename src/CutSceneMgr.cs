using System;
using System.Collections.Generic;
using UnityEngine;

public enum CutSceneObjType
{
	Boss = 0,
	Wall = 1,
}

/// <summary>
/// Intro cut scenes of the boss modes: the loaded sequence and the scene objects it acts on,
/// keyed by slot (CutSceneObjType).
/// </summary>
public class CutSceneMgr
{
	public static Dictionary<int, GameObject> CutSceneEventDic = new Dictionary<int, GameObject>();

	// True while a cut scene plays.
	public static bool StartCheck;

	private static GameObject sequence;

	public static void LoadCutScene(string path)
	{
		CutSceneEventDic.Clear();
		StartCheck = false;

		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab != null)
			sequence = GameObject.Instantiate(prefab) as GameObject;
	}

	public static void AddCutSceneEventTarget(GameObject target, int slot)
	{
		CutSceneEventDic[slot] = target;
	}

	// Nothing plays the sequence on this host, so the scene ends on the next frame.
	public static void StartCutScene(Action endCallback)
	{
		StartCheck = true;
		TempCoroutine.instance.NextFrame(delegate() {
			StartCheck = false;
			if (sequence != null)
				GameObject.Destroy(sequence);
			sequence = null;

			if (endCallback != null)
				endCallback();
		});
	}
}
