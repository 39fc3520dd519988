/*
 * Loads the four AI tables (behaviour, annihilation, passive and action rows) into typed lists,
 * and can write those lists back out as binary table files. LoadLowData picks one source for all
 * four tables from GameDefine.LowDataBinaryLoad: either JSON files parsed column by column, or
 * binary files read through JsonLoader. LowDataConverter saves whatever the lists hold to the same
 * binary file names the binary branch reads. So a JSON-mode load followed by LowDataConverter
 * produces the files that a later binary-mode load uses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class AILowData
{
    /// <summary>
    /// One row of the AI_BehaviorAi table. valueType and actionId live in private backing fields:
    /// the setter passes the value through EncryptHelper.SSecureUINT and the getter through
    /// GSecureUINT, so the raw field holds the transformed form.
    /// </summary>
    [Serializable]
    public class BehaviorAiInfo
    {
        public uint groupId;
        /// <summary>
        /// Holds only what SSecureUINT returned. Writing it directly would skip that step, and the
        /// getter would then return a different number.
        /// </summary>
        private uint _valueType;
        public uint valueType
        {
            get { return EncryptHelper.GSecureUINT(_valueType); }
            set { _valueType = EncryptHelper.SSecureUINT(value); }
        }

        public float value01;
        public float value02;
        public float value03;
        public float value04;
        private uint _actionId;
        public uint actionId
        {
            get { return EncryptHelper.GSecureUINT(_actionId); }
            set { _actionId = EncryptHelper.SSecureUINT(value); }
        }
    }

    /// <summary>
    /// Row of the AI_AnnihilationAi table. It has the same columns as BehaviorAiInfo, and valueType
    /// and actionId are guarded in the same way.
    /// </summary>
    [Serializable]
    public class AnnihilationAiInfo
    {
        public uint groupId;
        private uint _valueType;
        public uint valueType
        {
            get { return EncryptHelper.GSecureUINT(_valueType); }
            set { _valueType = EncryptHelper.SSecureUINT(value); }
        }

        public float value01;
        public float value02;
        public float value03;
        public float value04;
        private uint _actionId;
        public uint actionId
        {
            get { return EncryptHelper.GSecureUINT(_actionId); }
            set { _actionId = EncryptHelper.SSecureUINT(value); }
        }
    }

    /// <summary>
    /// Row of the AI_PassiveAi table. It has the same layout and the same guarded valueType and
    /// actionId as the other AI rows.
    /// </summary>
    [Serializable]
    public class PassiveAiInfo
    {
        public uint groupId;
        private uint _valueType;
        public uint valueType
        {
            get { return EncryptHelper.GSecureUINT(_valueType); }
            set { _valueType = EncryptHelper.SSecureUINT(value); }
        }

        public float value01;
        public float value02;
        public float value03;
        public float value04;
        private uint _actionId;
        public uint actionId
        {
            get { return EncryptHelper.GSecureUINT(_actionId); }
            set { _actionId = EncryptHelper.SSecureUINT(value); }
        }
    }

    /// <summary>
    /// Row of the AI_Action table. It is keyed by id rather than groupId, adds the free-text
    /// value05, and guards speakId the same way as valueType.
    /// </summary>
    [Serializable]
    public class ActionInfo
    {
        public uint id;
        private uint _valueType;
        public uint valueType
        {
            get { return EncryptHelper.GSecureUINT(_valueType); }
            set { _valueType = EncryptHelper.SSecureUINT(value); }
        }

        public float value01;
        public float value02;
        public float value03;
        public float value04;
        public string value05;
        private uint _speakId;
        public uint speakId
        {
            get { return EncryptHelper.GSecureUINT(_speakId); }
            set { _speakId = EncryptHelper.SSecureUINT(value); }
        }
    }



    /// <summary>
    /// These lists are filled by LoadLowData and read by LowDataConverter. In binary mode
    /// LoadLowData assigns a new list object, so a caller holding an earlier reference keeps the
    /// old list.
    /// </summary>
    public List<BehaviorAiInfo> BehaviorAiInfoList = new List<BehaviorAiInfo>();
    public List<AnnihilationAiInfo> AnnihilationAiInfoList = new List<AnnihilationAiInfo>();
    public List<PassiveAiInfo> PassiveAiInfoList = new List<PassiveAiInfo>();
    public List<ActionInfo> ActionInfoList = new List<ActionInfo>();

    public AILowData()
    {
    }

    /// <summary>
    /// Fills the tables in a fixed order: behaviour, annihilation, passive, action. In JSON mode
    /// rows are appended to whatever each list already holds. In binary mode each list is replaced
    /// wholesale by the result of BinaryLoadTableData.
    /// </summary>
    public void LoadLowData()
    {

        // The same flag is tested for every table, so all four come from the same kind of source.
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("AI_BehaviorAi.json");

            // Column keys carry a type suffix: _ui is parsed with uint.Parse, _f with float.Parse
            // and _c read as a string. A value such as "-1" or "2.5" in a _ui column makes
            // uint.Parse throw, which ends the load with only the rows already added.
            for (int i = 0; i < jsonObject.list.Count; i++)
            {
                BehaviorAiInfo _info = new BehaviorAiInfo();
                _info.groupId = uint.Parse(jsonObject[i]["groupId_ui"].ToString());
                // Assigning through the property, not the backing field, is what applies
                // SSecureUINT.
                _info.valueType = uint.Parse(jsonObject[i]["valueType_ui"].ToString());
                // float.Parse reads the decimal separator from the invariant culture.
                _info.value01 = float.Parse(jsonObject[i]["value01_f"].ToString(), CultureInfo.InvariantCulture);
                _info.value02 = float.Parse(jsonObject[i]["value02_f"].ToString(), CultureInfo.InvariantCulture);
                _info.value03 = float.Parse(jsonObject[i]["value03_f"].ToString(), CultureInfo.InvariantCulture);
                _info.value04 = float.Parse(jsonObject[i]["value04_f"].ToString(), CultureInfo.InvariantCulture);
                _info.actionId = uint.Parse(jsonObject[i]["actionId_ui"].ToString());
                BehaviorAiInfoList.Add(_info);
            }
        }
        else
            BehaviorAiInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<BehaviorAiInfo>>("AI_BehaviorAi_Binary.json");


        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("AI_AnnihilationAi.json");

            for (int i = 0; i < jsonObject.list.Count; i++)
            {
                AnnihilationAiInfo _info = new AnnihilationAiInfo();
                _info.groupId = uint.Parse(jsonObject[i]["groupId_ui"].ToString());
                _info.valueType = uint.Parse(jsonObject[i]["valueType_ui"].ToString());
                _info.value01 = float.Parse(jsonObject[i]["value01_f"].ToString(), CultureInfo.InvariantCulture);
                _info.value02 = float.Parse(jsonObject[i]["value02_f"].ToString(), CultureInfo.InvariantCulture);
                _info.value03 = float.Parse(jsonObject[i]["value03_f"].ToString(), CultureInfo.InvariantCulture);
                _info.value04 = float.Parse(jsonObject[i]["value04_f"].ToString(), CultureInfo.InvariantCulture);
                _info.actionId = uint.Parse(jsonObject[i]["actionId_ui"].ToString());
                AnnihilationAiInfoList.Add(_info);
            }
        }
        else
            AnnihilationAiInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<AnnihilationAiInfo>>("AI_AnnihilationAi_Binary.json");


        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("AI_PassiveAi.json");

            for (int i = 0; i < jsonObject.list.Count; i++)
            {
                PassiveAiInfo _info = new PassiveAiInfo();
                _info.groupId = uint.Parse(jsonObject[i]["groupId_ui"].ToString());
                _info.valueType = uint.Parse(jsonObject[i]["valueType_ui"].ToString());
                _info.value01 = float.Parse(jsonObject[i]["value01_f"].ToString(), CultureInfo.InvariantCulture);
                _info.value02 = float.Parse(jsonObject[i]["value02_f"].ToString(), CultureInfo.InvariantCulture);
                _info.value03 = float.Parse(jsonObject[i]["value03_f"].ToString(), CultureInfo.InvariantCulture);
                _info.value04 = float.Parse(jsonObject[i]["value04_f"].ToString(), CultureInfo.InvariantCulture);
                _info.actionId = uint.Parse(jsonObject[i]["actionId_ui"].ToString());
                PassiveAiInfoList.Add(_info);
            }
        }
        else
            PassiveAiInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<PassiveAiInfo>>("AI_PassiveAi_Binary.json");


        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("AI_Action.json");

            for (int i = 0; i < jsonObject.list.Count; i++)
            {
                ActionInfo _info = new ActionInfo();
                // The action table is keyed by id_ui instead of groupId_ui.
                _info.id = uint.Parse(jsonObject[i]["id_ui"].ToString());
                _info.valueType = uint.Parse(jsonObject[i]["valueType_ui"].ToString());
                _info.value01 = float.Parse(jsonObject[i]["value01_f"].ToString(), CultureInfo.InvariantCulture);
                _info.value02 = float.Parse(jsonObject[i]["value02_f"].ToString(), CultureInfo.InvariantCulture);
                _info.value03 = float.Parse(jsonObject[i]["value03_f"].ToString(), CultureInfo.InvariantCulture);
                _info.value04 = float.Parse(jsonObject[i]["value04_f"].ToString(), CultureInfo.InvariantCulture);
                // value05_c is taken from .str as is, with no parsing.
                _info.value05 = jsonObject[i]["value05_c"].str;
                _info.speakId = uint.Parse(jsonObject[i]["speakId_ui"].ToString());
                ActionInfoList.Add(_info);
            }
        }
        else
            ActionInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<ActionInfo>>("AI_Action_Binary.json");
    }

    /// <summary>
    /// Writes each list, as it stands in memory, to the binary file that LoadLowData reads when
    /// LowDataBinaryLoad is true. File names are collected in save order, and CB is called once,
    /// after all four saves have returned.
    /// </summary>
    public void LowDataConverter(Action<List<string>> CB)
    {
        string tableName = string.Empty;
        List<string> FileNameList = new List<string>();

        tableName = "AI_BehaviorAi_Binary.json";
        FileNameList.Add(tableName);
        Singleton<JsonLoader>.instance.BinarySaveTableData<List<BehaviorAiInfo>>(tableName, BehaviorAiInfoList);

        tableName = "AI_AnnihilationAi_Binary.json";
        FileNameList.Add(tableName);
        Singleton<JsonLoader>.instance.BinarySaveTableData<List<AnnihilationAiInfo>>(tableName, AnnihilationAiInfoList);

        tableName = "AI_PassiveAi_Binary.json";
        FileNameList.Add(tableName);
        Singleton<JsonLoader>.instance.BinarySaveTableData<List<PassiveAiInfo>>(tableName, PassiveAiInfoList);

        tableName = "AI_Action_Binary.json";
        FileNameList.Add(tableName);
        Singleton<JsonLoader>.instance.BinarySaveTableData<List<ActionInfo>>(tableName, ActionInfoList);

        CB(FileNameList);
    }

}
