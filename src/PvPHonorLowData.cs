/*
 * Holds two PvP honor tables, rank tiers and win-streak points, each filled either by parsing JSON
 * rows or by reading the binary file LowDataConverter wrote from the same list.
 * GameDefine.LowDataBinaryLoad chooses the path for both tables, so converting makes sense only
 * after a JSON load has filled the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PvPHonorLowData
{
	[Serializable]
	public class HonorTierInfo
	{
		public UInt32 minRank;
		public UInt32 maxRank;
		public string icon;
		public byte slotOpenCount;
	}
	public List<HonorTierInfo> HonorTierInfoList = new List<HonorTierInfo>();

	[Serializable]
	public class PointInfo
	{
		public UInt32 winningStreak;
		public UInt32 point;
	}
	public List<PointInfo> PointInfoList = new List<PointInfo>();

	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			// Keys carry a type suffix matching the field; a missing key gives null from the
			// indexer, and calling ToString on it throws NullReferenceException.
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("PvPHonor_HonorTier.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				HonorTierInfo tempHonorTierInfo = new HonorTierInfo();
				tempHonorTierInfo.minRank = UInt32.Parse(jsonObject[i]["minRank_ui"].ToString());
				tempHonorTierInfo.maxRank = UInt32.Parse(jsonObject[i]["maxRank_ui"].ToString());
				tempHonorTierInfo.icon = jsonObject[i]["icon_c"].str;
				// byte.Parse throws OverflowException for values above 255.
				tempHonorTierInfo.slotOpenCount = byte.Parse(jsonObject[i]["slotOpenCount_b"].ToString());

				// The JSON path appends, so a second call doubles the rows; the binary path
				// replaces the list.
				HonorTierInfoList.Add(tempHonorTierInfo);
			}
		}
		else
		{
			HonorTierInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<HonorTierInfo>>("PvPHonor_HonorTier_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("PvPHonor_Point.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				PointInfo tempPointInfo = new PointInfo();
				tempPointInfo.winningStreak = UInt32.Parse(jsonObject[i]["winningStreak_ui"].ToString());
				tempPointInfo.point = UInt32.Parse(jsonObject[i]["point_ui"].ToString());

				PointInfoList.Add(tempPointInfo);
			}
		}
		else
		{
			PointInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<PointInfo>>("PvPHonor_Point_Binary.json");
		}
	}

	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "PvPHonor_HonorTier_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<HonorTierInfo>>(strFile, HonorTierInfoList);
		strFile = "PvPHonor_Point_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<PointInfo>>(strFile, PointInfoList);
		// CB gets both file names in save order once both saves have returned.
		CB(binaryFileList);
	}
}
