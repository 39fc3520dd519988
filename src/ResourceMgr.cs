using UnityEngine;

/// <summary>
/// Creates objects from the views under Resources. UI views sit under "UI/".
/// </summary>
public class ResourceMgr
{
	public static GameObject InstantiateUI(string uiPath)
	{
		GameObject prefab = Resources.Load("UI/" + uiPath) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("UI not found : UI/" + uiPath);
			return null;
		}
		return GameObject.Instantiate(prefab) as GameObject;
	}

	public static T InstAndGetComponent<T>(string path) where T : Component
	{
		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Resource not found : " + path);
			return null;
		}
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		return go.GetComponent<T>();
	}
}
