/*
 * Loads the trap table into a dictionary keyed by id, either by parsing JSON rows field by field
 * or from the binary file LowDataConverter saves out of that dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

public class TrapLowData
{
	[Serializable]
	public class DataInfo
	{
		public UInt32 id;
		public byte trapType;
		public UInt32 damage;
		public UInt32 pushPower;
		public float reDelay;
		public string trapEffect;
		public UInt32 trapSound;
		public string dummyName;
		public string dummyEffect;
	}
	public Dictionary<UInt32, DataInfo> DataInfoDic = new Dictionary<UInt32, DataInfo>();

	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Trap_Data.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				DataInfo tempDataInfo = new DataInfo();
				tempDataInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempDataInfo.trapType = byte.Parse(jsonObject[i]["trapType_b"].ToString());
				tempDataInfo.damage = UInt32.Parse(jsonObject[i]["damage_ui"].ToString());
				tempDataInfo.pushPower = UInt32.Parse(jsonObject[i]["pushPower_ui"].ToString());
				// InvariantCulture reads '0.5' as one half even where the device locale writes
				// decimals with a comma; the whole-number fields need no culture.
				tempDataInfo.reDelay = float.Parse(jsonObject[i]["reDelay_f"].ToString(), CultureInfo.InvariantCulture);
				tempDataInfo.trapEffect = jsonObject[i]["trapEffect_c"].str;
				tempDataInfo.trapSound = UInt32.Parse(jsonObject[i]["trapSound_ui"].ToString());
				tempDataInfo.dummyName = jsonObject[i]["dummyName_c"].str;
				tempDataInfo.dummyEffect = jsonObject[i]["dummyEffect_c"].str;

				// A repeated id throws ArgumentException, so a second JSON load fails on its first
				// row.
				DataInfoDic.Add(tempDataInfo.id, tempDataInfo);
			}
		}
		else
		{
			// The binary file replaces the dictionary whole.
			DataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, DataInfo>>("Trap_Data_Binary.json");
		}
	}

	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "Trap_Data_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, DataInfo>>(strFile, DataInfoDic);
		// CB gets the single file name after the save returns.
		CB(binaryFileList);
	}
}
