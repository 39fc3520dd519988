using UnityEngine;

/// <summary>
/// Singleton&lt;T, U&gt;: a scene manager (MonoBehaviour) that manages objects of type U. instance is
/// the one in the scene, or a new GameObject named after T when there is none.
/// </summary>
public class Singleton<T, U> : MonoBehaviour where T : Singleton<T, U>
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
				{
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}
}
