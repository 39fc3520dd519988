/*
 * Loads two ban-word tables, general words and nickname words, into dictionaries keyed by id. When
 * GameDefine.LowDataBinaryLoad is false, each JSON row is parsed; otherwise, a whole dictionary is
 * deserialized from a binary file. LowDataConverter writes whichever dictionaries are loaded back
 * out as those binary files. If LoadLowData has not run first, it saves empty tables.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BanWordLowData
{
    public Dictionary<uint, DataInfo> DataInfoDic = new Dictionary<uint, DataInfo>();
    public Dictionary<uint, NickInfo> NickInfoDic = new Dictionary<uint, NickInfo>();

    [Serializable]
    public class DataInfo
	{
		public uint id;
		/// <summary>
		/// Holds the value after SSecureBYTE, so read it only through type, which passes it through
		/// GSecureBYTE.
		/// </summary>
		byte _type;
        public byte type
        {
            get { return EncryptHelper.GSecureBYTE(_type); }
            set { _type = EncryptHelper.SSecureBYTE(value); }
        }
		public string banWord;
    }
    [Serializable]
    public class NickInfo
    {
        public uint id;
        byte _type;
        public byte type
        {
            get { return EncryptHelper.GSecureBYTE(_type); }
            set { _type = EncryptHelper.SSecureBYTE(value); }
        }
        public string banWord;
    }


    public void LoadLowData()
    {
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject jObj_1 = JsonLoader.instance.LoadJsonFile("BanWord_Data.json");

            for (int i = 0; i < jObj_1.list.Count; i++)
            {                    
                DataInfo newInfo = new DataInfo();
                // uint.Parse throws on a negative or non-numeric id, and byte.Parse throws on a
                // type above 255, stopping the load partway.
                newInfo.id = uint.Parse(jObj_1[i]["id_ui"].ToString());
                newInfo.type = byte.Parse(jObj_1[i]["type_b"].ToString());
                newInfo.banWord = jObj_1[i]["banWord_c"].str;

                // Add throws on a duplicate id, leaving only the rows read before it.
                DataInfoDic.Add(newInfo.id, newInfo);
            }
        }
        else
        {
            // Replaces the dictionary outright, so any entries already in it are dropped.
            DataInfoDic = JsonLoader.instance.BinaryLoadTableData<Dictionary<uint, DataInfo>>("BanWord_Data_Binary.json");
        }

        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject jObj_1 = JsonLoader.instance.LoadJsonFile("BanWord_Nick.json");

            for (int i = 0; i < jObj_1.list.Count; i++)
            {
                NickInfo newInfo = new NickInfo();
                newInfo.id = uint.Parse(jObj_1[i]["id_ui"].ToString());
                newInfo.type = byte.Parse(jObj_1[i]["type_b"].ToString());
                newInfo.banWord = jObj_1[i]["banWord_c"].str;

                NickInfoDic.Add(newInfo.id, newInfo);
            }
        }
        else
        {
            NickInfoDic = JsonLoader.instance.BinaryLoadTableData<Dictionary<uint, NickInfo>>("BanWord_Nick_Binary.json");
        }
    }

    public void LowDataConverter(Action<List<string>> CB)//파일 컨버팅 함수.
    {
        List<string> ChangeFileName = new List<string>();

        string fileName = "BanWord_Data_Binary.json";
        ChangeFileName.Add(fileName);
        JsonLoader.instance.BinarySaveTableData<Dictionary<uint, DataInfo>>(fileName, DataInfoDic);

        fileName = "BanWord_Nick_Binary.json";
        ChangeFileName.Add(fileName);
        JsonLoader.instance.BinarySaveTableData<Dictionary<uint, NickInfo>>(fileName, NickInfoDic);

        // Called only after both files are saved, with their names in save order.
        CB(ChangeFileName);
    }
}
