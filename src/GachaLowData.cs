/*
 * Loads two gacha tables: the honor store, keyed by id, and the pray rewards, kept in file order.
 * GameDefine.LowDataBinaryLoad picks the source. When it is false, each JSON file is parsed field
 * by field; when it is true, the binary file is deserialized whole. LowDataConverter writes
 * whatever is loaded back out as binary and reports the file names. The binary files therefore
 * only hold rows if a load has already run on this instance.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GachaLowData
{
	[Serializable]
	public class HonorStoreInfo
	{
		public UInt32 id;
		public byte rewardType;
		public UInt32 itemLink;
	}
	/// <summary>
	/// Keyed by id. In the JSON path a duplicate id makes Add throw, which stops the load partway.
	/// </summary>
	public Dictionary<UInt32, HonorStoreInfo> HonorStoreInfoDic = new Dictionary<UInt32, HonorStoreInfo>();

	[Serializable]
	public class PrayInfo
	{
		public byte rewardType;
		public UInt32 itemLink;
		public UInt32 count;
		public string icon;
	}
	/// <summary>
	/// A list with no key, so duplicate rows stay and order follows the file.
	/// </summary>
	public List<PrayInfo> PrayInfoList = new List<PrayInfo>();

	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Gacha_HonorStore.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				HonorStoreInfo tempHonorStoreInfo = new HonorStoreInfo();
				tempHonorStoreInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempHonorStoreInfo.rewardType = byte.Parse(jsonObject[i]["rewardType_b"].ToString());
				tempHonorStoreInfo.itemLink = UInt32.Parse(jsonObject[i]["itemLink_ui"].ToString());

				HonorStoreInfoDic.Add(tempHonorStoreInfo.id, tempHonorStoreInfo);
			}
		}
		else
		{
			// The binary path replaces the dictionary object itself rather than adding into the
			// existing one.
			HonorStoreInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, HonorStoreInfo>>("Gacha_HonorStore_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Gacha_Pray.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				PrayInfo tempPrayInfo = new PrayInfo();
				tempPrayInfo.rewardType = byte.Parse(jsonObject[i]["rewardType_b"].ToString());
				tempPrayInfo.itemLink = UInt32.Parse(jsonObject[i]["itemLink_ui"].ToString());
				tempPrayInfo.count = UInt32.Parse(jsonObject[i]["count_ui"].ToString());
				// The icon is read through .str as a plain string, not parsed.
				tempPrayInfo.icon = jsonObject[i]["icon_c"].str;

				PrayInfoList.Add(tempPrayInfo);
			}
		}
		else
		{
			PrayInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<PrayInfo>>("Gacha_Pray_Binary.json");
		}
	}

	/// <summary>
	/// Saves both tables under fixed names, then calls CB once with the two names in save order. A
	/// null CB throws after both files are written.
	/// </summary>
	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "Gacha_HonorStore_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, HonorStoreInfo>>(strFile, HonorStoreInfoDic);
		strFile = "Gacha_Pray_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<PrayInfo>>(strFile, PrayInfoList);
		CB(binaryFileList);
	}
}
