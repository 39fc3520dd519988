/*
 * Loads three raid tables, regular stages, secret stages and bosses, into dictionaries. Each table
 * is read in turn from JSON rows or from its binary file, as GameDefine.LowDataBinaryLoad decides.
 * LowDataConverter writes the three dictionaries back to those binary files in the same order. If
 * one table fails to parse, the tables before it are already filled and the later ones keep what
 * they held.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class RaidLowData
{
	/// <summary>
	/// A regular raid stage row, keyed by its own id rather than raidId, so several rows may share
	/// one raidId.
	/// </summary>
	[Serializable]
	public class DataInfo
	{
		public UInt32 id;
		public UInt32 raidId;
		public UInt32 requireRaidId;
		public UInt32 stageString;
		public UInt32 property;
		public byte areaType;
		public byte level;
		public UInt32 levelLimit;
		public UInt32 rankTime;
		public byte useValue;
		public byte unitLimitNum;
		public UInt32 regenBossId;
		public UInt32 clearItem;
		public UInt32 clearItemValue;
		/// <summary>
		/// Kept as a JsonCustomData built from the cell's raw JSON text, not unpacked into fields
		/// here.
		/// </summary>
		public JsonCustomData rewardEquipmentId;
	}
	public Dictionary<UInt32, DataInfo> DataInfoDic = new Dictionary<UInt32, DataInfo>();

	/// <summary>
	/// A secret stage row: it adds an open byte and names its cost useEnergyValue, but unlike
	/// DataInfo it has no requireRaidId or clear item fields.
	/// </summary>
	[Serializable]
	public class SecretDataInfo
	{
		public UInt32 id;
		public UInt32 raidId;
		public byte open;
		public UInt32 stageString;
		public UInt32 property;
		public byte areaType;
		public byte level;
		public UInt32 levelLimit;
		public UInt32 rankTime;
		public byte useEnergyValue;
		public byte unitLimitNum;
		public UInt32 regenBossId;
		public JsonCustomData rewardEquipmentId;
	}
	public Dictionary<UInt32, SecretDataInfo> SecretDataInfoDic = new Dictionary<UInt32, SecretDataInfo>();

	/// <summary>
	/// Links a raidId to one unitId; the table is keyed by raidId, so each raid can have only one
	/// row here.
	/// </summary>
	[Serializable]
	public class BossInfo
	{
		public UInt32 raidId;
		public UInt32 unitId;
	}
	public Dictionary<UInt32, BossInfo> BossInfoDic = new Dictionary<UInt32, BossInfo>();

	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			// Every cell is read through ToString and parsed, so a cell missing from a row throws
			// NullReferenceException and stops the whole load.
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Raid_Data.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				DataInfo tempDataInfo = new DataInfo();
				tempDataInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempDataInfo.raidId = UInt32.Parse(jsonObject[i]["raidId_ui"].ToString());
				tempDataInfo.requireRaidId = UInt32.Parse(jsonObject[i]["requireRaidId_ui"].ToString());
				tempDataInfo.stageString = UInt32.Parse(jsonObject[i]["stageString_ui"].ToString());
				tempDataInfo.property = UInt32.Parse(jsonObject[i]["property_ui"].ToString());
				tempDataInfo.areaType = byte.Parse(jsonObject[i]["areaType_b"].ToString());
				tempDataInfo.level = byte.Parse(jsonObject[i]["level_b"].ToString());
				tempDataInfo.levelLimit = UInt32.Parse(jsonObject[i]["levelLimit_ui"].ToString());
				tempDataInfo.rankTime = UInt32.Parse(jsonObject[i]["rankTime_ui"].ToString());
				tempDataInfo.useValue = byte.Parse(jsonObject[i]["useValue_b"].ToString());
				tempDataInfo.unitLimitNum = byte.Parse(jsonObject[i]["unitLimitNum_b"].ToString());
				tempDataInfo.regenBossId = UInt32.Parse(jsonObject[i]["regenBossId_ui"].ToString());
				tempDataInfo.clearItem = UInt32.Parse(jsonObject[i]["clearItem_ui"].ToString());
				tempDataInfo.clearItemValue = UInt32.Parse(jsonObject[i]["clearItemValue_ui"].ToString());
				// ToString passes the cell's JSON text whole, so an array keeps its bracketed form
				// for JsonCustomData to parse.
				tempDataInfo.rewardEquipmentId = new JsonCustomData(jsonObject[i]["rewardEquipmentId_j"].ToString());

				// A duplicate id throws ArgumentException; earlier rows stay in the dictionary.
				DataInfoDic.Add(tempDataInfo.id, tempDataInfo);
			}
		}
		else
		{
			// The binary load replaces the dictionary rather than merging into it.
			DataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, DataInfo>>("Raid_Data_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Raid_Secret.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				SecretDataInfo tempSecretDataInfo = new SecretDataInfo();
				tempSecretDataInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempSecretDataInfo.raidId = UInt32.Parse(jsonObject[i]["raidId_ui"].ToString());
				tempSecretDataInfo.open = byte.Parse(jsonObject[i]["open_b"].ToString());
				tempSecretDataInfo.stageString = UInt32.Parse(jsonObject[i]["stageString_ui"].ToString());
				tempSecretDataInfo.property = UInt32.Parse(jsonObject[i]["property_ui"].ToString());
				tempSecretDataInfo.areaType = byte.Parse(jsonObject[i]["areaType_b"].ToString());
				tempSecretDataInfo.level = byte.Parse(jsonObject[i]["level_b"].ToString());
				tempSecretDataInfo.levelLimit = UInt32.Parse(jsonObject[i]["levelLimit_ui"].ToString());
				tempSecretDataInfo.rankTime = UInt32.Parse(jsonObject[i]["rankTime_ui"].ToString());
				tempSecretDataInfo.useEnergyValue = byte.Parse(jsonObject[i]["useEnergyValue_b"].ToString());
				tempSecretDataInfo.unitLimitNum = byte.Parse(jsonObject[i]["unitLimitNum_b"].ToString());
				tempSecretDataInfo.regenBossId = UInt32.Parse(jsonObject[i]["regenBossId_ui"].ToString());
				tempSecretDataInfo.rewardEquipmentId = new JsonCustomData(jsonObject[i]["rewardEquipmentId_j"].ToString());

				// Secret stages have their own dictionary, so their ids may repeat ids used in
				// DataInfoDic.
				SecretDataInfoDic.Add(tempSecretDataInfo.id, tempSecretDataInfo);
			}
		}
		else
		{
			SecretDataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, SecretDataInfo>>("Raid_Secret_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Raid_Boss.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				BossInfo tempBossInfo = new BossInfo();
				tempBossInfo.raidId = UInt32.Parse(jsonObject[i]["raidId_ui"].ToString());
				tempBossInfo.unitId = UInt32.Parse(jsonObject[i]["unitId_ui"].ToString());

				// A second boss row for the same raidId throws ArgumentException.
				BossInfoDic.Add(tempBossInfo.raidId, tempBossInfo);
			}
		}
		else
		{
			BossInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, BossInfo>>("Raid_Boss_Binary.json");
		}
	}

	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "Raid_Data_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, DataInfo>>(strFile, DataInfoDic);
		strFile = "Raid_Secret_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, SecretDataInfo>>(strFile, SecretDataInfoDic);
		strFile = "Raid_Boss_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, BossInfo>>(strFile, BossInfoDic);
		// CB gets the three file names in the order they were saved, after all three saves return.
		CB(binaryFileList);
	}
}
