/*
 * Loads two world boss tables, stage data and pattern values, into dictionaries keyed by id, from
 * JSON rows or from binary files as GameDefine.LowDataBinaryLoad decides. LowDataConverter saves
 * both dictionaries to those binary files in the same order, so it belongs after a JSON load has
 * filled them. The two tables load one after the other, and a parse failure in the first leaves
 * the second untouched.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

public class WorldBossLowData
{
	[Serializable]
	public class DataInfo
	{
		public UInt32 worldbossStageId;
		public UInt32 stageString;
		public string stageName;
		public string mapName;
		public UInt32 bGM;
		public UInt32 property;
		public byte unitLimitNum;
		public UInt32 regenBossId;
		public UInt32 requireMinLevel;
		public byte enterCount;
		public byte addEnterCost;
		public UInt32 addEnterCostValue;
		public byte berserkType;
		/// <summary>
		/// limitTime is fractional and parsed as float, while time is a whole number.
		/// </summary>
		public float limitTime;
		/// <summary>
		/// The week days arrive as one JSON cell and are kept as a list of strings.
		/// </summary>
		public List<string> startWeekDay;
		public string startTime;
		public UInt32 time;
	}
	public Dictionary<UInt32, DataInfo> DataInfoDic = new Dictionary<UInt32, DataInfo>();

	[Serializable]
	public class PatternValueInfo
	{
		public UInt32 id;
		public float value2;
		public float value3;
		public float value4;
	}
	public Dictionary<UInt32, PatternValueInfo> PatternValueInfoDic = new Dictionary<UInt32, PatternValueInfo>();

	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("WorldBoss_Data.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				DataInfo tempDataInfo = new DataInfo();
				tempDataInfo.worldbossStageId = UInt32.Parse(jsonObject[i]["worldbossStageId_ui"].ToString());
				tempDataInfo.stageString = UInt32.Parse(jsonObject[i]["stageString_ui"].ToString());
				tempDataInfo.stageName = jsonObject[i]["stageName_c"].str;
				tempDataInfo.mapName = jsonObject[i]["mapName_c"].str;
				tempDataInfo.bGM = UInt32.Parse(jsonObject[i]["bGM_ui"].ToString());
				tempDataInfo.property = UInt32.Parse(jsonObject[i]["property_ui"].ToString());
				tempDataInfo.unitLimitNum = byte.Parse(jsonObject[i]["unitLimitNum_b"].ToString());
				tempDataInfo.regenBossId = UInt32.Parse(jsonObject[i]["regenBossId_ui"].ToString());
				tempDataInfo.requireMinLevel = UInt32.Parse(jsonObject[i]["requireMinLevel_ui"].ToString());
				tempDataInfo.enterCount = byte.Parse(jsonObject[i]["enterCount_b"].ToString());
				tempDataInfo.addEnterCost = byte.Parse(jsonObject[i]["addEnterCost_b"].ToString());
				tempDataInfo.addEnterCostValue = UInt32.Parse(jsonObject[i]["addEnterCostValue_ui"].ToString());
				tempDataInfo.berserkType = byte.Parse(jsonObject[i]["berserkType_b"].ToString());
				// InvariantCulture makes a '90.5' cell parse the same on devices that write
				// decimals with a comma.
				tempDataInfo.limitTime = float.Parse(jsonObject[i]["limitTime_f"].ToString(), CultureInfo.InvariantCulture);
				// Only the list of the parsed JsonCustomData is kept; the wrapper object is
				// dropped.
				tempDataInfo.startWeekDay = new JsonCustomData(jsonObject[i]["startWeekDay_j"].ToString()).list;
				tempDataInfo.startTime = jsonObject[i]["startTime_c"].str;
				tempDataInfo.time = UInt32.Parse(jsonObject[i]["time_ui"].ToString());

				// A repeated worldbossStageId throws ArgumentException and leaves earlier rows in
				// place, so a second JSON load fails on its first row.
				DataInfoDic.Add(tempDataInfo.worldbossStageId, tempDataInfo);
			}
		}
		else
		{
			// The binary file replaces the dictionary whole.
			DataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, DataInfo>>("WorldBoss_Data_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("WorldBoss_PatternValue.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				PatternValueInfo tempPatternValueInfo = new PatternValueInfo();
				tempPatternValueInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempPatternValueInfo.value2 = float.Parse(jsonObject[i]["value2_f"].ToString(), CultureInfo.InvariantCulture);
				tempPatternValueInfo.value3 = float.Parse(jsonObject[i]["value3_f"].ToString(), CultureInfo.InvariantCulture);
				tempPatternValueInfo.value4 = float.Parse(jsonObject[i]["value4_f"].ToString(), CultureInfo.InvariantCulture);

				// A repeated pattern id throws ArgumentException.
				PatternValueInfoDic.Add(tempPatternValueInfo.id, tempPatternValueInfo);
			}
		}
		else
		{
			PatternValueInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, PatternValueInfo>>("WorldBoss_PatternValue_Binary.json");
		}
	}

	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "WorldBoss_Data_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, DataInfo>>(strFile, DataInfoDic);
		strFile = "WorldBoss_PatternValue_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, PatternValueInfo>>(strFile, PatternValueInfoDic);
		// CB gets both file names in save order once both saves return.
		CB(binaryFileList);
	}
}
