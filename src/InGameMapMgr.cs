using UnityEngine;
using System;

/// <summary>
/// Loads a map from its asset bundle and places an instance of it in the scene.
/// </summary>
public class InGameMapMgr : Immortal<InGameMapMgr>
{
	/// <summary>
	/// The callback gets the placed map, or null when the bundle gave no asset. The other
	/// arguments only set up rendering (layer, lightmaps); nothing is drawn on this host.
	/// </summary>
	public void LoadMap(string mapName, int layer, string lightmaps, Action<GameObject> callback, bool isTown)
	{
		AssetbundleLoader.AssetLoad(AssetbundleLoader.CreateSuffixForPlatform(mapName, ".assetbundle"), (GameObject asset) =>
		{
			GameObject map = null;
			if (asset != null)
			{
				map = Instantiate(asset) as GameObject;
				map.name = mapName;
			}
			callback(map);
		});
	}
}
