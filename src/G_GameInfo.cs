using System;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// Static access to the game info of the running game mode and the helpers every mode shares.
/// </summary>
public class G_GameInfo
{
	// Set by GameInfoBase when a mode's game info is created.
	public static GameInfoBase _GameInfo;

	public static GameInfoBase GameInfo
	{
		get { return _GameInfo; }
	}

	public static GAME_MODE GameMode
	{
		get { return _GameInfo.GameMode; }
	}

	public static CharacterMgr CharacterMgr
	{
		get { return _GameInfo.characterMgr; }
	}

	public static PlayerController PlayerController
	{
		get { return _GameInfo.FindOwnerPlayerController(); }
	}

	public static SpawnPool EffectPool
	{
		get { return _GameInfo.effectPool; }
	}

	public static Transform SpawnEffect(string effectName, Vector3 pos, Quaternion rot)
	{
		Transform effect = Spawn(effectName, null);
		if (effect != null)
		{
			effect.position = pos;
			effect.rotation = rot;
		}
		return effect;
	}

	public static Transform SpawnEffect(string effectName, float speed, Transform target, Transform parent)
	{
		return SpawnEffect(effectName, speed, target, parent, Vector3.one, null);
	}

	public static Transform SpawnEffect(string effectName, float speed, Transform target, Transform parent, Vector3 scale)
	{
		return SpawnEffect(effectName, speed, target, parent, scale, null);
	}

	/// <summary>
	/// Spawns the effect at target (or the origin), under parent, scaled; callback gets the effect
	/// (null when it could not be loaded).
	/// </summary>
	public static Transform SpawnEffect(string effectName, float speed, Transform target, Transform parent, Vector3 scale, Action<Transform> callback)
	{
		Transform effect = Spawn(effectName, parent);
		if (effect != null)
		{
			effect.position = target != null ? target.position : Vector3.zero;
			effect.rotation = target != null ? target.rotation : Quaternion.identity;
			effect.localScale = scale;
		}

		if (callback != null)
			callback(effect);

		return effect;
	}

	public static void SpawnProjectTile(string effectName, Transform start, Action<GameObject> callback)
	{
		Transform effect = Spawn(effectName, null);
		if (effect != null)
		{
			effect.position = start.position;
			effect.rotation = start.rotation;
		}

		if (callback != null)
			callback(effect != null ? effect.gameObject : null);
	}

	// From the game's effect pool when there is one, else a plain copy of the effect.
	private static Transform Spawn(string effectName, Transform parent)
	{
		GameObject prefab = null;
		AssetbundleLoader.GetEffect(effectName, delegate(GameObject obj) { prefab = obj; });
		if (prefab == null)
			return null;

		if (_GameInfo != null && _GameInfo.effectPool != null)
			return _GameInfo.effectPool.Spawn(prefab.transform, prefab.transform.position, prefab.transform.rotation, parent);

		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		if (parent != null)
			go.transform.parent = parent;
		return go.transform;
	}
}
