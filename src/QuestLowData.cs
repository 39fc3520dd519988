/*
 * Loads the quest table into a dictionary keyed by questId, either from JSON rows parsed field by
 * field or from the binary file LowDataConverter saves out of that dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class QuestLowData
{
	[Serializable]
	public class DataInfo
	{
		public UInt32 questId;
		public byte questType;
		public UInt32 group;
		public byte acceptType;
		public UInt32 acceptValue;
		public ushort flagType;
		public UInt32 flagValue01;
		public UInt32 flagValue02;
		public byte tutorial;
		public string sDate;
		public string eDate;
	}
	public Dictionary<UInt32, DataInfo> DataInfoDic = new Dictionary<UInt32, DataInfo>();

	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Quest_Data.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				DataInfo tempDataInfo = new DataInfo();
				tempDataInfo.questId = UInt32.Parse(jsonObject[i]["questId_ui"].ToString());
				tempDataInfo.questType = byte.Parse(jsonObject[i]["questType_b"].ToString());
				tempDataInfo.group = UInt32.Parse(jsonObject[i]["group_ui"].ToString());
				tempDataInfo.acceptType = byte.Parse(jsonObject[i]["acceptType_b"].ToString());
				tempDataInfo.acceptValue = UInt32.Parse(jsonObject[i]["acceptValue_ui"].ToString());
				// flagType is parsed as ushort, which holds values up to 65535, while the byte
				// fields throw OverflowException above 255.
				tempDataInfo.flagType = ushort.Parse(jsonObject[i]["flagType_us"].ToString());
				tempDataInfo.flagValue01 = UInt32.Parse(jsonObject[i]["flagValue01_ui"].ToString());
				tempDataInfo.flagValue02 = UInt32.Parse(jsonObject[i]["flagValue02_ui"].ToString());
				tempDataInfo.tutorial = byte.Parse(jsonObject[i]["tutorial_b"].ToString());
				tempDataInfo.sDate = jsonObject[i]["sDate_c"].str;
				tempDataInfo.eDate = jsonObject[i]["eDate_c"].str;

				// A repeated questId makes Add throw ArgumentException and leaves the earlier rows
				// in place; a second JSON load throws on its first row for the same reason.
				DataInfoDic.Add(tempDataInfo.questId, tempDataInfo);
			}
		}
		else
		{
			// The binary file replaces the dictionary whole, with no per-row parsing.
			DataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, DataInfo>>("Quest_Data_Binary.json");
		}
	}

	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "Quest_Data_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, DataInfo>>(strFile, DataInfoDic);
		// CB is called only after the save returns, with the one file name.
		CB(binaryFileList);
	}
}
