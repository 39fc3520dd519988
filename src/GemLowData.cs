/*
 * Loads the gem ability table: one row per gem id, holding an ability type, a value type and a
 * float value. Like the other tables, it is read from JSON or from its binary file, as
 * GameDefine.LowDataBinaryLoad selects. LowDataConverter saves it back as binary and reports the
 * one file name.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

public class GemLowData
{
	[Serializable]
	public class DataInfo
	{
		public UInt32 id;
		public UInt32 abilityType;
		public byte valueType;
		public float value;
	}
	public Dictionary<UInt32, DataInfo> DataInfoDic = new Dictionary<UInt32, DataInfo>();

	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Gem_Data.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				DataInfo tempDataInfo = new DataInfo();
				tempDataInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempDataInfo.abilityType = UInt32.Parse(jsonObject[i]["abilityType_ui"].ToString());
				tempDataInfo.valueType = byte.Parse(jsonObject[i]["valueType_b"].ToString());
				// The invariant culture makes a value such as 1.5 parse the same on every device,
				// where a comma-decimal culture would misread it. Other fields parse with the
				// current culture, which only matters for floats.
				tempDataInfo.value = float.Parse(jsonObject[i]["value_f"].ToString(), CultureInfo.InvariantCulture);

				DataInfoDic.Add(tempDataInfo.id, tempDataInfo);
			}
		}
		else
		{
			DataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, DataInfo>>("Gem_Data_Binary.json");
		}
	}

	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "Gem_Data_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, DataInfo>>(strFile, DataInfoDic);
		CB(binaryFileList);
	}
}
