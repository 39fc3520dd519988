/*
 * Holds the Loading table rows and fills them either by parsing Loading_Loading.json field by
 * field or by deserializing its binary copy, as GameDefine.LowDataBinaryLoad chooses;
 * LowDataConverter writes the current rows out as that binary copy.
 */
using System;
using System.Collections.Generic;



public class LoadingLowData
{
	[Serializable]
	public class LoadingInfo
	{
		public ushort index;
		byte _type;
		/// <summary>
		/// _type is kept in the form EncryptHelper produces, so reads and writes must go through
		/// this property.
		/// </summary>
		public byte type
		{
			get
			{
				return EncryptHelper.GSecureBYTE(_type);
			}
			set
			{
				_type = EncryptHelper.SSecureBYTE(value);
			}
		}

		public string image;
    }

    public List<LoadingInfo> LoadingInfoList = new List<LoadingInfo>();
    public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject LoadingObj = JsonLoader.instance.LoadJsonFile("Loading_Loading.json");

			// The JSON path appends to the existing list, so calling it twice duplicates the rows;
			// the binary path replaces the list.
			for (int i = 0; i < LoadingObj.list.Count; i++)
			{
				LoadingInfo data = new LoadingInfo();
				data.index = ushort.Parse(LoadingObj[i]["index_us"].ToString());
				data.type = byte.Parse(LoadingObj[i]["type_b"].ToString());

				data.image = LoadingObj[i]["image_c"].str;

				LoadingInfoList.Add(data);
			}
		}
		else
		{
			LoadingInfoList = JsonLoader.instance.BinaryLoadTableData<List<LoadingInfo>>("Loading_Loading_Binary.json");
		}
	}

	public void LowDataConverter(Action<List<string>> CB)
	{
		string filename;
		List<string> converterlist = new List<string>();

		filename = "Loading_Loading_Binary.json";
		converterlist.Add(filename);
		JsonLoader.instance.BinarySaveTableData<List<LoadingInfo>>(filename, LoadingInfoList);

		CB(converterlist);
	}

}
