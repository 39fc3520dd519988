using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit's model: the model object, the root its dummies are searched under, its scale and the
/// dummy buff effects attach to. Dummies found by name are cached.
/// </summary>
public class UnitModelObject
{
	public GameObject Main;
	public Transform Transform;
	public Vector3 ScaleVec3 = Vector3.one;
	public GameObject BuffDummyObj;

	private Dictionary<string, Transform> dummies = new Dictionary<string, Transform>();

	public void Init(GameObject main, GameObject root, float scale)
	{
		Main = main;
		Transform = root.transform;
		ScaleVec3 = Vector3.one * scale;
		// Models here carry no buff dummy, so buff effects sit on the model itself.
		BuffDummyObj = main;
		dummies.Clear();
	}

	// Finds the named dummy under from (the model root when null).
	public Transform FindAndCaching(string name, Transform from)
	{
		Transform found;
		if (dummies.TryGetValue(name, out found) && found != null)
			return found;

		found = (from != null ? from : Transform).FindTransform(name);
		if (found != null)
			dummies[name] = found;
		return found;
	}
}
