/*
 * Holds the localized text tables in memory, one keyed dictionary per table plus one list, and
 * fills them in one of two ways. LoadLowData checks GameDefine.LowDataBinaryLoad before each
 * table. When it is false, it reads a JSON file row by row through the JsonLoader singleton and
 * adds the parsed objects. When it is true, it replaces the whole collection with what
 * BinaryLoadTableData returns for the matching _Binary file. LowDataConverter goes the other way,
 * writing every collection under those same _Binary names and then reporting the names to a
 * callback, so a JSON-mode load followed by the converter produces the files a binary-mode load
 * reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class LocaleLowData
{
    [Serializable]
    public class DataInfo
    {
        public uint id;
        public string title;
        public string desc;
    }

    [Serializable]
    public class MessagesInfo
    {
        public string id; //key
        public string title;
        public string desc;
        /// <summary>
        /// Only written through the status setter, which stores EncryptHelper.SSecureBYTE(value);
        /// the getter returns GSecureBYTE of the stored byte.
        /// </summary>
        private byte _status;
        public byte status
        {
            get { return EncryptHelper.GSecureBYTE(_status); }
            set { _status = EncryptHelper.SSecureBYTE(value); }
        }
    }

    [Serializable]
    public class ChatColorInfo
    {
        public uint id;
        public string colorCode;
    }

    [Serializable]
    public class QuestInfo
    {
        public uint questId;       
        public string questName;
        public string text;
        public string completeText;
    }

    [Serializable]
    public class SpeakInfo
    {
        public uint id;
        public string title;
        public string Desc;
    }

    [Serializable]
    public class NickDataInfo
    {
        public ushort Index;
        /// <summary>
        /// Same stored and returned pairing as MessagesInfo.status: the setter stores
        /// SSecureBYTE(value) and the getter returns GSecureBYTE(_Type).
        /// </summary>
        private byte _Type;
        public byte Type
        {
            get { return EncryptHelper.GSecureBYTE(_Type); }
            set { _Type = EncryptHelper.SSecureBYTE(value); }
        }
        public string Nick;
    }

    /// <summary>
    /// Same fields and same Type handling as NickDataInfo, but filled from the Locale_ChatData
    /// table and kept in its own dictionary.
    /// </summary>
    [Serializable]
    public class ChatDataInfo
    {
        public ushort Index;
        private byte _Type;
        public byte Type
        {
            get { return EncryptHelper.GSecureBYTE(_Type); }
            set { _Type = EncryptHelper.SSecureBYTE(value); }
        }
        public string Nick;
    }

    [Serializable]
    public class MailDataInfo
    {
        public ushort index;
        public string MailText;
    }

    [Serializable]
    public class LoadingInfo
    {
        public ushort index; // 인덱스
        /// <summary>
        /// As with the other Type fields, values pass through EncryptHelper only in the type
        /// property's setter and getter.
        /// </summary>
        private byte _type;
        public byte type
        {
            get { return EncryptHelper.GSecureBYTE(_type); }
            set { _type = EncryptHelper.SSecureBYTE(value); }
        }
        public string loadingText;
    }

    /// <summary>
    /// Each dictionary is keyed by its row's id or index field, and the JSON load adds entries
    /// without clearing first. A key repeated within one file, or a second JSON-mode LoadLowData on
    /// the same instance, makes Dictionary.Add throw ArgumentException.
    /// </summary>
    public Dictionary<uint, DataInfo> DataInfoDic = new Dictionary<uint, DataInfo>();
    public Dictionary<string, MessagesInfo> MessagesInfoDic = new Dictionary<string, MessagesInfo>();
    public Dictionary<uint, ChatColorInfo> ChatColorInfoDic = new Dictionary<uint, ChatColorInfo>();
    public Dictionary<uint, QuestInfo> QuestInfoDic = new Dictionary<uint, QuestInfo>();
    public Dictionary<uint, SpeakInfo> SpeakInfoDic = new Dictionary<uint, SpeakInfo>();
    public Dictionary<ushort, NickDataInfo> NickDataInfoDic = new Dictionary<ushort, NickDataInfo>();
    public Dictionary<ushort, ChatDataInfo> ChatDataInfoDic = new Dictionary<ushort, ChatDataInfo>();
    public Dictionary<ushort, MailDataInfo> MailDataInfoDic = new Dictionary<ushort, MailDataInfo>();
    /// <summary>
    /// Loading rows live in a list rather than a dictionary, so no key uniqueness is enforced on
    /// index.
    /// </summary>
    public List<LoadingInfo> LoadingInfoList = new List<LoadingInfo>();

    /// <summary>
    /// Fills all nine collections in a fixed order and reads the flag again before each table. The
    /// first parse or Add failure throws out of the method, leaving earlier tables filled and later
    /// ones untouched.
    /// </summary>
    public void LoadLowData()
    {
        if (GameDefine.LowDataBinaryLoad == false)
        {
            // Row fields are looked up by name with a type suffix: _ui, _us and _b values are
            // turned to text with ToString and parsed, while _c values are read as strings through
            // .str.
            var tempData = Singleton<JsonLoader>.instance.LoadJsonFile("Locale_Data.json");
            for (int i = 0; i < tempData.list.Count; i++)
            {
                var tempObj = new DataInfo();
                // uint.Parse throws FormatException on non-numeric text and OverflowException
                // outside 0 to 4294967295, so an id of -1 stops the load here.
                tempObj.id = uint.Parse(tempData[i]["id_ui"].ToString());
                tempObj.title = tempData[i]["title_c"].str;
                tempObj.desc = tempData[i]["desc_c"].str;

                DataInfoDic.Add(tempObj.id, tempObj);
            }
        }
        else
        {
            // The binary branch assigns a new object instead of merging into the old one,
            // replacing whatever the field held, including the empty dictionary from its
            // initializer.
            DataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<uint, DataInfo>>("Locale_Data_Binary.json");
        }

        if (GameDefine.LowDataBinaryLoad == false)
        { 
            var tempData = Singleton<JsonLoader>.instance.LoadJsonFile("Locale_Messages.json");
            for (int i = 0; i < tempData.list.Count; i++)
            {
                var tempObj = new MessagesInfo();
                tempObj.id = tempData[i]["id_c"].str;
                tempObj.title = tempData[i]["title_c"].str;
                tempObj.desc = tempData[i]["desc_c"].str;
                // Assigning through the status setter stores SSecureBYTE of the parsed byte.
                // byte.Parse accepts 0 to 255, so a status_b of 300 throws OverflowException.
                tempObj.status = byte.Parse(tempData[i]["status_b"].ToString());

                // Message ids are strings and, with the default comparer, are matched
                // case-sensitively exactly as written in id_c.
                MessagesInfoDic.Add(tempObj.id, tempObj);
            }
        }
        else
        {
            MessagesInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<string, MessagesInfo>>("Locale_Messages_Binary.json");
        }

        if (GameDefine.LowDataBinaryLoad == false)
        {
            var tempData = Singleton<JsonLoader>.instance.LoadJsonFile("Locale_ChatColor.json");
            for (int i = 0; i < tempData.list.Count; i++)
            {
                var tempObj = new ChatColorInfo();
                tempObj.id = uint.Parse(tempData[i]["id_ui"].ToString());
                tempObj.colorCode = tempData[i]["colorCode_c"].str;

                ChatColorInfoDic.Add(tempObj.id, tempObj);
            }
        }
        else
        {
            ChatColorInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<uint, ChatColorInfo>>("Locale_ChatColor_Binary.json");
        }

        if (GameDefine.LowDataBinaryLoad == false)
        {
            var tempData = Singleton<JsonLoader>.instance.LoadJsonFile("Locale_Quest.json");
            for (int i = 0; i < tempData.list.Count; i++)
            {
                var tempObj = new QuestInfo();
                tempObj.questId = uint.Parse(tempData[i]["questId_ui"].ToString());
                tempObj.questName = tempData[i]["questName_c"].str;
                tempObj.text = tempData[i]["text_c"].str;
                tempObj.completeText = tempData[i]["completeText_c"].str;

                QuestInfoDic.Add(tempObj.questId, tempObj);
            }
        }
        else
        {
            QuestInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<uint, QuestInfo>>("Locale_Quest_Binary.json");
        }

        if (GameDefine.LowDataBinaryLoad == false)
        {
            var tempData = Singleton<JsonLoader>.instance.LoadJsonFile("Locale_Speak.json");
            for (int i = 0; i < tempData.list.Count; i++)
            {
                var tempObj = new SpeakInfo();
                tempObj.id = uint.Parse(tempData[i]["id_ui"].ToString());
                tempObj.title = tempData[i]["title_c"].str;
                // This table's description column is Desc_c, capitalised like the Desc field,
                // unlike desc_c in the Data and Messages tables.
                tempObj.Desc = tempData[i]["Desc_c"].str;

                SpeakInfoDic.Add(tempObj.id, tempObj);
            }
        }
        else
        {
            SpeakInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<uint, SpeakInfo>>("Locale_Speak_Binary.json");
        }

        if (GameDefine.LowDataBinaryLoad == false)
        {
            var tempData = Singleton<JsonLoader>.instance.LoadJsonFile("Locale_NickData.json");
            for (int i = 0; i < tempData.list.Count; i++)
            {
                var tempObj = new NickDataInfo();

                // Index is parsed as ushort, so values must fit 0 to 65535 or ushort.Parse throws
                // OverflowException.
                tempObj.Index = ushort.Parse(tempData[i]["Index_us"].ToString());
                tempObj.Type = byte.Parse(tempData[i]["Type_b"].ToString());
                tempObj.Nick = tempData[i]["Nick_c"].str;

                NickDataInfoDic.Add(tempObj.Index, tempObj);
            }
        }
        else
        {
            NickDataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<ushort, NickDataInfo>>("Locale_NickData_Binary.json");
        }

        if (GameDefine.LowDataBinaryLoad == false)
        {
            var tempData = Singleton<JsonLoader>.instance.LoadJsonFile("Locale_ChatData.json");
            for (int i = 0; i < tempData.list.Count; i++)
            {
                var tempObj = new ChatDataInfo();

                tempObj.Index = ushort.Parse(tempData[i]["Index_us"].ToString());
                tempObj.Type = byte.Parse(tempData[i]["Type_b"].ToString());
                tempObj.Nick = tempData[i]["Nick_c"].str;

                ChatDataInfoDic.Add(tempObj.Index, tempObj);
            }
        }
        else
        {
            ChatDataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<ushort, ChatDataInfo>>("Locale_ChatData_Binary.json");
        }


        if (GameDefine.LowDataBinaryLoad == false)
        {
            var tempData = Singleton<JsonLoader>.instance.LoadJsonFile("Locale_MailData.json");
            for (int i = 0; i < tempData.list.Count; i++)
            {
                var tempObj = new MailDataInfo();
                // The mail table's key column is index_us in lower case, while the nick and chat
                // tables read Index_us.
                tempObj.index = ushort.Parse(tempData[i]["index_us"].ToString());
                tempObj.MailText = tempData[i]["MailText_c"].str;

                MailDataInfoDic.Add(tempObj.index, tempObj);
            }
        }
        else
        {
            MailDataInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<ushort, MailDataInfo>>("Locale_MailData_Binary.json");
        }

        if (GameDefine.LowDataBinaryLoad == false)
        {
            var tempData = Singleton<JsonLoader>.instance.LoadJsonFile("Locale_Loading.json");
            for (int i = 0; i < tempData.list.Count; i++)
            {
                var tempObj = new LoadingInfo();
                tempObj.index = ushort.Parse(tempData[i]["index_us"].ToString());
                tempObj.type = byte.Parse(tempData[i]["type_b"].ToString());
                tempObj.loadingText = tempData[i]["loadingText_c"].str;

                // Appended with no key check, so a repeated index_us yields two entries, and rows
                // keep their file order.
                LoadingInfoList.Add(tempObj);
            }
        }
        else
        {
            LoadingInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<LoadingInfo>>("Locale_Loading_Binary.json");
        }
    }

    /// <summary>
    /// Saves the collections exactly as they stand at call time, so it is meaningful only after
    /// they have been filled. Each file name is recorded just before its save. CB receives all nine
    /// names, in load order, only after every save returns, so a throwing save means CB is never
    /// called.
    /// </summary>
    public void LowDataConverter(Action<List<string>> CB)
    {
        string FileName;
        List<string> FileList = new List<string>();

        // These names must stay identical to the ones the binary branch of LoadLowData reads, or a
        // later binary-mode load looks for files this method never wrote.
        FileName = "Locale_Data_Binary.json";
        FileList.Add(FileName);
        Singleton<JsonLoader>.instance.BinarySaveTableData(FileName, DataInfoDic);

        FileName = "Locale_Messages_Binary.json";
        FileList.Add(FileName);
        Singleton<JsonLoader>.instance.BinarySaveTableData(FileName, MessagesInfoDic);

        FileName = "Locale_ChatColor_Binary.json";
        FileList.Add(FileName);
        Singleton<JsonLoader>.instance.BinarySaveTableData(FileName, ChatColorInfoDic);

        FileName = "Locale_Quest_Binary.json";
        FileList.Add(FileName);
        Singleton<JsonLoader>.instance.BinarySaveTableData(FileName, QuestInfoDic);

        FileName = "Locale_Speak_Binary.json";
        FileList.Add(FileName);
        Singleton<JsonLoader>.instance.BinarySaveTableData(FileName, SpeakInfoDic);

        FileName = "Locale_NickData_Binary.json";
        FileList.Add(FileName);
        Singleton<JsonLoader>.instance.BinarySaveTableData(FileName, NickDataInfoDic);

        FileName = "Locale_ChatData_Binary.json";
        FileList.Add(FileName);
        Singleton<JsonLoader>.instance.BinarySaveTableData(FileName, ChatDataInfoDic);

        FileName = "Locale_MailData_Binary.json";
        FileList.Add(FileName);
        Singleton<JsonLoader>.instance.BinarySaveTableData(FileName, MailDataInfoDic);

        FileName = "Locale_Loading_Binary.json";
        FileList.Add(FileName);
        // The loading table is saved as a List<LoadingInfo>, the same type BinaryLoadTableData is
        // asked for when it is read back.
        Singleton<JsonLoader>.instance.BinarySaveTableData(FileName, LoadingInfoList);

        // CB is invoked directly, so passing null throws NullReferenceException here, after all
        // files have already been written.
        CB(FileList);

    }
}
