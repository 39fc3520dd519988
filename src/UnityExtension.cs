using UnityEngine;

/// <summary>
/// Shortcuts on engine types used across the game code.
/// </summary>
public static class UnityExtension
{
	// Makes t a child of parent with a reset local position, rotation and scale.
	public static void AttachTo(this Transform t, Transform parent)
	{
		t.parent = parent;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}

	// Sets the world height.
	public static void SetY(this Transform t, float y)
	{
		Vector3 pos = t.position;
		pos.y = y;
		t.position = pos;
	}

	public static void SetLocalZ(this Transform t, float z)
	{
		Vector3 pos = t.localPosition;
		pos.z = z;
		t.localPosition = pos;
	}

	// The first transform named name in t's hierarchy (t included), searched depth first.
	public static Transform FindTransform(this Transform t, string name)
	{
		if (t.name == name)
			return t;

		for (int i = 0; i < t.childCount; i++)
		{
			Transform found = t.GetChild(i).FindTransform(name);
			if (found != null)
				return found;
		}
		return null;
	}

	public static void DestroyChildren(this Transform t, bool immediate)
	{
		for (int i = t.childCount - 1; i >= 0; i--)
		{
			if (immediate)
				Object.DestroyImmediate(t.GetChild(i).gameObject);
			else
				Object.Destroy(t.GetChild(i).gameObject);
		}
	}

	// The component T on the child at path, or null.
	public static T Find<T>(this Transform t, string path) where T : Component
	{
		Transform child = t.Find(path);
		return child == null ? null : child.GetComponent<T>();
	}
}
