/*
 * Holds two item tables, item rows and buff rows, each in a dictionary keyed by its plain id
 * field. LoadLowData fills them from JSON or from binary files, according to
 * GameDefine.LowDataBinaryLoad. LowDataConverter writes both dictionaries to the file names the
 * binary branch reads and reports those names to its callback.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ItemLowData
{
	/// <summary>
	/// Item row. id is plain and used as the dictionary key; stringId, itemType and unitId go
	/// through EncryptHelper, and icon is a plain string.
	/// </summary>
	[Serializable]
	public class DataInfo
	{
		public UInt32 id;
		UInt32 _stringId = 0;
		public UInt32 stringId { get { return EncryptHelper.GSecureUINT(_stringId); } set { _stringId = EncryptHelper.SSecureUINT(value); } }
		byte _itemType = 0;
		public byte itemType { get { return EncryptHelper.GSecureBYTE(_itemType); } set { _itemType = EncryptHelper.SSecureBYTE(value); } }
		public string icon;
		UInt32 _unitId = 0;
		public UInt32 unitId { get { return EncryptHelper.GSecureUINT(_unitId); } set { _unitId = EncryptHelper.SSecureUINT(value); } }
	}
	/// <summary>
	/// Keyed by id. A repeated id_ui value in Item_Data.json makes Dictionary.Add throw
	/// ArgumentException, ending the load with earlier rows kept.
	/// </summary>
	public Dictionary<UInt32, DataInfo> DataInfoDic = new Dictionary<UInt32, DataInfo>();

	[Serializable]
	public class BuffInfo
	{
		public UInt32 id;
		UInt32 _stringId = 0;
		public UInt32 stringId { get { return EncryptHelper.GSecureUINT(_stringId); } set { _stringId = EncryptHelper.SSecureUINT(value); } }
		byte _buffType = 0;
		public byte buffType { get { return EncryptHelper.GSecureBYTE(_buffType); } set { _buffType = EncryptHelper.SSecureBYTE(value); } }
		byte _overlap = 0;
		public byte overlap { get { return EncryptHelper.GSecureBYTE(_overlap); } set { _overlap = EncryptHelper.SSecureBYTE(value); } }
		public string icon;
		UInt32 _buffTime = 0;
		public UInt32 buffTime { get { return EncryptHelper.GSecureUINT(_buffTime); } set { _buffTime = EncryptHelper.SSecureUINT(value); } }
		UInt32 _value = 0;
		public UInt32 value { get { return EncryptHelper.GSecureUINT(_value); } set { _value = EncryptHelper.SSecureUINT(value); } }
		UInt16 _mailId = 0;
		public UInt16 mailId { get { return EncryptHelper.GSecureUSHORT(_mailId); } set { _mailId = EncryptHelper.SSecureUSHORT(value); } }
		public string mailBuffIcon;
	}
	/// <summary>
	/// Keyed by id in the same way, so a repeated id in Item_Buff.json throws on Add.
	/// </summary>
	public Dictionary<UInt32, BuffInfo> BuffInfoDic = new Dictionary<UInt32, BuffInfo>();
	/// <summary>
	/// Loads items, then buffs. The JSON branch adds into the existing dictionaries, so running it
	/// a second time throws on the first id already present. The binary branch replaces each
	/// dictionary with the one BinaryLoadTableData returns.
	/// </summary>
	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Item_Data.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				DataInfo tempDataInfo = new DataInfo();
				tempDataInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempDataInfo.stringId = UInt32.Parse(jsonObject[i]["stringId_ui"].ToString());
				tempDataInfo.itemType = byte.Parse(jsonObject[i]["itemType_b"].ToString());
				tempDataInfo.icon = jsonObject[i]["icon_c"].str;
				tempDataInfo.unitId = UInt32.Parse(jsonObject[i]["unitId_ui"].ToString());

				DataInfoDic.Add(tempDataInfo.id, tempDataInfo);
			}
		}
		else
		{
			DataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, DataInfo>>("Item_Data_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Item_Buff.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				BuffInfo tempBuffInfo = new BuffInfo();
				tempBuffInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempBuffInfo.stringId = UInt32.Parse(jsonObject[i]["stringId_ui"].ToString());
				tempBuffInfo.buffType = byte.Parse(jsonObject[i]["buffType_b"].ToString());
				// overlap is parsed with byte.Parse, so text above 255 throws OverflowException.
				tempBuffInfo.overlap = byte.Parse(jsonObject[i]["overlap_b"].ToString());
				tempBuffInfo.icon = jsonObject[i]["icon_c"].str;
				tempBuffInfo.buffTime = UInt32.Parse(jsonObject[i]["buffTime_ui"].ToString());
				tempBuffInfo.value = UInt32.Parse(jsonObject[i]["value_ui"].ToString());
				// mailId is UInt16 and must fit between 0 and 65535, or Parse throws.
				tempBuffInfo.mailId = UInt16.Parse(jsonObject[i]["mailId_us"].ToString());
				tempBuffInfo.mailBuffIcon = jsonObject[i]["mailBuffIcon_c"].str;

				BuffInfoDic.Add(tempBuffInfo.id, tempBuffInfo);
			}
		}
		else
		{
			BuffInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, BuffInfo>>("Item_Buff_Binary.json");
		}
	}

	/// <summary>
	/// Saves DataInfoDic and BuffInfoDic under the two binary names, then calls CB with those
	/// names. The files hold whatever the dictionaries contain at that moment, which is nothing if
	/// no JSON load ran first.
	/// </summary>
	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "Item_Data_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, DataInfo>>(strFile, DataInfoDic);
		strFile = "Item_Buff_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, BuffInfo>>(strFile, BuffInfoDic);
		CB(binaryFileList);
	}
}
