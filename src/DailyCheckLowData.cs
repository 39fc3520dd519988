/*
 * Holds the daily check tables: event rows keyed by index, and reward rows kept in file order.
 * GameDefine.LowDataBinaryLoad chooses between JSON parsing, which appends rows, and one binary
 * load per table, which replaces the collection. LowDataConverter saves both tables back under the
 * binary names.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class DailyCheckLowData
{
	[Serializable]
	public class DataInfo
	{
		public int index;
		public byte type;
		public byte array;
		public byte maxday;
		/// <summary>
		/// sDate and eDate are kept as the raw strings from the file; nothing here parses or checks
		/// them as dates.
		/// </summary>
		public string sDate;
		public string eDate;
	}
	public Dictionary<int, DataInfo> DataInfoDic = new Dictionary<int, DataInfo>();

	[Serializable]
	public class RewardInfo
	{
		public int index;
		public byte day;
		/// <summary>
		/// mailIdx is parsed as UInt16, so it must be 0 to 65535; a larger value throws
		/// OverflowException.
		/// </summary>
		public UInt16 mailIdx;
	}
	/// <summary>
	/// Reward rows have no key, so several can share an index with different days.
	/// </summary>
	public List<RewardInfo> RewardInfoList = new List<RewardInfo>();

	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("DailyCheck_Data.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				DataInfo tempDataInfo = new DataInfo();
				tempDataInfo.index = int.Parse(jsonObject[i]["index_i"].ToString());
				tempDataInfo.type = byte.Parse(jsonObject[i]["type_b"].ToString());
				tempDataInfo.array = byte.Parse(jsonObject[i]["array_b"].ToString());
				tempDataInfo.maxday = byte.Parse(jsonObject[i]["maxday_b"].ToString());
				tempDataInfo.sDate = jsonObject[i]["sDate_c"].str;
				tempDataInfo.eDate = jsonObject[i]["eDate_c"].str;

				// A repeated index makes Dictionary.Add throw ArgumentException.
				DataInfoDic.Add(tempDataInfo.index, tempDataInfo);
			}
		}
		else
		{
			DataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<int, DataInfo>>("DailyCheck_Data_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("DailyCheck_Reward.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				RewardInfo tempRewardInfo = new RewardInfo();
				tempRewardInfo.index = int.Parse(jsonObject[i]["index_i"].ToString());
				tempRewardInfo.day = byte.Parse(jsonObject[i]["day_b"].ToString());
				tempRewardInfo.mailIdx = UInt16.Parse(jsonObject[i]["mailIdx_us"].ToString());

				RewardInfoList.Add(tempRewardInfo);
			}
		}
		else
		{
			RewardInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<RewardInfo>>("DailyCheck_Reward_Binary.json");
		}
	}

	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "DailyCheck_Data_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<int, DataInfo>>(strFile, DataInfoDic);
		strFile = "DailyCheck_Reward_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<RewardInfo>>(strFile, RewardInfoList);
		// CB receives the two names in save order; a null CB throws after both files have been
		// written.
		CB(binaryFileList);
	}
}
