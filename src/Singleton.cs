using System;

/// <summary>
/// A plain class created once, on first access of instance. The constructor may be private.
/// </summary>
public class Singleton<T> where T : class
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)Activator.CreateInstance(typeof(T), true);
			}
			return _instance;
		}
	}
}
