// Builds data/*_Binary.json from data/*.json with the game's own LowDataConverter code.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class MakeTables
{
	// usage: dotnet run --project tools/MakeTables -- DATA_DIR   (default: data)
	public static int Main(string[] args)
	{
		string dataDir = Path.GetFullPath(args.Length > 0 ? args[0] : "data");
		string work = Path.Combine(Path.GetTempPath(), "maketables-" + Environment.ProcessId);
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", work);

		Immortal<NativeManager>.instance.SetInformation();
		GameDefine.LowDataBinaryLoad = false;
		string jsonDir = Singleton<JsonLoader>.instance.GetPath() + "/json/";
		Directory.CreateDirectory(jsonDir);

		// The tables read the rows from LoadedJsonDatas, as after JsonLoader's download.
		foreach (string file in Directory.GetFiles(dataDir, "*.json"))
		{
			string name = Path.GetFileName(file);
			if (name == "account.json" || name.Contains("_Binary"))
			{
				continue;
			}
			Singleton<JsonLoader>.instance.LoadedJsonDatas[name] = File.ReadAllText(file);
		}

		// As LowDataConverterState: load every table without the asset download, then run each converter.
		bool loaded = false;
		Immortal<LowDataMgr>.instance.NotAssetLoad = true;
		Immortal<LowDataMgr>.instance.LowdataLoadEndCB = () => { loaded = true; };
		Immortal<LowDataMgr>.instance.LoadLowDataALL(null);
		if (!loaded)
		{
			Console.Error.WriteLine("MakeTables: the tables did not finish loading");
			return 1;
		}

		int count = 0;
		foreach (Action<Action<List<string>>> converter in Immortal<LowDataMgr>.instance.LowDataConverters)
		{
			List<string> fileNames = null;
			converter(names => { fileNames = names; });
			if (fileNames == null && !PlayerLoop.RunUntil(() => fileNames != null, 1000))
			{
				Console.Error.WriteLine("MakeTables: a converter did not report its files");
				return 1;
			}
			foreach (string name in fileNames)
			{
				File.Copy(jsonDir + name, Path.Combine(dataDir, name), true);
				count++;
			}
		}

		Directory.Delete(work, true);
		Console.WriteLine("MakeTables: wrote " + count + " _Binary files to " + dataDir);
		return 0;
	}
}
