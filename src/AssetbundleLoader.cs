using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the game's downloaded assets by name and keeps what it loaded until the lists are
/// cleared. The name lists (which downloaded file holds which asset) are built once after a
/// download and saved encrypted under AppDataPath.
/// On this host the assets are the views under Resources/Assetbundle (bundles, by base name)
/// and Resources/Effect, Sound, Texture (by asset name); one with no view is a blank object, as
/// missing art is blank. The downloaded files carry no clips, so no animation clip is added.
/// </summary>
public class AssetbundleLoader
{
	// Asset name -> downloaded file that holds it, per kind.
	public static Dictionary<string, string> AnimJsonDic = new Dictionary<string, string>();
	public static Dictionary<string, string> SoundJsonDic = new Dictionary<string, string>();
	public static Dictionary<string, string> EffectJsonDic = new Dictionary<string, string>();
	public static Dictionary<string, string> ProjectTileJsonDic = new Dictionary<string, string>();
	public static Dictionary<string, string> TrapJsonDic = new Dictionary<string, string>();

	public static bool atlasDone = false;

	// Loaded assets by name; the disposable ones go when ClearDisposableAssetList runs.
	static Dictionary<string, Object> assetList = new Dictionary<string, Object>();
	static List<string> disposableList = new List<string>();
	static GameObject blankRoot;

	public static void Setup()
	{
		assetList.Clear();
		disposableList.Clear();
		atlasDone = false;
	}

	static string PlatformName
	{
		get { return GameDefine.MaketType == eMaketType.IOS ? "ios" : "android"; }
	}

	public static string CreateSuffixForPlatform(string name, string suffix = ".assetbundle")
	{
		return name + "_" + PlatformName + suffix;
	}

	#region Load

	// The asset at path, or a blank object named after it when there is no view.
	static Object Load(string path, System.Type type)
	{
		Object asset = Resources.Load(path, type);
		if (asset != null || type != typeof(GameObject))
			return asset;

		if (blankRoot == null)
		{
			blankRoot = new GameObject("AssetbundleLoader");
			blankRoot.SetActive(false);
			Object.DontDestroyOnLoad(blankRoot);
		}
		GameObject blank = new GameObject(Path.GetFileName(path));
		blank.transform.parent = blankRoot.transform;
		return blank;
	}

	static Object GetAsset(string key, string path, System.Type type, bool disposable)
	{
		Object asset;
		if (!assetList.TryGetValue(key, out asset) || asset == null)
		{
			asset = Load(path, type);
			assetList[key] = asset;
			if (disposable && !disposableList.Contains(key))
				disposableList.Add(key);
		}
		return asset;
	}

	// Loads a bundle by its platform name (see CreateSuffixForPlatform). checkOutList puts it in
	// the disposable list.
	public static void AssetLoad(string bundleName, System.Action<GameObject> callback, uint id = 0, bool async = false, bool checkOutList = false)
	{
		string baseName = bundleName;
		int cut = baseName.LastIndexOf("_" + PlatformName);
		if (cut > 0)
			baseName = baseName.Substring(0, cut);

		callback(GetAsset(bundleName, "Assetbundle/" + baseName, typeof(GameObject), checkOutList) as GameObject);
	}

	public static void GetEffect(string effectName, System.Action<GameObject> callback, bool async = false, bool disposable = false)
	{
		callback(GetAsset(effectName, "Effect/" + effectName, typeof(GameObject), disposable) as GameObject);
	}

	public static void GetSound(string soundName, System.Action<Object> callback, bool keep = false)
	{
		callback(GetAsset(soundName, "Sound/" + soundName, typeof(AudioClip), !keep));
	}

	public static void TextureAssetLoad(string textureName, System.Action<Object> callback, bool disposable = false)
	{
		string name = Path.GetFileNameWithoutExtension(textureName);
		callback(GetAsset(textureName, "Texture/" + name, typeof(Texture), disposable));
	}

	public static void RemoveTextureAsset(string textureName)
	{
		assetList.Remove(textureName);
		disposableList.Remove(textureName);
	}

	// Preloads the effects and sounds every screen uses.
	public static void MemAssetLoad()
	{
		foreach (string name in EffectJsonDic.Keys)
			GetAsset(name, "Effect/" + name, typeof(GameObject), false);
		foreach (string name in SoundJsonDic.Keys)
			GetAsset(name, "Sound/" + name, typeof(AudioClip), false);
	}

	public static void ClearAssetList()
	{
		assetList.Clear();
		disposableList.Clear();
	}

	public static void ClearDisposableAssetList()
	{
		for (int i = 0; i < disposableList.Count; i++)
			assetList.Remove(disposableList[i]);
		disposableList.Clear();
	}

	#endregion

	#region Animation

	// The clips come in the anim files, which hold none here, so there is nothing to add.
	public static void AddAnimationClip(Animation anim, string[] aniNames)
	{
	}

	public static void AddAnimationClips(Animation anim, ResourceLowData.AniInfo[] aniInfos, System.Action callback, bool async = false, bool disposable = false)
	{
		callback();
	}

	#endregion

	#region Name lists

	static string DicPath(string name)
	{
		return Immortal<NativeManager>.instance.AppDataPath + "/" + name + ".json";
	}

	// Reads a saved name list; true when there is none and it must be built again.
	static bool LoadDic(string name, Dictionary<string, string> dic)
	{
		dic.Clear();
		if (!File.Exists(DicPath(name)))
			return true;

		Dictionary<string, string> saved = TinyJSON.JSON.Load(JsonLoader.des.Decrypt(File.ReadAllText(DicPath(name)))).Make<Dictionary<string, string>>();
		foreach (KeyValuePair<string, string> pair in saved)
			dic.Add(pair.Key, pair.Value);
		return false;
	}

	public static bool LoadAniDic() { return LoadDic("AnimJsonDic", AnimJsonDic); }
	public static bool LoadSoundDic() { return LoadDic("SoundJsonDic", SoundJsonDic); }
	public static bool LoadEffectDic() { return LoadDic("EffectJsonDic", EffectJsonDic); }
	public static bool LoadProjectTileDic() { return LoadDic("ProjectTileJsonDic", ProjectTileJsonDic); }
	public static bool LoadTrapDic() { return LoadDic("TrapJsonDic", TrapJsonDic); }

	// Records each downloaded file under the asset name it holds (the file's base name), one
	// file a frame, counting progress on the downloader.
	static IEnumerator BuildDic(List<string> files, Dictionary<string, string> dic, AssetDownLoad loader, System.Action callback)
	{
		dic.Clear();
		for (int i = 0; i < files.Count; i++)
		{
			dic[Path.GetFileNameWithoutExtension(files[i])] = files[i];
			loader.AssetLoadCount++;
			yield return null;
		}
		callback();
	}

	public static IEnumerator GetAnim(List<string> files, AssetDownLoad loader, System.Action callback) { return BuildDic(files, AnimJsonDic, loader, callback); }
	public static IEnumerator GetSound(List<string> files, AssetDownLoad loader, System.Action callback) { return BuildDic(files, SoundJsonDic, loader, callback); }
	public static IEnumerator GetEffect(List<string> files, AssetDownLoad loader, System.Action callback) { return BuildDic(files, EffectJsonDic, loader, callback); }
	public static IEnumerator GetProjectTile(List<string> files, AssetDownLoad loader, System.Action callback) { return BuildDic(files, ProjectTileJsonDic, loader, callback); }
	public static IEnumerator GetTrap(List<string> files, AssetDownLoad loader, System.Action callback) { return BuildDic(files, TrapJsonDic, loader, callback); }

	#endregion

	// Makes sure each downloaded atlas is held by AtlasMgr, then sets atlasDone.
	public static IEnumerator AtlasSet(List<string> atlasNames)
	{
		atlasDone = false;
		AtlasMgr mgr = Immortal<AtlasMgr>.instance;
		for (int i = 0; i < atlasNames.Count; i++)
		{
			if (mgr.transform.Find(atlasNames[i]) == null)
			{
				GameObject atlas = new GameObject(atlasNames[i]);
				atlas.AddComponent<UIAtlas>();
				atlas.transform.parent = mgr.transform;
			}
			yield return null;
		}
		atlasDone = true;
	}
}
