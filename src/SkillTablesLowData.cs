/*
 * Holds seven skill-related game data tables (actions, abilities, projectiles, buffs, per-level
 * values, maximum levels and awaken entries), fills them from loader files, and can write them
 * back out in binary form. LoadLowData checks GameDefine.LowDataBinaryLoad once per table. When it
 * is false, it reads a JSON file row by row and parses each keyed column into a new row object;
 * when it is true, it replaces the whole collection with what JsonLoader.BinaryLoadTableData
 * returns for the matching "_Binary.json" name. LowDataConverter saves each collection under those
 * same binary names, so it produces the files the binary branch later reads. Most integer row
 * fields sit behind properties that send every write through an EncryptHelper SSecure call and
 * every read through the matching GSecure call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;



//>>-----------------------------------------------------------
//>>SkillTables
//<<-----------------------------------------------------------
public class SkillTablesLowData
{
    /// <summary>
    /// One row of the action table, built from SkillTables_Action.json or taken whole from the
    /// binary file; rows keep their file order in ActionInfoList and are not indexed by any key
    /// here.
    /// </summary>
    [Serializable]
    public class ActionInfo
    {
        /// <summary>
        /// Plain field, unlike most members below: it is stored and read as assigned, with no
        /// EncryptHelper call.
        /// </summary>
        public uint   idx;
        private uint      _unitIdx;
		/// <summary>
		/// Secured property shape: the setter stores EncryptHelper.SSecureUINT(value) in the
		/// private field and the getter returns GSecureUINT of that field, so code must go through
		/// the property, since touching _unitIdx directly skips that pair. The same shape repeats
		/// for every private-backed member in these row classes, using the USHORT or BYTE variant
		/// that matches the field type.
		/// </summary>
		public uint unitIdx { get { return EncryptHelper.GSecureUINT(_unitIdx); } set { _unitIdx = EncryptHelper.SSecureUINT(value); } }
        private uint      _skillIdx;
		public uint skillIdx { get { return EncryptHelper.GSecureUINT(_skillIdx); } set { _skillIdx = EncryptHelper.SSecureUINT(value); } }
        private uint      _name;
		public uint name { get { return EncryptHelper.GSecureUINT(_name); } set { _name = EncryptHelper.SSecureUINT(value); } }
        private uint      _descrpition;
		public uint descrpition { get { return EncryptHelper.GSecureUINT(_descrpition); } set { _descrpition = EncryptHelper.SSecureUINT(value); } }
        public string icon;
        /// <summary>
        /// Floats in these row classes are plain public fields with no GSecure/SSecure pair.
        /// </summary>
        public float cooltime;
        private ushort      _range;
		public ushort range { get { return EncryptHelper.GSecureUSHORT(_range); } set { _range = EncryptHelper.SSecureUSHORT(value); } }
        private ushort      _effectCallNotiIdx;
		public ushort effectCallNotiIdx { get { return EncryptHelper.GSecureUSHORT(_effectCallNotiIdx); } set { _effectCallNotiIdx = EncryptHelper.SSecureUSHORT(value); } }
        private byte      _needtarget;
		public byte needtarget { get { return EncryptHelper.GSecureBYTE(_needtarget); } set { _needtarget = EncryptHelper.SSecureBYTE(value); } }
        private byte      _camera;
		public byte camera { get { return EncryptHelper.GSecureBYTE(_camera); } set { _camera = EncryptHelper.SSecureBYTE(value); } }
        public float pushpower;
        private byte      _skilltype;
		public byte skilltype { get { return EncryptHelper.GSecureBYTE(_skilltype); } set { _skilltype = EncryptHelper.SSecureBYTE(value); } }
        private uint      _skillDec;
		public uint skillDec { get { return EncryptHelper.GSecureUINT(_skillDec); } set { _skillDec = EncryptHelper.SSecureUINT(value); } }
    }

    /// <summary>
    /// One row of the ability table, kept in AbilityInfoList in file order; nothing here stops
    /// several rows from sharing a unitIdx and skillIdx.
    /// </summary>
    [Serializable]
    public class AbilityInfo
    {
        /// <summary>
        /// Here unitIdx is a plain field, while in ActionInfo the same-named member is a secured
        /// property, so the two read alike but are stored differently.
        /// </summary>
        public uint   unitIdx;
        private uint      _skillIdx;
		public uint skillIdx { get { return EncryptHelper.GSecureUINT(_skillIdx); } set { _skillIdx = EncryptHelper.SSecureUINT(value); } }
        private ushort      _notiIdx;
		public ushort notiIdx { get { return EncryptHelper.GSecureUSHORT(_notiIdx); } set { _notiIdx = EncryptHelper.SSecureUSHORT(value); } }
        public string targetEffect;
        private byte _skillType;
        public byte skillType { get { return EncryptHelper.GSecureBYTE(_skillType); } set { _skillType = EncryptHelper.SSecureBYTE(value); } }
        private byte      _applyTarget;
        public byte applyTarget { get { return EncryptHelper.GSecureBYTE(_applyTarget); } set { _applyTarget = EncryptHelper.SSecureBYTE(value); } }
        private byte      _eCount;
		public byte eCount { get { return EncryptHelper.GSecureBYTE(_eCount); } set { _eCount = EncryptHelper.SSecureBYTE(value); } }
        private byte      _targetCount;
		public byte targetCount { get { return EncryptHelper.GSecureBYTE(_targetCount); } set { _targetCount = EncryptHelper.SSecureBYTE(value); } }
        private ushort      _radius;
		public ushort radius { get { return EncryptHelper.GSecureUSHORT(_radius); } set { _radius = EncryptHelper.SSecureUSHORT(value); } }
        private ushort      _angle;
		public ushort angle { get { return EncryptHelper.GSecureUSHORT(_angle); } set { _angle = EncryptHelper.SSecureUSHORT(value); } }
        private byte      _baseFactor;
		public byte baseFactor { get { return EncryptHelper.GSecureBYTE(_baseFactor); } set { _baseFactor = EncryptHelper.SSecureBYTE(value); } }
        public float factorRate;
        public float eventValue;
        /// <summary>
        /// Held as a float even when the source gives it as a byte column; see the fallback in
        /// LoadLowData.
        /// </summary>
        public float ignoreDef;
        private byte      _ignoreImmune;
		public byte ignoreImmune { get { return EncryptHelper.GSecureBYTE(_ignoreImmune); } set { _ignoreImmune = EncryptHelper.SSecureBYTE(value); } }
        private uint      _callAbilityIdx;
		public uint callAbilityIdx { get { return EncryptHelper.GSecureUINT(_callAbilityIdx); } set { _callAbilityIdx = EncryptHelper.SSecureUINT(value); } }
        private uint      _callBuffIdx;
		public uint callBuffIdx { get { return EncryptHelper.GSecureUINT(_callBuffIdx); } set { _callBuffIdx = EncryptHelper.SSecureUINT(value); } }
        private ushort      _availableCnt;
		public ushort availableCnt { get { return EncryptHelper.GSecureUSHORT(_availableCnt); } set { _availableCnt = EncryptHelper.SSecureUSHORT(value); } }
        private uint      _targetSound;
		public uint targetSound { get { return EncryptHelper.GSecureUINT(_targetSound); } set { _targetSound = EncryptHelper.SSecureUINT(value); } }
    }

    /// <summary>
    /// One projectile row, kept in ProjectTileInfoDic under its idx, so each idx must be unique in
    /// the JSON source.
    /// </summary>
    [Serializable]
    public class ProjectTileInfo
    {
        /// <summary>
        /// Plain field that LoadLowData also uses as the ProjectTileInfoDic key in the JSON branch.
        /// </summary>
        public uint   idx;
        public string prefab;
        private uint      _colideSound;
		public uint colideSound { get { return EncryptHelper.GSecureUINT(_colideSound); } set { _colideSound = EncryptHelper.SSecureUINT(value); } }
        public string colideEffect;
        public float moveSpeed;
        public float maxDistance;
        private ushort      _radius;
		public ushort radius { get { return EncryptHelper.GSecureUSHORT(_radius); } set { _radius = EncryptHelper.SSecureUSHORT(value); } }
        private byte      _targetCount;
		public byte targetCount { get { return EncryptHelper.GSecureBYTE(_targetCount); } set { _targetCount = EncryptHelper.SSecureBYTE(value); } }
        private byte      _penetrate;
		public byte penetrate { get { return EncryptHelper.GSecureBYTE(_penetrate); } set { _penetrate = EncryptHelper.SSecureBYTE(value); } }
        private byte      _penetrateCount;
		public byte penetrateCount { get { return EncryptHelper.GSecureBYTE(_penetrateCount); } set { _penetrateCount = EncryptHelper.SSecureBYTE(value); } }
        public float damageDelay;
        private byte      _damageCount;
		public byte damageCount { get { return EncryptHelper.GSecureBYTE(_damageCount); } set { _damageCount = EncryptHelper.SSecureBYTE(value); } }
        private byte      _startType;
		public byte startType { get { return EncryptHelper.GSecureBYTE(_startType); } set { _startType = EncryptHelper.SSecureBYTE(value); } }
        private byte      _yLocation;
		public byte yLocation { get { return EncryptHelper.GSecureBYTE(_yLocation); } set { _yLocation = EncryptHelper.SSecureBYTE(value); } }
        public string castDummy;
        private uint      _callBuffIdx;
		public uint callBuffIdx { get { return EncryptHelper.GSecureUINT(_callBuffIdx); } set { _callBuffIdx = EncryptHelper.SSecureUINT(value); } }
        private uint      _ProjectSound;
		public uint ProjectSound { get { return EncryptHelper.GSecureUINT(_ProjectSound); } set { _ProjectSound = EncryptHelper.SSecureUINT(value); } }
    }

    /// <summary>
    /// One buff row, kept in BuffInfoDic under Indx; a repeated Indx in the JSON source stops the
    /// load.
    /// </summary>
    [Serializable]
    public class BuffInfo
    {
        /// <summary>
        /// Spelled Indx, matching the Indx_ui column; it is the BuffInfoDic key in the JSON branch.
        /// </summary>
        public uint   Indx;
        private uint      _name;
		public uint name { get { return EncryptHelper.GSecureUINT(_name); } set { _name = EncryptHelper.SSecureUINT(value); } }
        private uint      _descrpition;
		public uint descrpition { get { return EncryptHelper.GSecureUINT(_descrpition); } set { _descrpition = EncryptHelper.SSecureUINT(value); } }
        public string icon;
        public string effect;
        public string effectBreak;
        private byte      _buffType;
		public byte buffType { get { return EncryptHelper.GSecureBYTE(_buffType); } set { _buffType = EncryptHelper.SSecureBYTE(value); } }
        private byte      _baseFactor;
		public byte baseFactor { get { return EncryptHelper.GSecureBYTE(_baseFactor); } set { _baseFactor = EncryptHelper.SSecureBYTE(value); } }
        public float factorRate;
        private byte      _overLapCount;
		public byte overLapCount { get { return EncryptHelper.GSecureBYTE(_overLapCount); } set { _overLapCount = EncryptHelper.SSecureBYTE(value); } }
        public float durationTime;
        public float tic;
        private uint      _eventValue1;
		public uint eventValue1 { get { return EncryptHelper.GSecureUINT(_eventValue1); } set { _eventValue1 = EncryptHelper.SSecureUINT(value); } }
        private uint      _eventValue2;
		public uint eventValue2 { get { return EncryptHelper.GSecureUINT(_eventValue2); } set { _eventValue2 = EncryptHelper.SSecureUINT(value); } }
        private uint      _rate;
		public uint rate { get { return EncryptHelper.GSecureUINT(_rate); } set { _rate = EncryptHelper.SSecureUINT(value); } }
        public string buffDisplay;
    }

    /// <summary>
    /// Per-level values for a skill; LevelInfoList holds one row per source row, and nothing here
    /// groups rows by unitIdx, skillIdx or skillLevel.
    /// </summary>
    [Serializable]
    public class LevelInfo
    {
        public uint   unitIdx;
        private uint      _skillIdx;
		public uint skillIdx { get { return EncryptHelper.GSecureUINT(_skillIdx); } set { _skillIdx = EncryptHelper.SSecureUINT(value); } }
        private uint      _skilldesc;
		public uint skilldesc { get { return EncryptHelper.GSecureUINT(_skilldesc); } set { _skilldesc = EncryptHelper.SSecureUINT(value); } }
        private uint      _skillLevel;
		public uint skillLevel { get { return EncryptHelper.GSecureUINT(_skillLevel); } set { _skillLevel = EncryptHelper.SSecureUINT(value); } }
        private ushort      _radius;
		public ushort radius { get { return EncryptHelper.GSecureUSHORT(_radius); } set { _radius = EncryptHelper.SSecureUSHORT(value); } }
        private byte      _targetCount;
		public byte targetCount { get { return EncryptHelper.GSecureBYTE(_targetCount); } set { _targetCount = EncryptHelper.SSecureBYTE(value); } }
        private uint      _rate;
		public uint rate { get { return EncryptHelper.GSecureUINT(_rate); } set { _rate = EncryptHelper.SSecureUINT(value); } }
        /// <summary>
        /// durationTime, factorRate and cooltime are plain floats and bypass EncryptHelper.
        /// </summary>
        public float durationTime;
        private byte      _factorType;
		public byte factorType { get { return EncryptHelper.GSecureBYTE(_factorType); } set { _factorType = EncryptHelper.SSecureBYTE(value); } }
        public float factorRate;
        public float cooltime;
    }

    /// <summary>
    /// Level cap per unit and skill, stored as unkeyed rows in MaxLevelInfoList.
    /// </summary>
    [Serializable]
    public class MaxLevelInfo
    {
        public uint   unitIdx;
        private uint      _skillIdx;
		public uint skillIdx { get { return EncryptHelper.GSecureUINT(_skillIdx); } set { _skillIdx = EncryptHelper.SSecureUINT(value); } }
        private uint      _skillMaxLevel;
		public uint skillMaxLevel { get { return EncryptHelper.GSecureUINT(_skillMaxLevel); } set { _skillMaxLevel = EncryptHelper.SSecureUINT(value); } }
    }

    /// <summary>
    /// One awaken row; its unit field is named unitId and read from the unitId_ui column, unlike
    /// unitIdx in the other tables.
    /// </summary>
    [Serializable]
    public class AwakenInfo
    {
        public uint   unitId;
        private uint      _name;
		public uint name { get { return EncryptHelper.GSecureUINT(_name); } set { _name = EncryptHelper.SSecureUINT(value); } }
        public string icon;
        private byte      _passiveType;
		public byte passiveType { get { return EncryptHelper.GSecureBYTE(_passiveType); } set { _passiveType = EncryptHelper.SSecureBYTE(value); } }
        private byte      _partyType;
		public byte partyType { get { return EncryptHelper.GSecureBYTE(_partyType); } set { _partyType = EncryptHelper.SSecureBYTE(value); } }
        private uint      _property;
		public uint property { get { return EncryptHelper.GSecureUINT(_property); } set { _property = EncryptHelper.SSecureUINT(value); } }
        public float factorRate;
    }




    /// <summary>
    /// Field initializers create every collection empty, so an instance can be read before
    /// LoadLowData runs and yields no rows. The binary branch replaces these references instead of
    /// filling them, so a reference taken before loading still points at the old empty collection.
    /// </summary>
    public List<ActionInfo> ActionInfoList = new List<ActionInfo>();
    public List<AbilityInfo> AbilityInfoList = new List<AbilityInfo>();
    /// <summary>
    /// Projectiles and buffs are keyed dictionaries; the other five tables are plain lists.
    /// </summary>
    public Dictionary<uint, ProjectTileInfo> ProjectTileInfoDic = new Dictionary<uint, ProjectTileInfo>();
    public Dictionary<uint, BuffInfo> BuffInfoDic = new Dictionary<uint, BuffInfo>();
    public List<LevelInfo> LevelInfoList = new List<LevelInfo>();
    public List<MaxLevelInfo> MaxLevelInfoList = new List<MaxLevelInfo>();
    public List<AwakenInfo> AwakenInfoList = new List<AwakenInfo>();

    /// <summary>
    /// Does nothing; all setup is in the field initializers and LoadLowData.
    /// </summary>
    public SkillTablesLowData()
    {
    }

    /// <summary>
    /// Loads the tables in a fixed order: Action, Ability, ProjectTile, Buff, Level, MaxLevel,
    /// Awaken. The JSON branch appends to the existing collections, so a second call on the same
    /// instance repeats every list row, and the first dictionary Add meets a key already present
    /// and throws ArgumentException. Any parse failure also throws out of the method, leaving
    /// earlier tables loaded and later ones as they were.
    /// </summary>
    public void LoadLowData()
    {
        // The flag is read again before each table; nothing in this method changes it, so all
        // seven tables normally follow the same branch.
        if (GameDefine.LowDataBinaryLoad == false) {
            // Each row is read by index and each field by a column name whose suffix matches its
            // type: _ui is parsed as uint, _us as ushort, _b as byte, _f as float, and _c is read
            // as a string through str.
            var action_list = Singleton<JsonLoader>.instance.LoadJsonFile("SkillTables_Action.json");
            for (int i = 0; i < action_list.list.Count; i++)
            {
                ActionInfo action_info = new ActionInfo();
                // Integer parses use the overload without a culture and throw FormatException on
                // text such as "1.0", and OverflowException when the value is out of range, such
                // as "-1" for uint or "256" for byte.
                action_info.idx = uint.Parse(action_list[i]["idx_ui"].ToString());
                action_info.unitIdx = uint.Parse(action_list[i]["unitIdx_ui"].ToString());
                action_info.skillIdx = uint.Parse(action_list[i]["skillIdx_ui"].ToString());
                action_info.name = uint.Parse(action_list[i]["name_ui"].ToString());
                action_info.descrpition = uint.Parse(action_list[i]["descrpition_ui"].ToString());
                // String columns are read through str, while numeric ones go through ToString
                // followed by a Parse call.
                action_info.icon = action_list[i]["icon_c"].str;
                // Float columns are parsed with the invariant culture, so "1.5" always gives 1.5.
                // Under a culture that uses a comma as the decimal separator and a dot for
                // grouping, the default parse would read "1.5" as 15.
                action_info.cooltime = float.Parse(action_list[i]["cooltime_f"].ToString(), CultureInfo.InvariantCulture);
                action_info.range = ushort.Parse(action_list[i]["range_us"].ToString());
                action_info.effectCallNotiIdx = ushort.Parse(action_list[i]["effectCallNotiIdx_us"].ToString());
                action_info.needtarget = byte.Parse(action_list[i]["needtarget_b"].ToString());
                action_info.camera = byte.Parse(action_list[i]["camera_b"].ToString());
                action_info.pushpower = float.Parse(action_list[i]["pushpower_f"].ToString(), CultureInfo.InvariantCulture);
                action_info.skilltype = byte.Parse(action_list[i]["skilltype_b"].ToString());
                action_info.skillDec = uint.Parse(action_list[i]["skillDec_ui"].ToString());
                // Rows are appended in file order with no key, so duplicate idx values are all
                // kept.
                ActionInfoList.Add(action_info);
            }
        } else {
            // Assigns the deserialized list straight to the field, discarding whatever it held;
            // the name must match the one LowDataConverter writes.
            ActionInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<ActionInfo>>("SkillTables_Action_Binary.json");
        }

        if (GameDefine.LowDataBinaryLoad == false) {
            var ability_list = Singleton<JsonLoader>.instance.LoadJsonFile("SkillTables_Ability.json");
            for (int i = 0; i < ability_list.list.Count; i++)
            {
                AbilityInfo ability_info = new AbilityInfo();
                ability_info.unitIdx = uint.Parse(ability_list[i]["unitIdx_ui"].ToString());
                ability_info.skillIdx = uint.Parse(ability_list[i]["skillIdx_ui"].ToString());
                ability_info.notiIdx = ushort.Parse(ability_list[i]["notiIdx_us"].ToString());
                ability_info.targetEffect = ability_list[i]["targetEffect_c"].str;
                ability_info.skillType = byte.Parse(ability_list[i]["skillType_b"].ToString());
                ability_info.applyTarget = byte.Parse(ability_list[i]["applyTarget_b"].ToString());
                ability_info.eCount = byte.Parse(ability_list[i]["eCount_b"].ToString());
                ability_info.targetCount = byte.Parse(ability_list[i]["targetCount_b"].ToString());
                ability_info.radius = ushort.Parse(ability_list[i]["radius_us"].ToString());
                ability_info.angle = ushort.Parse(ability_list[i]["angle_us"].ToString());
                ability_info.baseFactor = byte.Parse(ability_list[i]["baseFactor_b"].ToString());
                ability_info.factorRate = float.Parse(ability_list[i]["factorRate_f"].ToString(), CultureInfo.InvariantCulture);
                ability_info.eventValue = float.Parse(ability_list[i]["eventValue_f"].ToString(), CultureInfo.InvariantCulture);
                // Two column layouts are accepted for ignoreDef. If the row has a non-null
                // ignoreDef_f entry, it is parsed as a float. Otherwise ignoreDef_b is parsed as a
                // byte and widened, so "30" becomes 30f. If ignoreDef_b is also null, its ToString
                // call throws NullReferenceException.
                if (ability_list[i]["ignoreDef_f"] != null) {
                    ability_info.ignoreDef = float.Parse(ability_list[i]["ignoreDef_f"].ToString(), CultureInfo.InvariantCulture);
                } else {
                    // byte.Parse limits this form to whole values from 0 to 255, so a fractional
                    // ignoreDef needs the float column.
                    ability_info.ignoreDef = byte.Parse(ability_list[i]["ignoreDef_b"].ToString());
                }
                ability_info.ignoreImmune = byte.Parse(ability_list[i]["ignoreImmune_b"].ToString());
                ability_info.callAbilityIdx = uint.Parse(ability_list[i]["callAbilityIdx_ui"].ToString());
                ability_info.callBuffIdx = uint.Parse(ability_list[i]["callBuffIdx_ui"].ToString());
                ability_info.availableCnt = ushort.Parse(ability_list[i]["availableCnt_us"].ToString());
                ability_info.targetSound = uint.Parse(ability_list[i]["targetSound_ui"].ToString());
                AbilityInfoList.Add(ability_info);
            }

        } else {
            // Same replacement as for actions: the loaded list becomes AbilityInfoList, and the
            // JSON path is not used at all.
            AbilityInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<AbilityInfo>>("SkillTables_Ability_Binary.json");
        }

        if (GameDefine.LowDataBinaryLoad == false) {
            var ProjectTile_list = Singleton<JsonLoader>.instance.LoadJsonFile("SkillTables_ProjectTile.json");

            for (int i = 0; i < ProjectTile_list.list.Count; i++)
            {
                ProjectTileInfo ProjectTile_info = new ProjectTileInfo();
                ProjectTile_info.idx = uint.Parse(ProjectTile_list[i]["idx_ui"].ToString());
                ProjectTile_info.prefab = ProjectTile_list[i]["prefab_c"].str;
                ProjectTile_info.colideSound = uint.Parse(ProjectTile_list[i]["colideSound_ui"].ToString());
                ProjectTile_info.colideEffect = ProjectTile_list[i]["colideEffect_c"].str;
                ProjectTile_info.moveSpeed = float.Parse(ProjectTile_list[i]["moveSpeed_f"].ToString(), CultureInfo.InvariantCulture);
                ProjectTile_info.maxDistance = float.Parse(ProjectTile_list[i]["maxDistance_f"].ToString(), CultureInfo.InvariantCulture);
                ProjectTile_info.radius = ushort.Parse(ProjectTile_list[i]["radius_us"].ToString());
                ProjectTile_info.targetCount = byte.Parse(ProjectTile_list[i]["targetCount_b"].ToString());
                ProjectTile_info.penetrate = byte.Parse(ProjectTile_list[i]["penetrate_b"].ToString());
                ProjectTile_info.penetrateCount = byte.Parse(ProjectTile_list[i]["penetrateCount_b"].ToString());
                ProjectTile_info.damageDelay = float.Parse(ProjectTile_list[i]["damageDelay_f"].ToString(), CultureInfo.InvariantCulture);
                ProjectTile_info.damageCount = byte.Parse(ProjectTile_list[i]["damageCount_b"].ToString());
                ProjectTile_info.startType = byte.Parse(ProjectTile_list[i]["startType_b"].ToString());
                ProjectTile_info.yLocation = byte.Parse(ProjectTile_list[i]["yLocation_b"].ToString());
                ProjectTile_info.castDummy = ProjectTile_list[i]["castDummy_c"].str;
                ProjectTile_info.callBuffIdx = uint.Parse(ProjectTile_list[i]["callBuffIdx_ui"].ToString());
                ProjectTile_info.ProjectSound = uint.Parse(ProjectTile_list[i]["ProjectSound_ui"].ToString());
                // Dictionary.Add throws ArgumentException on a repeated idx, which also aborts the
                // remaining tables.
                ProjectTileInfoDic.Add(ProjectTile_info.idx, ProjectTile_info);
            }

        } else {
            // Deserialized as Dictionary<uint, ProjectTileInfo>, the type LowDataConverter passes
            // to BinarySaveTableData; here the keys come from the file, not from each row's idx.
            ProjectTileInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<uint, ProjectTileInfo>>("SkillTables_ProjectTile_Binary.json");
        }

        if (GameDefine.LowDataBinaryLoad == false) {
            var buff_list = Singleton<JsonLoader>.instance.LoadJsonFile("SkillTables_Buff.json");
            for (int i = 0; i < buff_list.list.Count; i++)
            {
                BuffInfo buff_info = new BuffInfo();
                // The key column is Indx_ui; a missing or non-numeric value fails before the row
                // is added.
                buff_info.Indx = uint.Parse(buff_list[i]["Indx_ui"].ToString());
                buff_info.name = uint.Parse(buff_list[i]["name_ui"].ToString());
                buff_info.descrpition = uint.Parse(buff_list[i]["descrpition_ui"].ToString());
                buff_info.icon = buff_list[i]["icon_c"].str;
                buff_info.effect = buff_list[i]["effect_c"].str;
                buff_info.effectBreak = buff_list[i]["effectBreak_c"].str;
                buff_info.buffType = byte.Parse(buff_list[i]["buffType_b"].ToString());
                buff_info.baseFactor = byte.Parse(buff_list[i]["baseFactor_b"].ToString());
                buff_info.factorRate = float.Parse(buff_list[i]["factorRate_f"].ToString(), CultureInfo.InvariantCulture);
                buff_info.overLapCount = byte.Parse(buff_list[i]["overLapCount_b"].ToString());
                buff_info.durationTime = float.Parse(buff_list[i]["durationTime_f"].ToString(), CultureInfo.InvariantCulture);
                buff_info.tic = float.Parse(buff_list[i]["tic_f"].ToString(), CultureInfo.InvariantCulture);
                buff_info.eventValue1 = uint.Parse(buff_list[i]["eventValue1_ui"].ToString());
                buff_info.eventValue2 = uint.Parse(buff_list[i]["eventValue2_ui"].ToString());
                buff_info.rate = uint.Parse(buff_list[i]["rate_ui"].ToString());
                buff_info.buffDisplay = buff_list[i]["buffDisplay_c"].str;
                // Keyed by Indx; as with projectiles, a duplicate throws and the later tables stay
                // unloaded.
                BuffInfoDic.Add(buff_info.Indx, buff_info);
            }

        } else {
            // Loaded with the same dictionary type that LowDataConverter saves BuffInfoDic as.
            BuffInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<uint, BuffInfo>>("SkillTables_Buff_Binary.json");
        }

        if (GameDefine.LowDataBinaryLoad == false) {
            var level_list = Singleton<JsonLoader>.instance.LoadJsonFile("SkillTables_Level.json");
            for (int i = 0; i < level_list.list.Count; i++)
            {
                LevelInfo level_info = new LevelInfo();
                level_info.unitIdx = uint.Parse(level_list[i]["unitIdx_ui"].ToString());
                level_info.skillIdx = uint.Parse(level_list[i]["skillIdx_ui"].ToString());
                level_info.skilldesc = uint.Parse(level_list[i]["skilldesc_ui"].ToString());
                level_info.skillLevel = uint.Parse(level_list[i]["skillLevel_ui"].ToString());
                level_info.radius = ushort.Parse(level_list[i]["radius_us"].ToString());
                level_info.targetCount = byte.Parse(level_list[i]["targetCount_b"].ToString());
                level_info.rate = uint.Parse(level_list[i]["rate_ui"].ToString());
                level_info.durationTime = float.Parse(level_list[i]["durationTime_f"].ToString(), CultureInfo.InvariantCulture);
                level_info.factorType = byte.Parse(level_list[i]["factorType_b"].ToString());
                level_info.factorRate = float.Parse(level_list[i]["factorRate_f"].ToString(), CultureInfo.InvariantCulture);
                level_info.cooltime = float.Parse(level_list[i]["cooltime_f"].ToString(), CultureInfo.InvariantCulture);
                LevelInfoList.Add(level_info);
            }

        } else {
            LevelInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<LevelInfo>>("SkillTables_Level_Binary.json");
        }

        if (GameDefine.LowDataBinaryLoad == false) {
            var maxlevel_list = Singleton<JsonLoader>.instance.LoadJsonFile("SkillTables_MaxLevel.json");
            {
                // The surrounding extra braces only open a nested scope; the loop works like the
                // other tables.
                for (int i = 0; i < maxlevel_list.list.Count; i++)
                {
                    MaxLevelInfo maxlevel_info = new MaxLevelInfo();
                    maxlevel_info.unitIdx = uint.Parse(maxlevel_list[i]["unitIdx_ui"].ToString());
                    maxlevel_info.skillIdx = uint.Parse(maxlevel_list[i]["skillIdx_ui"].ToString());
                    maxlevel_info.skillMaxLevel = uint.Parse(maxlevel_list[i]["skillMaxLevel_ui"].ToString());
                    MaxLevelInfoList.Add(maxlevel_info);
                }
            }
        } else {
            MaxLevelInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<MaxLevelInfo>>("SkillTables_MaxLevel_Binary.json");
        }

        // Awaken is loaded last, so it is not loaded whenever any earlier table throws.
        if (GameDefine.LowDataBinaryLoad == false) {
            var awaken_list = Singleton<JsonLoader>.instance.LoadJsonFile("SkillTables_Awaken.json");
            for (int i = 0; i < awaken_list.list.Count; i++)
            {
                AwakenInfo awaken_info = new AwakenInfo();
                awaken_info.unitId = uint.Parse(awaken_list[i]["unitId_ui"].ToString());
                awaken_info.name = uint.Parse(awaken_list[i]["name_ui"].ToString());
                awaken_info.icon = awaken_list[i]["icon_c"].str;
                awaken_info.passiveType = byte.Parse(awaken_list[i]["passiveType_b"].ToString());
                awaken_info.partyType = byte.Parse(awaken_list[i]["partyType_b"].ToString());
                awaken_info.property = uint.Parse(awaken_list[i]["property_ui"].ToString());
                awaken_info.factorRate = float.Parse(awaken_list[i]["factorRate_f"].ToString(), CultureInfo.InvariantCulture);
                AwakenInfoList.Add(awaken_info);
            }
        } else {
            AwakenInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<AwakenInfo>>("SkillTables_Awaken_Binary.json");
        }
    }

    /// <summary>
    /// Writes each collection to the binary file that LoadLowData reads when
    /// GameDefine.LowDataBinaryLoad is true, then passes the list of written names to CB. It saves
    /// whatever the collections hold at call time, so it needs LoadLowData to have filled them
    /// first; on a fresh instance it writes seven empty collections.
    /// </summary>
    public void LowDataConverter(Action<List<string>> CB)
    {
        // Each step reuses this variable, so the name added to nameList and the name passed to
        // BinarySaveTableData are the same string.
        string filename;
        List<string> nameList = new List<string>();

        filename = "SkillTables_Action_Binary.json";
        nameList.Add(filename);
        // The collection types saved here must match the generic types LoadLowData asks
        // BinaryLoadTableData for, lists for five tables and Dictionary<uint, ...> for projectiles
        // and buffs, so change both places together.
        Singleton<JsonLoader>.instance.BinarySaveTableData(filename, ActionInfoList);

        filename = "SkillTables_Ability_Binary.json";
        nameList.Add(filename);
        Singleton<JsonLoader>.instance.BinarySaveTableData(filename, AbilityInfoList);

        filename = "SkillTables_ProjectTile_Binary.json";
        nameList.Add(filename);
        // Saves the dictionary itself, keys included, which is why the binary branch of
        // LoadLowData does not rebuild keys from idx.
        Singleton<JsonLoader>.instance.BinarySaveTableData(filename, ProjectTileInfoDic);

        filename = "SkillTables_Buff_Binary.json";
        nameList.Add(filename);
        Singleton<JsonLoader>.instance.BinarySaveTableData(filename, BuffInfoDic);

        filename = "SkillTables_Level_Binary.json";
        nameList.Add(filename);
        Singleton<JsonLoader>.instance.BinarySaveTableData(filename, LevelInfoList);

        filename = "SkillTables_MaxLevel_Binary.json";
        nameList.Add(filename);
        Singleton<JsonLoader>.instance.BinarySaveTableData(filename, MaxLevelInfoList);

        filename = "SkillTables_Awaken_Binary.json";
        nameList.Add(filename);
        Singleton<JsonLoader>.instance.BinarySaveTableData(filename, AwakenInfoList);

        // CB runs once, after every save has returned, and receives the seven names in save order.
        // If a save throws, CB is not called. A null CB throws NullReferenceException only after
        // all seven files are written.
        CB(nameList);

    }
}
