/*
 * Holds the equipment tables: items, abilities, enchantment steps, grades, option grade names and
 * options. They are filled from JSON files or, when GameDefine.LowDataBinaryLoad is set, from one
 * binary load per table. The JSON path parses every column by its key suffix and adds each row
 * either to a dictionary keyed by an id column or to a list in file order. LowDataConverter writes
 * the collections back under the binary names that LoadLowData reads, so it follows a JSON load.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class EquipmentLowData
{
	/// <summary>
	/// One Equipment_Data row, keyed by id. heroId and the three reward columns stay as
	/// JsonCustomData wrappers of raw JSON text and are not parsed into ids here.
	/// </summary>
	[Serializable]
	public class DataInfo
	{
		public UInt32 id;
		public UInt32 stringId;
		public byte equipmentType;
		public string icon;
		public byte gemSlotCnt;
		public JsonCustomData heroId;
		public JsonCustomData rewardStageId;
		public JsonCustomData rewardRaidId;
		public JsonCustomData rewardSecretId;
	}
	/// <summary>
	/// Keyed by id; in JSON mode Dictionary.Add throws ArgumentException on a repeated id.
	/// </summary>
	public Dictionary<UInt32, DataInfo> DataInfoDic = new Dictionary<UInt32, DataInfo>();

	[Serializable]
	public class AbilityInfo
	{
		public UInt16 typeIdx;
		public UInt32 stringId;
		public byte valMesure;
	}
	/// <summary>
	/// Keyed by typeIdx, which is parsed as UInt16, so a typeIdx above 65535 throws
	/// OverflowException while loading.
	/// </summary>
	public Dictionary<UInt16, AbilityInfo> AbilityInfoDic = new Dictionary<UInt16, AbilityInfo>();

	/// <summary>
	/// These rows carry equipmentType, grade and enchant but no single key, and they sit in file
	/// order. Finding one combination means matching all three fields while scanning the list.
	/// </summary>
	[Serializable]
	public class EnchantmentInfo
	{
		public byte equipmentType;
		public byte grade;
		public byte enchant;
		public UInt32 value;
		public UInt32 sellCost;
	}
	public List<EnchantmentInfo> EnchantmentInfoList = new List<EnchantmentInfo>();

	[Serializable]
	public class GradeInfo
	{
		public UInt32 id;
		public byte grade;
		public UInt32 abilityType;
		public byte valueType;
		public UInt32 value;
		/// <summary>
		/// subOptionId holds only the list taken from the parsed subOptionId_j value, not the
		/// JsonCustomData itself.
		/// </summary>
		public List<string> subOptionId;
	}
	/// <summary>
	/// Grade rows in file order; repeated ids are kept because nothing keys them.
	/// </summary>
	public List<GradeInfo> GradeInfoList = new List<GradeInfo>();

	[Serializable]
	public class OptionGradeNameInfo
	{
		public byte optionCount;
		public UInt32 stringId;
		public UInt32 colorStringId;
	}
	/// <summary>
	/// Keyed by optionCount, a byte, so there can be at most 256 distinct entries; a repeated
	/// optionCount throws in JSON mode.
	/// </summary>
	public Dictionary<byte, OptionGradeNameInfo> OptionGradeNameInfoDic = new Dictionary<byte, OptionGradeNameInfo>();

	/// <summary>
	/// Equipment option row keyed by id; it is a different type from BuildLowData.OptionInfo.
	/// </summary>
	[Serializable]
	public class OptionInfo
	{
		public UInt32 id;
		public UInt32 stringId;
		public UInt32 abilityType;
		public UInt32 maxValue;
		public UInt32 multiplyValue;
	}
	public Dictionary<UInt32, OptionInfo> OptionInfoDic = new Dictionary<UInt32, OptionInfo>();

	/// <summary>
	/// Loads the six tables in order, checking the flag for each one. JSON mode appends to the
	/// current collections, while binary mode replaces them. With no exception handling, the first
	/// bad value stops the load and leaves the later tables empty.
	/// </summary>
	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Equipment_Data.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				DataInfo tempDataInfo = new DataInfo();
				// The suffix sets the parse type: _ui is UInt32, _b is byte, _c is a string via
				// .str, and _j is JSON text. For example, a gemSlotCnt_b of 256 would overflow
				// byte and throw.
				tempDataInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempDataInfo.stringId = UInt32.Parse(jsonObject[i]["stringId_ui"].ToString());
				tempDataInfo.equipmentType = byte.Parse(jsonObject[i]["equipmentType_b"].ToString());
				tempDataInfo.icon = jsonObject[i]["icon_c"].str;
				tempDataInfo.gemSlotCnt = byte.Parse(jsonObject[i]["gemSlotCnt_b"].ToString());
				tempDataInfo.heroId = new JsonCustomData(jsonObject[i]["heroId_j"].ToString());
				tempDataInfo.rewardStageId = new JsonCustomData(jsonObject[i]["rewardStageId_j"].ToString());
				tempDataInfo.rewardRaidId = new JsonCustomData(jsonObject[i]["rewardRaidId_j"].ToString());
				tempDataInfo.rewardSecretId = new JsonCustomData(jsonObject[i]["rewardSecretId_j"].ToString());

				DataInfoDic.Add(tempDataInfo.id, tempDataInfo);
			}
		}
		else
		{
			// Replaces the whole dictionary with the binary result, reading the name that
			// LowDataConverter saves.
			DataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, DataInfo>>("Equipment_Data_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Equipment_Ability.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				AbilityInfo tempAbilityInfo = new AbilityInfo();
				tempAbilityInfo.typeIdx = UInt16.Parse(jsonObject[i]["typeIdx_us"].ToString());
				tempAbilityInfo.stringId = UInt32.Parse(jsonObject[i]["stringId_ui"].ToString());
				tempAbilityInfo.valMesure = byte.Parse(jsonObject[i]["valMesure_b"].ToString());

				AbilityInfoDic.Add(tempAbilityInfo.typeIdx, tempAbilityInfo);
			}
		}
		else
		{
			AbilityInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt16, AbilityInfo>>("Equipment_Ability_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Equipment_Enchantment.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				EnchantmentInfo tempEnchantmentInfo = new EnchantmentInfo();
				tempEnchantmentInfo.equipmentType = byte.Parse(jsonObject[i]["equipmentType_b"].ToString());
				tempEnchantmentInfo.grade = byte.Parse(jsonObject[i]["grade_b"].ToString());
				tempEnchantmentInfo.enchant = byte.Parse(jsonObject[i]["enchant_b"].ToString());
				tempEnchantmentInfo.value = UInt32.Parse(jsonObject[i]["value_ui"].ToString());
				tempEnchantmentInfo.sellCost = UInt32.Parse(jsonObject[i]["sellCost_ui"].ToString());

				EnchantmentInfoList.Add(tempEnchantmentInfo);
			}
		}
		else
		{
			EnchantmentInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<EnchantmentInfo>>("Equipment_Enchantment_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Equipment_Grade.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				GradeInfo tempGradeInfo = new GradeInfo();
				tempGradeInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempGradeInfo.grade = byte.Parse(jsonObject[i]["grade_b"].ToString());
				tempGradeInfo.abilityType = UInt32.Parse(jsonObject[i]["abilityType_ui"].ToString());
				tempGradeInfo.valueType = byte.Parse(jsonObject[i]["valueType_b"].ToString());
				tempGradeInfo.value = UInt32.Parse(jsonObject[i]["value_ui"].ToString());
				// The JsonCustomData is built from the field's JSON text only to take its list.
				tempGradeInfo.subOptionId = new JsonCustomData(jsonObject[i]["subOptionId_j"].ToString()).list;

				GradeInfoList.Add(tempGradeInfo);
			}
		}
		else
		{
			GradeInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<GradeInfo>>("Equipment_Grade_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Equipment_OptionGradeName.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				OptionGradeNameInfo tempOptionGradeNameInfo = new OptionGradeNameInfo();
				tempOptionGradeNameInfo.optionCount = byte.Parse(jsonObject[i]["optionCount_b"].ToString());
				tempOptionGradeNameInfo.stringId = UInt32.Parse(jsonObject[i]["stringId_ui"].ToString());
				tempOptionGradeNameInfo.colorStringId = UInt32.Parse(jsonObject[i]["colorStringId_ui"].ToString());

				OptionGradeNameInfoDic.Add(tempOptionGradeNameInfo.optionCount, tempOptionGradeNameInfo);
			}
		}
		else
		{
			OptionGradeNameInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<byte, OptionGradeNameInfo>>("Equipment_OptionGradeName_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Equipment_Option.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				OptionInfo tempOptionInfo = new OptionInfo();
				tempOptionInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempOptionInfo.stringId = UInt32.Parse(jsonObject[i]["stringId_ui"].ToString());
				tempOptionInfo.abilityType = UInt32.Parse(jsonObject[i]["abilityType_ui"].ToString());
				tempOptionInfo.maxValue = UInt32.Parse(jsonObject[i]["maxValue_ui"].ToString());
				tempOptionInfo.multiplyValue = UInt32.Parse(jsonObject[i]["multiplyValue_ui"].ToString());

				OptionInfoDic.Add(tempOptionInfo.id, tempOptionInfo);
			}
		}
		else
		{
			OptionInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, OptionInfo>>("Equipment_Option_Binary.json");
		}
	}

	/// <summary>
	/// Saves the six collections in load order under their _Binary names and collects those names,
	/// then passes the list to CB. Whatever the fields hold is written, including empty
	/// collections.
	/// </summary>
	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "Equipment_Data_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, DataInfo>>(strFile, DataInfoDic);
		strFile = "Equipment_Ability_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt16, AbilityInfo>>(strFile, AbilityInfoDic);
		strFile = "Equipment_Enchantment_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<EnchantmentInfo>>(strFile, EnchantmentInfoList);
		strFile = "Equipment_Grade_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<GradeInfo>>(strFile, GradeInfoList);
		strFile = "Equipment_OptionGradeName_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<byte, OptionGradeNameInfo>>(strFile, OptionGradeNameInfoDic);
		strFile = "Equipment_Option_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, OptionInfo>>(strFile, OptionInfoDic);
		// A null CB throws NullReferenceException here, after every file has been saved.
		CB(binaryFileList);
	}
}
