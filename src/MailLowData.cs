/*
 * Loads the mail reward table into DataInfoDic keyed by index, either by parsing the JSON rows or
 * by reading a binary copy. It can also write the loaded dictionary back out as that binary copy
 * for later loads.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class MailLowData
{
	[Serializable]
	public class DataInfo
	{
		public UInt16 index;
		byte _rewardType = 0;
		/// <summary>
		/// Each property stores its value as the SSecure call returns it and hands it back through
		/// the matching GSecure call, so callers read and write the plain value.
		/// </summary>
		public byte rewardType { get { return EncryptHelper.GSecureBYTE(_rewardType); } set { _rewardType = EncryptHelper.SSecureBYTE(value); } }
		UInt32 _itemLink = 0;
		public UInt32 itemLink { get { return EncryptHelper.GSecureUINT(_itemLink); } set { _itemLink = EncryptHelper.SSecureUINT(value); } }
		UInt32 _value = 0;
		public UInt32 value { get { return EncryptHelper.GSecureUINT(_value); } set { _value = EncryptHelper.SSecureUINT(value); } }
		public byte grade;
	}
	public Dictionary<UInt16, DataInfo> DataInfoDic = new Dictionary<UInt16, DataInfo>();

	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Mail_Data.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				DataInfo tempDataInfo = new DataInfo();
				tempDataInfo.index = UInt16.Parse(jsonObject[i]["index_us"].ToString());
				tempDataInfo.rewardType = byte.Parse(jsonObject[i]["rewardType_b"].ToString());
				tempDataInfo.itemLink = UInt32.Parse(jsonObject[i]["itemLink_ui"].ToString());
				tempDataInfo.value = UInt32.Parse(jsonObject[i]["value_ui"].ToString());
				tempDataInfo.grade = byte.Parse(jsonObject[i]["grade_b"].ToString());

				// Add throws on a repeated index, including when this runs a second time into the
				// same dictionary.
				DataInfoDic.Add(tempDataInfo.index, tempDataInfo);
			}
		}
		else
		{
			DataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt16, DataInfo>>("Mail_Data_Binary.json");
		}
	}

	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "Mail_Data_Binary.json";
		binaryFileList.Add(strFile);
		// Writes whatever DataInfoDic holds now, so LoadLowData must have filled it first.
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt16, DataInfo>>(strFile, DataInfoDic);
		CB(binaryFileList);
	}
}
