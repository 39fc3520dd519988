/*
 * Holds the event package table keyed by id. It is loaded by parsing Event_Package.json or, when
 * GameDefine.LowDataBinaryLoad is set, by one binary load, and LowDataConverter saves it back to
 * binary.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

public class EventLowData
{
	[Serializable]
	public class PackageInfo
	{
		public UInt32 id;
		public UInt32 Name;
		public float cashSaleId;
		public float iOSCashSaleId;
		public JsonCustomData mailId;
	}
	public Dictionary<UInt32, PackageInfo> PackageInfoDic = new Dictionary<UInt32, PackageInfo>();

	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Event_Package.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				PackageInfo tempPackageInfo = new PackageInfo();
				tempPackageInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempPackageInfo.Name = UInt32.Parse(jsonObject[i]["Name_ui"].ToString());
				// InvariantCulture makes "1.5" parse as 1.5 on every device; under a comma-decimal
				// locale, the default parse would reject it or read it as a different number.
				tempPackageInfo.cashSaleId = float.Parse(jsonObject[i]["cashSaleId_f"].ToString(), CultureInfo.InvariantCulture);
				tempPackageInfo.iOSCashSaleId = float.Parse(jsonObject[i]["iOSCashSaleId_f"].ToString(), CultureInfo.InvariantCulture);
				tempPackageInfo.mailId = new JsonCustomData(jsonObject[i]["mailId_j"].ToString());

				// A repeated id makes Dictionary.Add throw ArgumentException.
				PackageInfoDic.Add(tempPackageInfo.id, tempPackageInfo);
			}
		}
		else
		{
			PackageInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, PackageInfo>>("Event_Package_Binary.json");
		}
	}

	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "Event_Package_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, PackageInfo>>(strFile, PackageInfoDic);
		// CB receives a list holding one name.
		CB(binaryFileList);
	}
}
