/*
 * Holds the app's storage paths and bundle version; SetInformation must run before the path
 * getters are read, or they log an error and return an empty string.
 */
using UnityEngine;

public class NativeManager : Immortal<NativeManager>
{
	private string appDataPath = string.Empty;
	public string AppDataPath
	{
		get
		{
			if (string.IsNullOrEmpty(appDataPath))
			{
				Debug.LogError ("AppDataPath not assigned!!!");
			}
			return appDataPath;
		}
	}

	private string appSDDataPath = string.Empty;
	public string AppSDDataPath
	{
		get
		{
			if (string.IsNullOrEmpty(appSDDataPath))
			{
				Debug.LogError ("AppSDDataPath not assigned!!!");
			}
			return appSDDataPath;
		}
	}

	private string bundleVersion = string.Empty;
	public string BundleVersion
	{
		get
		{
			// Only a warning here, since BundleVersion is filled through its setter by outside
			// code.
			if (string.IsNullOrEmpty(bundleVersion))
			{
				Debug.LogWarning ("BundleVersion not loaded!!!");
			}
			return bundleVersion;
		}
		set
		{
			bundleVersion = value;
		}
	}

	public void SetInformation()
	{
		appDataPath = Application.persistentDataPath;
		// The SD path gets the same persistent data path as AppDataPath.
		appSDDataPath = Application.persistentDataPath;

		if(GameDefine.TestMode){
			Debug.Log ("리소스파일 저장 경로 : " + AppDataPath);
		}
	}
}
