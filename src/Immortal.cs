using UnityEngine;

/// <summary>
/// A manager that lives for the whole run: created on first access of instance on its own
/// GameObject named after T, kept across scene loads, and created again if it was destroyed.
/// </summary>
public class Immortal<T> : MonoBehaviour where T : Immortal<T>
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
				_instance.Init();
			}
			return _instance;
		}
	}

	protected virtual void Init()
	{
	}
}
