/*
 * Holds the building tables, from buildings and upgrades to mines, mix recipes and summons, and
 * fills them in one of two ways chosen by GameDefine.LowDataBinaryLoad. With the flag off,
 * LoadLowData parses each JSON file row by row into a row object and adds it to its dictionary or
 * list. With it on, each collection is replaced by a single binary load. LowDataConverter writes
 * the collections out under the binary names that LoadLowData reads, so running it after a JSON
 * load produces the files the binary path expects.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Every table is a public field that callers read directly; until LoadLowData runs, each holds the
/// empty collection created by its initializer.
/// </summary>
public class BuildLowData
{
	/// <summary>
	/// One Build_Data row, stored in DataInfoDic under its id. The byte columns accept only 0 to
	/// 255, so a larger value in the file makes byte.Parse throw OverflowException.
	/// </summary>
	[Serializable]
	public class DataInfo
	{
		public UInt32 id;
		public UInt32 stringId;
		public UInt32 infoString;
		public UInt32 subInfoString;
		public byte buyCostType;
		public UInt32 buyCost;
		public byte requireUserLevel;
		public byte maxLevel;
		public byte upgrade;
		public byte option;
		public string buildEffect;
	}
	/// <summary>
	/// Keyed by id. In JSON mode Dictionary.Add throws ArgumentException on a repeated id, so the
	/// ids in Build_Data.json must be unique.
	/// </summary>
	public Dictionary<UInt32, DataInfo> DataInfoDic = new Dictionary<UInt32, DataInfo>();

	/// <summary>
	/// Rows are kept in file order with no key, so several rows can share a buildId, and finding
	/// one building at one level means scanning the list.
	/// </summary>
	[Serializable]
	public class UpgradeInfo
	{
		public UInt32 buildId;
		public byte level;
		public UInt32 upGradeCost;
		public string asset;
	}
	public List<UpgradeInfo> UpgradeInfoList = new List<UpgradeInfo>();

	/// <summary>
	/// Build option row, keyed by id in OptionInfoDic; it is a different type from
	/// EquipmentLowData.OptionInfo despite the same name.
	/// </summary>
	[Serializable]
	public class OptionInfo
	{
		public UInt32 id;
		public UInt32 abilityType;
		public byte valueType;
		public UInt32 value01;
		public UInt32 enchant;
	}
	public Dictionary<UInt32, OptionInfo> OptionInfoDic = new Dictionary<UInt32, OptionInfo>();

	/// <summary>
	/// Holds only a level and an asset name, with no building id, so rows are told apart by
	/// position and level alone.
	/// </summary>
	[Serializable]
	public class AssetInfo
	{
		public byte level;
		public string asset;
	}
	public List<AssetInfo> AssetInfoList = new List<AssetInfo>();

	/// <summary>
	/// Mine row, keyed by id in MineInfoDic; each MakeMax column is parsed as UInt32 and so cannot
	/// be negative.
	/// </summary>
	[Serializable]
	public class MineInfo
	{
		public UInt32 id;
		public UInt32 goldMakeMax;
		public UInt32 rubyMakeMax;
		public UInt32 diaMakeMax;
		public UInt32 itemMakeMax;
	}
	public Dictionary<UInt32, MineInfo> MineInfoDic = new Dictionary<UInt32, MineInfo>();

	/// <summary>
	/// Kept as a list in file order; nothing here sorts it by matchCount or rejects repeats.
	/// </summary>
	[Serializable]
	public class MineMatchInfo
	{
		public UInt32 matchCount;
		public UInt32 price;
	}
	public List<MineMatchInfo> MineMatchInfoList = new List<MineMatchInfo>();

	[Serializable]
	public class MixRecipeInfo
	{
		public UInt32 id;
		/// <summary>
		/// recipe wraps the raw recipe_j JSON text in a JsonCustomData instead of splitting it into
		/// fields here.
		/// </summary>
		public JsonCustomData recipe;
		public UInt32 costGold;
		public byte requireGrade;
		public byte requireLevel;
		public byte requireWake;
	}
	public List<MixRecipeInfo> MixRecipeInfoList = new List<MixRecipeInfo>();

	/// <summary>
	/// Summon rows in file order; summonType is not used as a key, so repeated values are kept.
	/// </summary>
	[Serializable]
	public class SummonInfo
	{
		public UInt32 summonType;
		public UInt32 stringId;
		public string icon;
		public byte costType;
	}
	public List<SummonInfo> SummonInfoList = new List<SummonInfo>();

	/// <summary>
	/// Loads the eight tables in a fixed order, testing the flag anew for each one. No exception is
	/// caught, so a bad value stops the load partway, leaving earlier tables filled and later ones
	/// still empty. JSON mode adds to whatever a collection already holds, so it expects the empty
	/// collections of a fresh instance.
	/// </summary>
	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Build_Data.json");
			// Rows are read by position; an empty list in the file simply leaves this table empty.
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				DataInfo tempDataInfo = new DataInfo();
				// The column suffix fixes the parse type: _ui is UInt32, _b is byte, _c is a
				// string read via .str, and _j is JSON text. For example, a buyCostType_b of 300
				// overflows byte and throws.
				tempDataInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempDataInfo.stringId = UInt32.Parse(jsonObject[i]["stringId_ui"].ToString());
				tempDataInfo.infoString = UInt32.Parse(jsonObject[i]["infoString_ui"].ToString());
				tempDataInfo.subInfoString = UInt32.Parse(jsonObject[i]["subInfoString_ui"].ToString());
				tempDataInfo.buyCostType = byte.Parse(jsonObject[i]["buyCostType_b"].ToString());
				tempDataInfo.buyCost = UInt32.Parse(jsonObject[i]["buyCost_ui"].ToString());
				tempDataInfo.requireUserLevel = byte.Parse(jsonObject[i]["requireUserLevel_b"].ToString());
				tempDataInfo.maxLevel = byte.Parse(jsonObject[i]["maxLevel_b"].ToString());
				tempDataInfo.upgrade = byte.Parse(jsonObject[i]["upgrade_b"].ToString());
				tempDataInfo.option = byte.Parse(jsonObject[i]["option_b"].ToString());
				tempDataInfo.buildEffect = jsonObject[i]["buildEffect_c"].str;

				DataInfoDic.Add(tempDataInfo.id, tempDataInfo);
			}
		}
		else
		{
			// Binary mode assigns the loaded dictionary outright rather than adding to it, and it
			// reads the same name that LowDataConverter writes.
			DataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, DataInfo>>("Build_Data_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Build_Upgrade.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				UpgradeInfo tempUpgradeInfo = new UpgradeInfo();
				tempUpgradeInfo.buildId = UInt32.Parse(jsonObject[i]["buildId_ui"].ToString());
				tempUpgradeInfo.level = byte.Parse(jsonObject[i]["level_b"].ToString());
				tempUpgradeInfo.upGradeCost = UInt32.Parse(jsonObject[i]["upGradeCost_ui"].ToString());
				tempUpgradeInfo.asset = jsonObject[i]["asset_c"].str;

				// Appending keeps each list in file order, which is the only order these tables
				// have.
				UpgradeInfoList.Add(tempUpgradeInfo);
			}
		}
		else
		{
			UpgradeInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<UpgradeInfo>>("Build_Upgrade_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Build_Option.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				OptionInfo tempOptionInfo = new OptionInfo();
				tempOptionInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempOptionInfo.abilityType = UInt32.Parse(jsonObject[i]["abilityType_ui"].ToString());
				tempOptionInfo.valueType = byte.Parse(jsonObject[i]["valueType_b"].ToString());
				tempOptionInfo.value01 = UInt32.Parse(jsonObject[i]["value01_ui"].ToString());
				tempOptionInfo.enchant = UInt32.Parse(jsonObject[i]["enchant_ui"].ToString());

				OptionInfoDic.Add(tempOptionInfo.id, tempOptionInfo);
			}
		}
		else
		{
			OptionInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, OptionInfo>>("Build_Option_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Build_Asset.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				AssetInfo tempAssetInfo = new AssetInfo();
				tempAssetInfo.level = byte.Parse(jsonObject[i]["level_b"].ToString());
				tempAssetInfo.asset = jsonObject[i]["asset_c"].str;

				AssetInfoList.Add(tempAssetInfo);
			}
		}
		else
		{
			AssetInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<AssetInfo>>("Build_Asset_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Build_Mine.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				MineInfo tempMineInfo = new MineInfo();
				tempMineInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempMineInfo.goldMakeMax = UInt32.Parse(jsonObject[i]["goldMakeMax_ui"].ToString());
				tempMineInfo.rubyMakeMax = UInt32.Parse(jsonObject[i]["rubyMakeMax_ui"].ToString());
				tempMineInfo.diaMakeMax = UInt32.Parse(jsonObject[i]["diaMakeMax_ui"].ToString());
				tempMineInfo.itemMakeMax = UInt32.Parse(jsonObject[i]["itemMakeMax_ui"].ToString());

				MineInfoDic.Add(tempMineInfo.id, tempMineInfo);
			}
		}
		else
		{
			MineInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, MineInfo>>("Build_Mine_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Build_MineMatch.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				MineMatchInfo tempMineMatchInfo = new MineMatchInfo();
				tempMineMatchInfo.matchCount = UInt32.Parse(jsonObject[i]["matchCount_ui"].ToString());
				tempMineMatchInfo.price = UInt32.Parse(jsonObject[i]["price_ui"].ToString());

				MineMatchInfoList.Add(tempMineMatchInfo);
			}
		}
		else
		{
			MineMatchInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<MineMatchInfo>>("Build_MineMatch_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Build_MixRecipe.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				MixRecipeInfo tempMixRecipeInfo = new MixRecipeInfo();
				tempMixRecipeInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				// ToString passes the recipe_j field to JsonCustomData as JSON text.
				tempMixRecipeInfo.recipe = new JsonCustomData(jsonObject[i]["recipe_j"].ToString());
				tempMixRecipeInfo.costGold = UInt32.Parse(jsonObject[i]["costGold_ui"].ToString());
				tempMixRecipeInfo.requireGrade = byte.Parse(jsonObject[i]["requireGrade_b"].ToString());
				tempMixRecipeInfo.requireLevel = byte.Parse(jsonObject[i]["requireLevel_b"].ToString());
				tempMixRecipeInfo.requireWake = byte.Parse(jsonObject[i]["requireWake_b"].ToString());

				MixRecipeInfoList.Add(tempMixRecipeInfo);
			}
		}
		else
		{
			MixRecipeInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<MixRecipeInfo>>("Build_MixRecipe_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Build_Summon.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				SummonInfo tempSummonInfo = new SummonInfo();
				tempSummonInfo.summonType = UInt32.Parse(jsonObject[i]["summonType_ui"].ToString());
				tempSummonInfo.stringId = UInt32.Parse(jsonObject[i]["stringId_ui"].ToString());
				tempSummonInfo.icon = jsonObject[i]["icon_c"].str;
				tempSummonInfo.costType = byte.Parse(jsonObject[i]["costType_b"].ToString());

				SummonInfoList.Add(tempSummonInfo);
			}
		}
		else
		{
			SummonInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<SummonInfo>>("Build_Summon_Binary.json");
		}
	}

	/// <summary>
	/// Saves each collection under its _Binary name, in the order LoadLowData reads them, and
	/// gathers those names. It writes whatever the fields hold at that moment, empty collections
	/// included, so it belongs after a JSON-mode LoadLowData.
	/// </summary>
	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "Build_Data_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, DataInfo>>(strFile, DataInfoDic);
		strFile = "Build_Upgrade_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<UpgradeInfo>>(strFile, UpgradeInfoList);
		strFile = "Build_Option_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, OptionInfo>>(strFile, OptionInfoDic);
		strFile = "Build_Asset_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<AssetInfo>>(strFile, AssetInfoList);
		strFile = "Build_Mine_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, MineInfo>>(strFile, MineInfoDic);
		strFile = "Build_MineMatch_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<MineMatchInfo>>(strFile, MineMatchInfoList);
		strFile = "Build_MixRecipe_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<MixRecipeInfo>>(strFile, MixRecipeInfoList);
		strFile = "Build_Summon_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<SummonInfo>>(strFile, SummonInfoList);
		// CB is called only after all eight saves; a null CB throws NullReferenceException at this
		// point, with the files already written.
		CB(binaryFileList);
	}
}
