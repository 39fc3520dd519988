/*
 * Builds the in-memory unit tables (units, grades, transcendence, abilities, per-level growth,
 * equipment sets, enemies, experience, upgrade and awakening costs, relations, acquisition) from
 * data files. LoadLowData fills each of the fourteen collections in turn, either by parsing a JSON
 * file row by row or by deserializing a matching "_Binary" file, depending on
 * GameDefine.LowDataBinaryLoad. LowDataConverter writes the collections back out under those same
 * binary names, so it only produces useful files after a JSON-mode load has filled them. Most
 * numeric columns are held through EncryptHelper get/set pairs rather than as plain fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

/// <summary>
/// Owns one public collection per table; callers read these collections directly after LoadLowData
/// has run.
/// </summary>
public class UnitLowData
{
    /// <summary>
    /// One row of the unit table, keyed by id in DataInfoDic. The byte and uint properties have no
    /// storage of their own: each setter passes the value through EncryptHelper.SSecureBYTE or
    /// SSecureUINT and stores the result in the matching private field, and each getter passes that
    /// field through the GSecure counterpart, so reading back the assigned number depends on
    /// GSecure reversing SSecure.
    /// </summary>
    [Serializable]
    public class DataInfo
    {
        /// <summary>
        /// Plain field, not routed through EncryptHelper, and it is the key under which LoadLowData
        /// adds the row to DataInfoDic.
        /// </summary>
        public uint id;
        /// <summary>
        /// The pattern repeats for every encoded property in this file. Assignment goes through
        /// SSecureBYTE into _type, and reads go through GSecureBYTE. Code that touches _type
        /// directly inside this class sees the stored form, not the assigned number.
        /// </summary>
        public byte type
        {
            get { return EncryptHelper.GSecureBYTE(_type); }
            set { _type = EncryptHelper.SSecureBYTE(value); }
        }

        public byte defaultGrade
        {
            get { return EncryptHelper.GSecureBYTE(_defaultGrade); }
            set { _defaultGrade = EncryptHelper.SSecureBYTE(value); }
        }

        public byte maxGrade
        {
            get { return EncryptHelper.GSecureBYTE(_maxGrade); }
            set { _maxGrade = EncryptHelper.SSecureBYTE(value); }
        }

        public byte isAwaken
        {
            get { return EncryptHelper.GSecureBYTE(_isAwaken); }
            set { _isAwaken = EncryptHelper.SSecureBYTE(value); }
        }

        public byte property
        {
            get { return EncryptHelper.GSecureBYTE(_property); }
            set { _property = EncryptHelper.SSecureBYTE(value); }
        }
        /// <summary>
        /// Read from the "propertyIcon_c" column through the node's str member, unlike the numeric
        /// columns, which go through ToString and a Parse call.
        /// </summary>
        public String propertyIcon;
        public byte profession
        {
            get { return EncryptHelper.GSecureBYTE(_profession); }
            set { _profession = EncryptHelper.SSecureBYTE(value); }
        }
        /// <summary>
        /// The six equip fields, and the masteryList, rewardStageId and summonType fields below,
        /// are each built from the text of a "_j" column; interpreting that text is left to
        /// JsonCustomData.
        /// </summary>
        public JsonCustomData equipWeapon;
        public JsonCustomData equipHelmet;
        public JsonCustomData equipArmor;
        public JsonCustomData equipGauntlet;
        public JsonCustomData equipPants;
        public JsonCustomData equipShoes;
        public uint setId
        {
            get { return EncryptHelper.GSecureUINT(_setId); }
            set { _setId = EncryptHelper.SSecureUINT(value); }
        }
        public JsonCustomData masteryList;
        public JsonCustomData rewardStageId;
        public JsonCustomData summonType;
        /// <summary>
        /// Filled from the "Acquire_ui" column. Like setId, it is a uint, so a negative or
        /// non-numeric cell makes uint.Parse throw during loading.
        /// </summary>
        public uint Acquire
        {
            get { return EncryptHelper.GSecureUINT(_Acquire); }
            set { _Acquire = EncryptHelper.SSecureUINT(value); }
        }
        /// <summary>
        /// Plain floats parsed with the invariant culture, so a cell such as "1.5" gives 1.5
        /// whatever the device's regional decimal separator is.
        /// </summary>
        public float modelX;
        public float modelY;
        public float modelZ;

        /// <summary>
        /// Backing stores for the encoded properties above. The public properties read and write
        /// only these; they hold whatever SSecureBYTE or SSecureUINT returned, not the plain
        /// numbers.
        /// </summary>
        private byte _type;
        private byte _defaultGrade;
        private byte _maxGrade;
        private byte _isAwaken;
        private byte _property;
        private byte _profession;
        private uint _setId;
        private uint _Acquire;
    }


    /// <summary>
    /// One row of the grade table. It is kept in a list rather than a dictionary, so several rows
    /// may share a groupId and any lookup by groupId or grade must search GradeInfoList.
    /// </summary>
    [Serializable]
    public class GradeInfo
    {
        /// <summary>
        /// Plain field, like the other table keys, while the remaining numeric columns go through
        /// EncryptHelper.
        /// </summary>
        public uint groupId;
        public uint stringId
        {
            get { return EncryptHelper.GSecureUINT(_stringId); }
            set { _stringId = EncryptHelper.SSecureUINT(value); }
        }

        public byte grade
        {
            get { return EncryptHelper.GSecureBYTE(_grade); }
            set { _grade = EncryptHelper.SSecureBYTE(value); }
        }

        public uint resource
        {
            get { return EncryptHelper.GSecureUINT(_resource); }
            set { _resource = EncryptHelper.SSecureUINT(value); }
        }

        public uint awaken
        {
            get { return EncryptHelper.GSecureUINT(_awaken); }
            set { _awaken = EncryptHelper.SSecureUINT(value); }
        }

        public byte maxLevel
        {
            get { return EncryptHelper.GSecureBYTE(_maxLevel); }
            set { _maxLevel = EncryptHelper.SSecureBYTE(value); }
        }

        /// <summary>
        /// Filled from "perLevelUpId_ui". The same kind of number is the key of PerLevelUpInfoDic,
        /// which is filled from the "Id_ui" column of Unit_PerLevelUp.json.
        /// </summary>
        public uint perLevelUpId
        {
            get { return EncryptHelper.GSecureUINT(_perLevelUpId); }
            set { _perLevelUpId = EncryptHelper.SSecureUINT(value); }
        }

        public uint atk
        {
            get { return EncryptHelper.GSecureUINT(_atk); }
            set { _atk = EncryptHelper.SSecureUINT(value); }
        }

        public uint def
        {
            get { return EncryptHelper.GSecureUINT(_def); }
            set { _def = EncryptHelper.SSecureUINT(value); }
        }

        public uint hp
        {
            get { return EncryptHelper.GSecureUINT(_hp); }
            set { _hp = EncryptHelper.SSecureUINT(value); }
        }

        /// <summary>
        /// These four floats are stored as plain fields, and LoadLowData parses them with
        /// CultureInfo.InvariantCulture.
        /// </summary>
        public float navRadius;
        public float navHeight;
        public float battleSize;
        public float knockBack;
        public uint criticalChance
        {
            get { return EncryptHelper.GSecureUINT(_criticalChance); }
            set { _criticalChance = EncryptHelper.SSecureUINT(value); }
        }

        public uint criticalDamage
        {
            get { return EncryptHelper.GSecureUINT(_criticalDamage); }
            set { _criticalDamage = EncryptHelper.SSecureUINT(value); }
        }

        public uint regenHp
        {
            get { return EncryptHelper.GSecureUINT(_regenHp); }
            set { _regenHp = EncryptHelper.SSecureUINT(value); }
        }

        public uint attributeAtk
        {
            get { return EncryptHelper.GSecureUINT(_attributeAtk); }
            set { _attributeAtk = EncryptHelper.SSecureUINT(value); }
        }

        public uint attributeDcreAtk
        {
            get { return EncryptHelper.GSecureUINT(_attributeDcreAtk); }
            set { _attributeDcreAtk = EncryptHelper.SSecureUINT(value); }
        }

        public uint freezeResistance
        {
            get { return EncryptHelper.GSecureUINT(_freezeResistance); }
            set { _freezeResistance = EncryptHelper.SSecureUINT(value); }
        }

        public uint metResistance
        {
            get { return EncryptHelper.GSecureUINT(_metResistance); }
            set { _metResistance = EncryptHelper.SSecureUINT(value); }
        }

        public uint confusionResistance
        {
            get { return EncryptHelper.GSecureUINT(_confusionResistance); }
            set { _confusionResistance = EncryptHelper.SSecureUINT(value); }
        }

        public uint stunResistance
        {
            get { return EncryptHelper.GSecureUINT(_stunResistance); }
            set { _stunResistance = EncryptHelper.SSecureUINT(value); }
        }

        public uint downResistance
        {
            get { return EncryptHelper.GSecureUINT(_downResistance); }
            set { _downResistance = EncryptHelper.SSecureUINT(value); }
        }

        public uint flyResistance
        {
            get { return EncryptHelper.GSecureUINT(_flyResistance); }
            set { _flyResistance = EncryptHelper.SSecureUINT(value); }
        }

        public uint Resistance
        {
            get { return EncryptHelper.GSecureUINT(_Resistance); }
            set { _Resistance = EncryptHelper.SSecureUINT(value); }
        }

        /// <summary>
        /// Two of these are bytes (_grade, _maxLevel) and the rest are uints, matching the
        /// byte.Parse and uint.Parse calls LoadLowData uses for each column; a "_b" cell above 255
        /// throws OverflowException before it reaches here.
        /// </summary>
        private uint _stringId;
        private byte _grade;
        private uint _resource;
        private uint _awaken;
        private byte _maxLevel;
        private uint _perLevelUpId;
        private uint _atk;
        private uint _def;
        private uint _hp;
        private uint _criticalChance;
        private uint _criticalDamage;
        private uint _regenHp;
        private uint _attributeAtk;
        private uint _attributeDcreAtk;
        private uint _freezeResistance;
        private uint _metResistance;
        private uint _confusionResistance;
        private uint _stunResistance;
        private uint _downResistance;
        private uint _flyResistance;
        private uint _Resistance;
    }
    /// <summary>
    /// One row of the transcendence table, collected in a list, so rows with the same groupId and
    /// transcendLevel can both exist.
    /// </summary>
    [Serializable]
    public class TranscendInfo
    {
        public uint groupId;
        public byte transcendLevel
        {
            get { return EncryptHelper.GSecureBYTE(_transcendLevel); }
            set { _transcendLevel = EncryptHelper.SSecureBYTE(value); }
        }
        
        public byte maxLevel
        {
            get { return EncryptHelper.GSecureBYTE(_maxLevel); }
            set { _maxLevel = EncryptHelper.SSecureBYTE(value); }
        }
        
        public uint atk
        {
            get { return EncryptHelper.GSecureUINT(_atk); }
            set { _atk = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint def
        {
            get { return EncryptHelper.GSecureUINT(_def); }
            set { _def = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint hp
        {
            get { return EncryptHelper.GSecureUINT(_hp); }
            set { _hp = EncryptHelper.SSecureUINT(value); }
        }
        
        private byte _transcendLevel;
        private byte _maxLevel;
        private uint _atk;
        private uint _def;
        private uint _hp;
    }
    /// <summary>
    /// One row of the ability table, keyed by id in AbilityInfoDic. It mixes plain floats with
    /// encoded byte, ushort and uint properties.
    /// </summary>
    [Serializable]
    public class AbilityInfo
    {
        public uint id;
        public byte attackType
        {
            get { return EncryptHelper.GSecureBYTE(_attackType); }
            set { _attackType = EncryptHelper.SSecureBYTE(value); }
        }

        public float firstAttackRange;
        /// <summary>
        /// Stored as ushort, and parsed from "range_us" with ushort.Parse, so cells must be whole
        /// numbers from 0 to 65535. A value such as "12.5" or "70000" throws during loading.
        /// </summary>
        public ushort range
        {
            get { return EncryptHelper.GSecureUSHORT(_range); }
            set { _range = EncryptHelper.SSecureUSHORT(value); }
        }

        public ushort angle
        {
            get { return EncryptHelper.GSecureUSHORT(_angle); }
            set { _angle = EncryptHelper.SSecureUSHORT(value); }
        }

        public float rushAtkRange;
        public float moveSpeed;
        public float attackSpeed;
        public float attackDelay;
        public byte moveType
        {
            get { return EncryptHelper.GSecureBYTE(_moveType); }
            set { _moveType = EncryptHelper.SSecureBYTE(value); }
        }

        public float airHeight;
        public ushort airFlyTime
        {
            get { return EncryptHelper.GSecureUSHORT(_airFlyTime); }
            set { _airFlyTime = EncryptHelper.SSecureUSHORT(value); }
        }

        public uint behaviorAi
        {
            get { return EncryptHelper.GSecureUINT(_behaviorAi); }
            set { _behaviorAi = EncryptHelper.SSecureUINT(value); }
        }

        public uint annihilationAi
        {
            get { return EncryptHelper.GSecureUINT(_annihilationAi); }
            set { _annihilationAi = EncryptHelper.SSecureUINT(value); }
        }

        public uint passiveAi
        {
            get { return EncryptHelper.GSecureUINT(_passiveAi); }
            set { _passiveAi = EncryptHelper.SSecureUINT(value); }
        }

        private byte _attackType;
        private ushort _range;
        private ushort _angle;
        private byte _moveType;
        private ushort _airFlyTime;
        private uint _behaviorAi;
        private uint _annihilationAi;
        private uint _passiveAi;
    }
    /// <summary>
    /// Per-level growth row, keyed by Id in PerLevelUpInfoDic. Unlike the other keys, the field is
    /// spelled with a capital I.
    /// </summary>
    [Serializable]
    public class PerLevelUpInfo
    {
        public uint Id;
        public uint atkPerLevel
        {
            get { return EncryptHelper.GSecureUINT(_atkPerLevel); }
            set { _atkPerLevel = EncryptHelper.SSecureUINT(value); }
        }

        public uint defPerLevel
        {
            get { return EncryptHelper.GSecureUINT(_defPerLevel); }
            set { _defPerLevel = EncryptHelper.SSecureUINT(value); }
        }

        public uint hpPerLevel
        {
            get { return EncryptHelper.GSecureUINT(_hpPerLevel); }
            set { _hpPerLevel = EncryptHelper.SSecureUINT(value); }
        }

        private uint _atkPerLevel;
        private uint _defPerLevel;
        private uint _hpPerLevel;
    }

    /// <summary>
    /// One equipment set bonus row. Rows are collected in a list, so one groupId can appear on
    /// several rows, for example with different count values.
    /// </summary>
    [Serializable]
    public class EquipmentSetInfo
    {
        public uint groupId;
        public uint stringId
        {
            get { return EncryptHelper.GSecureUINT(_stringId); }
            set { _stringId = EncryptHelper.SSecureUINT(value); }
        }
        
        public byte count
        {
            get { return EncryptHelper.GSecureBYTE(_count); }
            set { _count = EncryptHelper.SSecureBYTE(value); }
        }
        
        public uint abilityType
        {
            get { return EncryptHelper.GSecureUINT(_abilityType); }
            set { _abilityType = EncryptHelper.SSecureUINT(value); }
        }
        
        /// <summary>
        /// Inside this setter the name value refers to the setter's implicit parameter, not to this
        /// property, so the assigned number is what gets passed to SSecureUINT.
        /// </summary>
        public uint value
        {
            get { return EncryptHelper.GSecureUINT(_value); }
            set { _value = EncryptHelper.SSecureUINT(value); }
        }
        
        private uint _stringId;
        private byte _count;
        private uint _abilityType;
        private uint _value;
    }
    /// <summary>
    /// One row of the enemy table, keyed by id in EnemyInfoDic. Its property is a uint, whereas
    /// DataInfo.property is a byte, so the column is parsed with uint.Parse here.
    /// </summary>
    [Serializable]
    public class EnemyInfo
    {
        public uint id;
        public uint stringId
        {
            get { return EncryptHelper.GSecureUINT(_stringId); }
            set { _stringId = EncryptHelper.SSecureUINT(value); }
        }

        public uint property
        {
            get { return EncryptHelper.GSecureUINT(_property); }
            set { _property = EncryptHelper.SSecureUINT(value); }
        }

        public byte grade
        {
            get { return EncryptHelper.GSecureBYTE(_grade); }
            set { _grade = EncryptHelper.SSecureBYTE(value); }
        }

        public uint resource
        {
            get { return EncryptHelper.GSecureUINT(_resource); }
            set { _resource = EncryptHelper.SSecureUINT(value); }
        }

        public byte profession
        {
            get { return EncryptHelper.GSecureBYTE(_profession); }
            set { _profession = EncryptHelper.SSecureBYTE(value); }
        }

        public uint perLevelUp
        {
            get { return EncryptHelper.GSecureUINT(_perLevelUp); }
            set { _perLevelUp = EncryptHelper.SSecureUINT(value); }
        }

        public uint atk
        {
            get { return EncryptHelper.GSecureUINT(_atk); }
            set { _atk = EncryptHelper.SSecureUINT(value); }
        }

        public uint def
        {
            get { return EncryptHelper.GSecureUINT(_def); }
            set { _def = EncryptHelper.SSecureUINT(value); }
        }

        public uint hp
        {
            get { return EncryptHelper.GSecureUINT(_hp); }
            set { _hp = EncryptHelper.SSecureUINT(value); }
        }

        public uint skillGroupId
        {
            get { return EncryptHelper.GSecureUINT(_skillGroupId); }
            set { _skillGroupId = EncryptHelper.SSecureUINT(value); }
        }

        public uint diedAbilityId
        {
            get { return EncryptHelper.GSecureUINT(_diedAbilityId); }
            set { _diedAbilityId = EncryptHelper.SSecureUINT(value); }
        }

        public float navRadius;
        public float navHeight;
        public float battleSize;
        public float knockBack;
        public uint criticalChance
        {
            get { return EncryptHelper.GSecureUINT(_criticalChance); }
            set { _criticalChance = EncryptHelper.SSecureUINT(value); }
        }

        public uint criticalDamage
        {
            get { return EncryptHelper.GSecureUINT(_criticalDamage); }
            set { _criticalDamage = EncryptHelper.SSecureUINT(value); }
        }

        public uint regenHp
        {
            get { return EncryptHelper.GSecureUINT(_regenHp); }
            set { _regenHp = EncryptHelper.SSecureUINT(value); }
        }

        public uint attributeAtk
        {
            get { return EncryptHelper.GSecureUINT(_attributeAtk); }
            set { _attributeAtk = EncryptHelper.SSecureUINT(value); }
        }

        public uint attributeDcreAtk
        {
            get { return EncryptHelper.GSecureUINT(_attributeDcreAtk); }
            set { _attributeDcreAtk = EncryptHelper.SSecureUINT(value); }
        }

        public uint freezeResistance
        {
            get { return EncryptHelper.GSecureUINT(_freezeResistance); }
            set { _freezeResistance = EncryptHelper.SSecureUINT(value); }
        }

        public uint metResistance
        {
            get { return EncryptHelper.GSecureUINT(_metResistance); }
            set { _metResistance = EncryptHelper.SSecureUINT(value); }
        }

        public uint confusionResistance
        {
            get { return EncryptHelper.GSecureUINT(_confusionResistance); }
            set { _confusionResistance = EncryptHelper.SSecureUINT(value); }
        }

        public uint stunResistance
        {
            get { return EncryptHelper.GSecureUINT(_stunResistance); }
            set { _stunResistance = EncryptHelper.SSecureUINT(value); }
        }

        public uint downResistance
        {
            get { return EncryptHelper.GSecureUINT(_downResistance); }
            set { _downResistance = EncryptHelper.SSecureUINT(value); }
        }

        public uint flyResistance
        {
            get { return EncryptHelper.GSecureUINT(_flyResistance); }
            set { _flyResistance = EncryptHelper.SSecureUINT(value); }
        }

        public uint Resistance
        {
            get { return EncryptHelper.GSecureUINT(_Resistance); }
            set { _Resistance = EncryptHelper.SSecureUINT(value); }
        }

        /// <summary>
        /// Filled from the "UnitId_ui" column, the last column read for each enemy row.
        /// </summary>
        public uint UnitId
        {
            get { return EncryptHelper.GSecureUINT(_UnitId); }
            set { _UnitId = EncryptHelper.SSecureUINT(value); }
        }

        private uint _stringId;
        private uint _property;
        private byte _grade;
        private uint _resource;
        private byte _profession;
        private uint _perLevelUp;
        private uint _atk;
        private uint _def;
        private uint _hp;
        private uint _skillGroupId;
        private uint _diedAbilityId;
        private uint _criticalChance;
        private uint _criticalDamage;
        private uint _regenHp;
        private uint _attributeAtk;
        private uint _attributeDcreAtk;
        private uint _freezeResistance;
        private uint _metResistance;
        private uint _confusionResistance;
        private uint _stunResistance;
        private uint _downResistance;
        private uint _flyResistance;
        private uint _Resistance;
        private uint _UnitId;
    }
    /// <summary>
    /// Experience row. grade stays a plain byte while level and the experience and sell amounts are
    /// encoded; rows go into ExpInfoList in file order.
    /// </summary>
    [Serializable]
    public class ExpInfo
    {
        /// <summary>
        /// Plain field, parsed from "grade_b", so any value from 0 to 255 is accepted.
        /// </summary>
        public byte grade;
        public byte level
        {
            get { return EncryptHelper.GSecureBYTE(_level); }
            set { _level = EncryptHelper.SSecureBYTE(value); }
        }
        
        public uint levelUpExp
        {
            get { return EncryptHelper.GSecureUINT(_levelUpExp); }
            set { _levelUpExp = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint levelUpTotalExp
        {
            get { return EncryptHelper.GSecureUINT(_levelUpTotalExp); }
            set { _levelUpTotalExp = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint sellCost
        {
            get { return EncryptHelper.GSecureUINT(_sellCost); }
            set { _sellCost = EncryptHelper.SSecureUINT(value); }
        }
        
        private byte _level;
        private uint _levelUpExp;
        private uint _levelUpTotalExp;
        private uint _sellCost;
    }
    /// <summary>
    /// Level upgrade cost row, collected in a list, so a lookup by grade, type and level has to
    /// search LevelUpgradeInfoList.
    /// </summary>
    [Serializable]
    public class LevelUpgradeInfo
    {
        public byte grade;
        public byte type
        {
            get { return EncryptHelper.GSecureBYTE(_type); }
            set { _type = EncryptHelper.SSecureBYTE(value); }
        }
        
        public byte level
        {
            get { return EncryptHelper.GSecureBYTE(_level); }
            set { _level = EncryptHelper.SSecureBYTE(value); }
        }
        
        public uint upExp
        {
            get { return EncryptHelper.GSecureUINT(_upExp); }
            set { _upExp = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint costGold
        {
            get { return EncryptHelper.GSecureUINT(_costGold); }
            set { _costGold = EncryptHelper.SSecureUINT(value); }
        }
        
        private byte _type;
        private byte _level;
        private uint _upExp;
        private uint _costGold;
    }
    /// <summary>
    /// Grade upgrade row. LoadLowData uses the plain grade field as the key of GradeUpgradeInfoDic,
    /// so at most one row per grade value is allowed.
    /// </summary>
    [Serializable]
    public class GradeUpgradeInfo
    {
        /// <summary>
        /// Dictionary key for GradeUpgradeInfoDic. Two rows with the same grade make Dictionary.Add
        /// throw ArgumentException and stop the load.
        /// </summary>
        public byte grade;
        public byte characterGrade
        {
            get { return EncryptHelper.GSecureBYTE(_characterGrade); }
            set { _characterGrade = EncryptHelper.SSecureBYTE(value); }
        }
        
        public byte characterLevel
        {
            get { return EncryptHelper.GSecureBYTE(_characterLevel); }
            set { _characterLevel = EncryptHelper.SSecureBYTE(value); }
        }
        
        public byte characterCount
        {
            get { return EncryptHelper.GSecureBYTE(_characterCount); }
            set { _characterCount = EncryptHelper.SSecureBYTE(value); }
        }
        
        public uint costItemValue
        {
            get { return EncryptHelper.GSecureUINT(_costItemValue); }
            set { _costItemValue = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint costGold
        {
            get { return EncryptHelper.GSecureUINT(_costGold); }
            set { _costGold = EncryptHelper.SSecureUINT(value); }
        }
        
        public byte costCharacterLevel
        {
            get { return EncryptHelper.GSecureBYTE(_costCharacterLevel); }
            set { _costCharacterLevel = EncryptHelper.SSecureBYTE(value); }
        }
        
        public uint gachaIdx
        {
            get { return EncryptHelper.GSecureUINT(_gachaIdx); }
            set { _gachaIdx = EncryptHelper.SSecureUINT(value); }
        }
        
        private byte _characterGrade;
        private byte _characterLevel;
        private byte _characterCount;
        private uint _costItemValue;
        private uint _costGold;
        private byte _costCharacterLevel;
        private uint _gachaIdx;
    }

    /// <summary>
    /// Awakening cost row. property is a plain byte field, and the other columns go through
    /// EncryptHelper.
    /// </summary>
    [Serializable]
    public class AwakencostInfo
    {
        /// <summary>
        /// Plain byte, parsed from "property_b". DataInfo.property is also a byte, while EnemyInfo
        /// and AcquireInfo use uint for their property columns.
        /// </summary>
        public byte property;
        public byte defaultGrade
        {
            get { return EncryptHelper.GSecureBYTE(_defaultGrade); }
            set { _defaultGrade = EncryptHelper.SSecureBYTE(value); }
        }
        
        public uint itemId
        {
            get { return EncryptHelper.GSecureUINT(_itemId); }
            set { _itemId = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint costCount
        {
            get { return EncryptHelper.GSecureUINT(_costCount); }
            set { _costCount = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint diaId
        {
            get { return EncryptHelper.GSecureUINT(_diaId); }
            set { _diaId = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint costCountdia
        {
            get { return EncryptHelper.GSecureUINT(_costCountdia); }
            set { _costCountdia = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint costGold
        {
            get { return EncryptHelper.GSecureUINT(_costGold); }
            set { _costGold = EncryptHelper.SSecureUINT(value); }
        }
        
        private byte _defaultGrade;
        private uint _itemId;
        private uint _costCount;
        private uint _diaId;
        private uint _costCountdia;
        private uint _costGold;
    }
    /// <summary>
    /// Transcendence cost row with plain property and encoded level and cost columns, collected in
    /// TranscendcostInfoList in file order.
    /// </summary>
    [Serializable]
    public class TranscendcostInfo
    {
        public byte property;
        public byte level
        {
            get { return EncryptHelper.GSecureBYTE(_level); }
            set { _level = EncryptHelper.SSecureBYTE(value); }
        }
        
        public uint unitCost
        {
            get { return EncryptHelper.GSecureUINT(_unitCost); }
            set { _unitCost = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint itemId
        {
            get { return EncryptHelper.GSecureUINT(_itemId); }
            set { _itemId = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint costCount
        {
            get { return EncryptHelper.GSecureUINT(_costCount); }
            set { _costCount = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint diaId
        {
            get { return EncryptHelper.GSecureUINT(_diaId); }
            set { _diaId = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint costCountdia
        {
            get { return EncryptHelper.GSecureUINT(_costCountdia); }
            set { _costCountdia = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint transId
        {
            get { return EncryptHelper.GSecureUINT(_transId); }
            set { _transId = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint costCounttrans
        {
            get { return EncryptHelper.GSecureUINT(_costCounttrans); }
            set { _costCounttrans = EncryptHelper.SSecureUINT(value); }
        }
        
        private byte _level;
        private uint _unitCost;
        private uint _itemId;
        private uint _costCount;
        private uint _diaId;
        private uint _costCountdia;
        private uint _transId;
        private uint _costCounttrans;
    }
    /// <summary>
    /// Relation row, keyed by id in RelationInfoDic. It holds up to three ability, measure and
    /// value triples plus heroId.
    /// </summary>
    [Serializable]
    public class RelationInfo
    {
        public uint id;
        public uint stringId
        {
            get { return EncryptHelper.GSecureUINT(_stringId); }
            set { _stringId = EncryptHelper.SSecureUINT(value); }
        }
        
        /// <summary>
        /// Built from the text of the "heroId_j" column; what that text contains is handled by
        /// JsonCustomData.
        /// </summary>
        public JsonCustomData heroId;
        public uint ability1
        {
            get { return EncryptHelper.GSecureUINT(_ability1); }
            set { _ability1 = EncryptHelper.SSecureUINT(value); }
        }
        
        /// <summary>
        /// Byte parsed from "val1Mesure_b" and stored alongside value1; val2Mesure and val3Mesure
        /// pair with value2 and value3 in the same way.
        /// </summary>
        public byte val1Mesure
        {
            get { return EncryptHelper.GSecureBYTE(_val1Mesure); }
            set { _val1Mesure = EncryptHelper.SSecureBYTE(value); }
        }
        
        public uint value1
        {
            get { return EncryptHelper.GSecureUINT(_value1); }
            set { _value1 = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint ability2
        {
            get { return EncryptHelper.GSecureUINT(_ability2); }
            set { _ability2 = EncryptHelper.SSecureUINT(value); }
        }
        
        public byte val2Mesure
        {
            get { return EncryptHelper.GSecureBYTE(_val2Mesure); }
            set { _val2Mesure = EncryptHelper.SSecureBYTE(value); }
        }
        
        public uint value2
        {
            get { return EncryptHelper.GSecureUINT(_value2); }
            set { _value2 = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint ability3
        {
            get { return EncryptHelper.GSecureUINT(_ability3); }
            set { _ability3 = EncryptHelper.SSecureUINT(value); }
        }
        
        public byte val3Mesure
        {
            get { return EncryptHelper.GSecureBYTE(_val3Mesure); }
            set { _val3Mesure = EncryptHelper.SSecureBYTE(value); }
        }
        
        public uint value3
        {
            get { return EncryptHelper.GSecureUINT(_value3); }
            set { _value3 = EncryptHelper.SSecureUINT(value); }
        }
        
        private uint _stringId;
        private uint _ability1;
        private byte _val1Mesure;
        private uint _value1;
        private uint _ability2;
        private byte _val2Mesure;
        private uint _value2;
        private uint _ability3;
        private byte _val3Mesure;
        private uint _value3;
    }
    /// <summary>
    /// Acquisition row. group is a plain uint; order and stageType are bytes, and property,
    /// stringId and value are encoded uints.
    /// </summary>
    [Serializable]
    public class AcquireInfo
    {
        public uint group;
        public byte order
        {
            get { return EncryptHelper.GSecureBYTE(_order); }
            set { _order = EncryptHelper.SSecureBYTE(value); }
        }
        
        public byte stageType
        {
            get { return EncryptHelper.GSecureBYTE(_stageType); }
            set { _stageType = EncryptHelper.SSecureBYTE(value); }
        }
        
        /// <summary>
        /// A uint here, parsed from "property_ui", unlike the byte property columns of DataInfo,
        /// AwakencostInfo and TranscendcostInfo.
        /// </summary>
        public uint property
        {
            get { return EncryptHelper.GSecureUINT(_property); }
            set { _property = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint stringId
        {
            get { return EncryptHelper.GSecureUINT(_stringId); }
            set { _stringId = EncryptHelper.SSecureUINT(value); }
        }
        
        public uint value
        {
            get { return EncryptHelper.GSecureUINT(_value); }
            set { _value = EncryptHelper.SSecureUINT(value); }
        }
        
        private byte _order;
        private byte _stageType;
        private uint _property;
        private uint _stringId;
        private uint _value;
    }

    /// <summary>
    /// Keyed by DataInfo.id. In JSON mode LoadLowData adds to this instance; in binary mode it
    /// replaces the reference, so any reference taken before loading no longer sees the data.
    /// </summary>
    public Dictionary<uint, DataInfo> DataInfoDic = new Dictionary<uint, DataInfo>();
    /// <summary>
    /// Lists keep file order and allow duplicate rows; callers filter them by their own fields.
    /// </summary>
    public List<GradeInfo> GradeInfoList = new List<GradeInfo>();
    public List<TranscendInfo> TranscendInfoList = new List<TranscendInfo>();
    public Dictionary<uint, AbilityInfo> AbilityInfoDic = new Dictionary<uint, AbilityInfo>();
    public Dictionary<uint, PerLevelUpInfo> PerLevelUpInfoDic = new Dictionary<uint, PerLevelUpInfo>();
    public List<EquipmentSetInfo> EquipmentSetInfoList = new List<EquipmentSetInfo>();
    public Dictionary<uint, EnemyInfo> EnemyInfoDic = new Dictionary<uint,EnemyInfo>();
    public List<ExpInfo> ExpInfoList = new List<ExpInfo>();
    public List<LevelUpgradeInfo> LevelUpgradeInfoList = new List<LevelUpgradeInfo>();
    /// <summary>
    /// The only table keyed by byte, taken from GradeUpgradeInfo.grade, so it can hold at most 256
    /// rows.
    /// </summary>
    public Dictionary<byte, GradeUpgradeInfo> GradeUpgradeInfoDic = new Dictionary<byte, GradeUpgradeInfo>();
    public List<AwakencostInfo> AwakencostInfoList = new List<AwakencostInfo>();
    public List<TranscendcostInfo> TranscendcostInfoList = new List<TranscendcostInfo>();
    public Dictionary<uint, RelationInfo> RelationInfoDic = new Dictionary<uint, RelationInfo>();
    public List<AcquireInfo> AcquireInfoList = new List<AcquireInfo>();




    /// <summary>
    /// Fills all fourteen collections in a fixed order, checking GameDefine.LowDataBinaryLoad
    /// before each table. In JSON mode each row is parsed cell by cell, and any missing, malformed
    /// or out-of-range cell throws and stops the whole load. Tables loaded before the failure stay
    /// filled, and later ones stay empty. JSON mode adds to the collections created at
    /// construction, so running it a second time on the same instance throws on the first repeated
    /// dictionary key and appends duplicate rows to the lists.
    /// </summary>
    public void LoadLowData()
    {
        // When the flag is false, the table is parsed from the readable JSON file. When it is
        // true, the else branch deserializes the whole collection at once from the "_Binary" file.
        if (!GameDefine.LowDataBinaryLoad)
        {
            // The loop below treats the loaded object as an array of rows, one object per unit. An
            // empty array leaves DataInfoDic empty without error.
            JSONObject json = JsonLoader.instance.LoadJsonFile("Unit_Data.json");

            // Column names carry a type suffix that decides the parse call: _ui uses uint.Parse,
            // _b byte.Parse, _us ushort.Parse, _f float.Parse with the invariant culture, _j
            // builds a JsonCustomData, and _c takes the node's str.
            for (int i = 0; i < json.list.Count; ++i)
            {
                DataInfo info = new DataInfo();
                // The id is parsed first because it becomes the dictionary key at the end of the
                // row. For example, a cell "1001" gives key 1001u.
                info.id =  uint.Parse(json[i]["id_ui"].ToString());
                info.type =  byte.Parse(json[i]["type_b"].ToString());
                info.defaultGrade =  byte.Parse(json[i]["defaultGrade_b"].ToString());
                info.maxGrade =  byte.Parse(json[i]["maxGrade_b"].ToString());
                info.isAwaken =  byte.Parse(json[i]["isAwaken_b"].ToString());
                info.property =  byte.Parse(json[i]["property_b"].ToString());
                // The only column read through str instead of ToString and a Parse call, so it is
                // stored as text without numeric conversion.
                info.propertyIcon =  json[i]["propertyIcon_c"].str;
                info.profession =  byte.Parse(json[i]["profession_b"].ToString());
                // Each "_j" cell is turned back into text with ToString and handed to
                // JsonCustomData, which decides how to read it.
                info.equipWeapon =  new JsonCustomData(json[i]["equipWeapon_j"].ToString());
                info.equipHelmet =  new JsonCustomData(json[i]["equipHelmet_j"].ToString());
                info.equipArmor =  new JsonCustomData(json[i]["equipArmor_j"].ToString());
                info.equipGauntlet =  new JsonCustomData(json[i]["equipGauntlet_j"].ToString());
                info.equipPants =  new JsonCustomData(json[i]["equipPants_j"].ToString());
                info.equipShoes =  new JsonCustomData(json[i]["equipShoes_j"].ToString());
                info.setId =  uint.Parse(json[i]["setId_ui"].ToString());
                info.masteryList =  new JsonCustomData(json[i]["masteryList_j"].ToString());
                info.rewardStageId =  new JsonCustomData(json[i]["rewardStageId_j"].ToString());
                info.summonType =  new JsonCustomData(json[i]["summonType_j"].ToString());
                info.Acquire =  uint.Parse(json[i]["Acquire_ui"].ToString());
                // The invariant culture makes "0.25" parse as 0.25 even when the device's current
                // culture uses a comma as its decimal separator.
                info.modelX =  float.Parse(json[i]["modelX_f"].ToString(), CultureInfo.InvariantCulture);
                info.modelY =  float.Parse(json[i]["modelY_f"].ToString(), CultureInfo.InvariantCulture);
                info.modelZ =  float.Parse(json[i]["modelZ_f"].ToString(), CultureInfo.InvariantCulture);
            // Dictionary.Add throws ArgumentException if two rows share an id, which stops
            // LoadLowData before the grade table is read.
            DataInfoDic.Add(info.id, info);
            }
        }
        else
        {
            // Binary mode replaces DataInfoDic with the deserialized dictionary. The file name
            // matches the one LowDataConverter writes, so a converter run must have produced it
            // first.
            DataInfoDic = JsonLoader.instance.BinaryLoadTableData<Dictionary<uint, DataInfo>>("Unit_Data_Binary.json");
        }
        // Each table repeats the same flag check, so all tables come from the same source as long
        // as the flag does not change during the call.
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject json = JsonLoader.instance.LoadJsonFile("Unit_Grade.json");

            for (int i = 0; i < json.list.Count; ++i)
            {
                GradeInfo info = new GradeInfo();
                // Grade rows are appended in file order; nothing here checks groupId or grade for
                // uniqueness.
                info.groupId =  uint.Parse(json[i]["groupId_ui"].ToString());
                info.stringId =  uint.Parse(json[i]["stringId_ui"].ToString());
                info.grade =  byte.Parse(json[i]["grade_b"].ToString());
                info.resource =  uint.Parse(json[i]["resource_ui"].ToString());
                info.awaken =  uint.Parse(json[i]["awaken_ui"].ToString());
                info.maxLevel =  byte.Parse(json[i]["maxLevel_b"].ToString());
                info.perLevelUpId =  uint.Parse(json[i]["perLevelUpId_ui"].ToString());
                info.atk =  uint.Parse(json[i]["atk_ui"].ToString());
                info.def =  uint.Parse(json[i]["def_ui"].ToString());
                info.hp =  uint.Parse(json[i]["hp_ui"].ToString());
                info.navRadius =  float.Parse(json[i]["navRadius_f"].ToString(), CultureInfo.InvariantCulture);
                info.navHeight =  float.Parse(json[i]["navHeight_f"].ToString(), CultureInfo.InvariantCulture);
                info.battleSize =  float.Parse(json[i]["battleSize_f"].ToString(), CultureInfo.InvariantCulture);
                info.knockBack =  float.Parse(json[i]["knockBack_f"].ToString(), CultureInfo.InvariantCulture);
                info.criticalChance =  uint.Parse(json[i]["criticalChance_ui"].ToString());
                info.criticalDamage =  uint.Parse(json[i]["criticalDamage_ui"].ToString());
                info.regenHp =  uint.Parse(json[i]["regenHp_ui"].ToString());
                info.attributeAtk =  uint.Parse(json[i]["attributeAtk_ui"].ToString());
                info.attributeDcreAtk =  uint.Parse(json[i]["attributeDcreAtk_ui"].ToString());
                info.freezeResistance =  uint.Parse(json[i]["freezeResistance_ui"].ToString());
                info.metResistance =  uint.Parse(json[i]["metResistance_ui"].ToString());
                info.confusionResistance =  uint.Parse(json[i]["confusionResistance_ui"].ToString());
                info.stunResistance =  uint.Parse(json[i]["stunResistance_ui"].ToString());
                info.downResistance =  uint.Parse(json[i]["downResistance_ui"].ToString());
                info.flyResistance =  uint.Parse(json[i]["flyResistance_ui"].ToString());
                info.Resistance =  uint.Parse(json[i]["Resistance_ui"].ToString());
            // List.Add accepts duplicate rows, so a repeated grade row is kept rather than
            // rejected.
            GradeInfoList.Add(info);
            }
        }
        else
        {
            // Deserialized as a List<GradeInfo>, which must match the type LowDataConverter used
            // when saving the same file name.
            GradeInfoList = JsonLoader.instance.BinaryLoadTableData<List<GradeInfo>>("Unit_Grade_Binary.json");
        }
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject json = JsonLoader.instance.LoadJsonFile("Unit_Transcend.json");

            for (int i = 0; i < json.list.Count; ++i)
            {
                TranscendInfo info = new TranscendInfo();
                info.groupId =  uint.Parse(json[i]["groupId_ui"].ToString());
                info.transcendLevel =  byte.Parse(json[i]["transcendLevel_b"].ToString());
                info.maxLevel =  byte.Parse(json[i]["maxLevel_b"].ToString());
                info.atk =  uint.Parse(json[i]["atk_ui"].ToString());
                info.def =  uint.Parse(json[i]["def_ui"].ToString());
                info.hp =  uint.Parse(json[i]["hp_ui"].ToString());
            TranscendInfoList.Add(info);
            }
        }
        else
        {
            TranscendInfoList = JsonLoader.instance.BinaryLoadTableData<List<TranscendInfo>>("Unit_Transcend_Binary.json");
        }
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject json = JsonLoader.instance.LoadJsonFile("Unit_Ability.json");

            for (int i = 0; i < json.list.Count; ++i)
            {
                AbilityInfo info = new AbilityInfo();
                info.id =  uint.Parse(json[i]["id_ui"].ToString());
                info.attackType =  byte.Parse(json[i]["attackType_b"].ToString());
                info.firstAttackRange =  float.Parse(json[i]["firstAttackRange_f"].ToString(), CultureInfo.InvariantCulture);
                // ushort.Parse rejects anything outside 0 to 65535. For example, "360" fits, but
                // "-1" throws OverflowException.
                info.range =  ushort.Parse(json[i]["range_us"].ToString());
                info.angle =  ushort.Parse(json[i]["angle_us"].ToString());
                info.rushAtkRange =  float.Parse(json[i]["rushAtkRange_f"].ToString(), CultureInfo.InvariantCulture);
                info.moveSpeed =  float.Parse(json[i]["moveSpeed_f"].ToString(), CultureInfo.InvariantCulture);
                info.attackSpeed =  float.Parse(json[i]["attackSpeed_f"].ToString(), CultureInfo.InvariantCulture);
                info.attackDelay =  float.Parse(json[i]["attackDelay_f"].ToString(), CultureInfo.InvariantCulture);
                info.moveType =  byte.Parse(json[i]["moveType_b"].ToString());
                info.airHeight =  float.Parse(json[i]["airHeight_f"].ToString(), CultureInfo.InvariantCulture);
                info.airFlyTime =  ushort.Parse(json[i]["airFlyTime_us"].ToString());
                info.behaviorAi =  uint.Parse(json[i]["behaviorAi_ui"].ToString());
                info.annihilationAi =  uint.Parse(json[i]["annihilationAi_ui"].ToString());
                info.passiveAi =  uint.Parse(json[i]["passiveAi_ui"].ToString());
            // Keyed by AbilityInfo.id; a repeated id throws here and stops the remaining tables
            // from loading.
            AbilityInfoDic.Add(info.id, info);
            }
        }
        else
        {
            AbilityInfoDic = JsonLoader.instance.BinaryLoadTableData<Dictionary<uint, AbilityInfo>>("Unit_Ability_Binary.json");
        }
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject json = JsonLoader.instance.LoadJsonFile("Unit_PerLevelUp.json");

            for (int i = 0; i < json.list.Count; ++i)
            {
                PerLevelUpInfo info = new PerLevelUpInfo();
                info.Id =  uint.Parse(json[i]["Id_ui"].ToString());
                info.atkPerLevel =  uint.Parse(json[i]["atkPerLevel_ui"].ToString());
                info.defPerLevel =  uint.Parse(json[i]["defPerLevel_ui"].ToString());
                info.hpPerLevel =  uint.Parse(json[i]["hpPerLevel_ui"].ToString());
                // Keyed by the "Id_ui" column, the same kind of number that GradeInfo.perLevelUpId
                // and EnemyInfo.perLevelUp hold.
                PerLevelUpInfoDic.Add(info.Id, info);
            }
        }
        else
        {
            // Replaces the dictionary reference, as in the other binary branches.
            PerLevelUpInfoDic = JsonLoader.instance.BinaryLoadTableData<Dictionary<uint, PerLevelUpInfo>>("Unit_PerLevelUp_Binary.json");
        }
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject json = JsonLoader.instance.LoadJsonFile("Unit_EquipmentSet.json");

            for (int i = 0; i < json.list.Count; ++i)
            {
                EquipmentSetInfo info = new EquipmentSetInfo();
                info.groupId =  uint.Parse(json[i]["groupId_ui"].ToString());
                info.stringId =  uint.Parse(json[i]["stringId_ui"].ToString());
                info.count =  byte.Parse(json[i]["count_b"].ToString());
                info.abilityType =  uint.Parse(json[i]["abilityType_ui"].ToString());
                info.value =  uint.Parse(json[i]["value_ui"].ToString());
            EquipmentSetInfoList.Add(info);
            }
        }
        else
        {
            EquipmentSetInfoList = JsonLoader.instance.BinaryLoadTableData<List<EquipmentSetInfo>>("Unit_EquipmentSet_Binary.json");
        }
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject json = JsonLoader.instance.LoadJsonFile("Unit_Enemy.json");

            for (int i = 0; i < json.list.Count; ++i)
            {
                EnemyInfo info = new EnemyInfo();
                info.id =  uint.Parse(json[i]["id_ui"].ToString());
                info.stringId =  uint.Parse(json[i]["stringId_ui"].ToString());
                info.property =  uint.Parse(json[i]["property_ui"].ToString());
                info.grade =  byte.Parse(json[i]["grade_b"].ToString());
                info.resource =  uint.Parse(json[i]["resource_ui"].ToString());
                info.profession =  byte.Parse(json[i]["profession_b"].ToString());
                info.perLevelUp =  uint.Parse(json[i]["perLevelUp_ui"].ToString());
                info.atk =  uint.Parse(json[i]["atk_ui"].ToString());
                info.def =  uint.Parse(json[i]["def_ui"].ToString());
                info.hp =  uint.Parse(json[i]["hp_ui"].ToString());
                info.skillGroupId =  uint.Parse(json[i]["skillGroupId_ui"].ToString());
                info.diedAbilityId =  uint.Parse(json[i]["diedAbilityId_ui"].ToString());
                info.navRadius =  float.Parse(json[i]["navRadius_f"].ToString(), CultureInfo.InvariantCulture);
                info.navHeight =  float.Parse(json[i]["navHeight_f"].ToString(), CultureInfo.InvariantCulture);
                info.battleSize =  float.Parse(json[i]["battleSize_f"].ToString(), CultureInfo.InvariantCulture);
                info.knockBack =  float.Parse(json[i]["knockBack_f"].ToString(), CultureInfo.InvariantCulture);
                info.criticalChance =  uint.Parse(json[i]["criticalChance_ui"].ToString());
                info.criticalDamage =  uint.Parse(json[i]["criticalDamage_ui"].ToString());
                info.regenHp =  uint.Parse(json[i]["regenHp_ui"].ToString());
                info.attributeAtk =  uint.Parse(json[i]["attributeAtk_ui"].ToString());
                info.attributeDcreAtk =  uint.Parse(json[i]["attributeDcreAtk_ui"].ToString());
                info.freezeResistance =  uint.Parse(json[i]["freezeResistance_ui"].ToString());
                info.metResistance =  uint.Parse(json[i]["metResistance_ui"].ToString());
                info.confusionResistance =  uint.Parse(json[i]["confusionResistance_ui"].ToString());
                info.stunResistance =  uint.Parse(json[i]["stunResistance_ui"].ToString());
                info.downResistance =  uint.Parse(json[i]["downResistance_ui"].ToString());
                info.flyResistance =  uint.Parse(json[i]["flyResistance_ui"].ToString());
                info.Resistance =  uint.Parse(json[i]["Resistance_ui"].ToString());
                info.UnitId =  uint.Parse(json[i]["UnitId_ui"].ToString());
            // Keyed by EnemyInfo.id. This is the last of the four uint-keyed dictionaries filled
            // before the experience table.
            EnemyInfoDic.Add(info.id, info);
            }
        }
        else
        {
            EnemyInfoDic = JsonLoader.instance.BinaryLoadTableData<Dictionary<uint, EnemyInfo>>("Unit_Enemy_Binary.json");
        }
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject json = JsonLoader.instance.LoadJsonFile("Unit_Exp.json");

            for (int i = 0; i < json.list.Count; ++i)
            {
                ExpInfo info = new ExpInfo();
                info.grade =  byte.Parse(json[i]["grade_b"].ToString());
                info.level =  byte.Parse(json[i]["level_b"].ToString());
                info.levelUpExp =  uint.Parse(json[i]["levelUpExp_ui"].ToString());
                info.levelUpTotalExp =  uint.Parse(json[i]["levelUpTotalExp_ui"].ToString());
                info.sellCost =  uint.Parse(json[i]["sellCost_ui"].ToString());
            // Experience rows keep their file order, so code reading ExpInfoList by position
            // depends on how the rows are ordered in Unit_Exp.json.
            ExpInfoList.Add(info);
            }
        }
        else
        {
            ExpInfoList = JsonLoader.instance.BinaryLoadTableData<List<ExpInfo>>("Unit_Exp_Binary.json");
        }
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject json = JsonLoader.instance.LoadJsonFile("Unit_LevelUpgrade.json");

            for (int i = 0; i < json.list.Count; ++i)
            {
                LevelUpgradeInfo info = new LevelUpgradeInfo();
                info.grade =  byte.Parse(json[i]["grade_b"].ToString());
                info.type =  byte.Parse(json[i]["type_b"].ToString());
                info.level =  byte.Parse(json[i]["level_b"].ToString());
                info.upExp =  uint.Parse(json[i]["upExp_ui"].ToString());
                info.costGold =  uint.Parse(json[i]["costGold_ui"].ToString());
            LevelUpgradeInfoList.Add(info);
            }
        }
        else
        {
            LevelUpgradeInfoList = JsonLoader.instance.BinaryLoadTableData<List<LevelUpgradeInfo>>("Unit_LevelUpgrade_Binary.json");
        }
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject json = JsonLoader.instance.LoadJsonFile("Unit_GradeUpgrade.json");

            for (int i = 0; i < json.list.Count; ++i)
            {
                GradeUpgradeInfo info = new GradeUpgradeInfo();
                info.grade =  byte.Parse(json[i]["grade_b"].ToString());
                info.characterGrade =  byte.Parse(json[i]["characterGrade_b"].ToString());
                info.characterLevel =  byte.Parse(json[i]["characterLevel_b"].ToString());
                info.characterCount =  byte.Parse(json[i]["characterCount_b"].ToString());
                info.costItemValue =  uint.Parse(json[i]["costItemValue_ui"].ToString());
                info.costGold =  uint.Parse(json[i]["costGold_ui"].ToString());
                info.costCharacterLevel =  byte.Parse(json[i]["costCharacterLevel_b"].ToString());
                info.gachaIdx =  uint.Parse(json[i]["gachaIdx_ui"].ToString());
            // Keyed by the plain grade byte. For example, two rows both with "grade_b" equal to 3
            // throw on the second Add.
            GradeUpgradeInfoDic.Add(info.grade, info);
            }
        }
        else
        {
            // Deserialized with a byte key type, which must match the Dictionary<byte,
            // GradeUpgradeInfo> that LowDataConverter saves.
            GradeUpgradeInfoDic = JsonLoader.instance.BinaryLoadTableData<Dictionary<byte, GradeUpgradeInfo>>("Unit_GradeUpgrade_Binary.json");
        }
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject json = JsonLoader.instance.LoadJsonFile("Unit_Awakencost.json");

            for (int i = 0; i < json.list.Count; ++i)
            {
                AwakencostInfo info = new AwakencostInfo();
                info.property =  byte.Parse(json[i]["property_b"].ToString());
                info.defaultGrade =  byte.Parse(json[i]["defaultGrade_b"].ToString());
                info.itemId =  uint.Parse(json[i]["itemId_ui"].ToString());
                info.costCount =  uint.Parse(json[i]["costCount_ui"].ToString());
                info.diaId =  uint.Parse(json[i]["diaId_ui"].ToString());
                info.costCountdia =  uint.Parse(json[i]["costCountdia_ui"].ToString());
                info.costGold =  uint.Parse(json[i]["costGold_ui"].ToString());
            AwakencostInfoList.Add(info);
            }
        }
        else
        {
            AwakencostInfoList = JsonLoader.instance.BinaryLoadTableData<List<AwakencostInfo>>("Unit_Awakencost_Binary.json");
        }
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject json = JsonLoader.instance.LoadJsonFile("Unit_Transcendcost.json");

            for (int i = 0; i < json.list.Count; ++i)
            {
                TranscendcostInfo info = new TranscendcostInfo();
                info.property =  byte.Parse(json[i]["property_b"].ToString());
                info.level =  byte.Parse(json[i]["level_b"].ToString());
                info.unitCost =  uint.Parse(json[i]["unitCost_ui"].ToString());
                info.itemId =  uint.Parse(json[i]["itemId_ui"].ToString());
                info.costCount =  uint.Parse(json[i]["costCount_ui"].ToString());
                info.diaId =  uint.Parse(json[i]["diaId_ui"].ToString());
                info.costCountdia =  uint.Parse(json[i]["costCountdia_ui"].ToString());
                info.transId =  uint.Parse(json[i]["transId_ui"].ToString());
                info.costCounttrans =  uint.Parse(json[i]["costCounttrans_ui"].ToString());
            TranscendcostInfoList.Add(info);
            }
        }
        else
        {
            TranscendcostInfoList = JsonLoader.instance.BinaryLoadTableData<List<TranscendcostInfo>>("Unit_Transcendcost_Binary.json");
        }
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject json = JsonLoader.instance.LoadJsonFile("Unit_Relation.json");

            for (int i = 0; i < json.list.Count; ++i)
            {
                RelationInfo info = new RelationInfo();
                info.id =  uint.Parse(json[i]["id_ui"].ToString());
                info.stringId =  uint.Parse(json[i]["stringId_ui"].ToString());
                // heroId is the only "_j" column outside the unit table, and it is built the same
                // way from the cell's text.
                info.heroId =  new JsonCustomData(json[i]["heroId_j"].ToString());
                info.ability1 =  uint.Parse(json[i]["ability1_ui"].ToString());
                info.val1Mesure =  byte.Parse(json[i]["val1Mesure_b"].ToString());
                info.value1 =  uint.Parse(json[i]["value1_ui"].ToString());
                info.ability2 =  uint.Parse(json[i]["ability2_ui"].ToString());
                info.val2Mesure =  byte.Parse(json[i]["val2Mesure_b"].ToString());
                info.value2 =  uint.Parse(json[i]["value2_ui"].ToString());
                info.ability3 =  uint.Parse(json[i]["ability3_ui"].ToString());
                info.val3Mesure =  byte.Parse(json[i]["val3Mesure_b"].ToString());
                info.value3 =  uint.Parse(json[i]["value3_ui"].ToString());
            RelationInfoDic.Add(info.id, info);
            }
        }
        else
        {
            RelationInfoDic = JsonLoader.instance.BinaryLoadTableData<Dictionary<uint, RelationInfo>>("Unit_Relation_Binary.json");
        }
        if (!GameDefine.LowDataBinaryLoad)
        {
            JSONObject json = JsonLoader.instance.LoadJsonFile("Unit_Acquire.json");

            for (int i = 0; i < json.list.Count; ++i)
            {
                AcquireInfo info = new AcquireInfo();
                // group is parsed into a plain uint and is not encoded, like the key fields of the
                // other tables.
                info.group =  uint.Parse(json[i]["group_ui"].ToString());
                info.order =  byte.Parse(json[i]["order_b"].ToString());
                info.stageType =  byte.Parse(json[i]["stageType_b"].ToString());
                info.property =  uint.Parse(json[i]["property_ui"].ToString());
                info.stringId =  uint.Parse(json[i]["stringId_ui"].ToString());
                info.value =  uint.Parse(json[i]["value_ui"].ToString());
            AcquireInfoList.Add(info);
            }
        }
        else
        {
            // Last table; once this branch finishes, every collection has been filled or replaced
            // by the current mode.
            AcquireInfoList = JsonLoader.instance.BinaryLoadTableData<List<AcquireInfo>>("Unit_Acquire_Binary.json");
        }



    }


    /// <summary>
    /// Saves all fourteen in-memory collections with JsonLoader.BinarySaveTableData under the exact
    /// file names the binary branches of LoadLowData read, then reports those names to CB. It
    /// writes whatever the collections hold at call time, so calling it before a JSON-mode
    /// LoadLowData saves empty tables. The order of saves and of the reported names follows the
    /// load order.
    /// </summary>
    public void LowDataConverter(Action<List<string>> CB)
    {
        // Gathers each saved file name in the order written; the list reaches the caller only
        // through CB.
        List<string> convertFileNameList = new List<String>();
        String fileName;
            // Each name is recorded in the list before the save is attempted, so if a save throws,
            // the callback is never reached.
            fileName = "Unit_Data_Binary.json";
            convertFileNameList.Add(fileName);
            // The generic type argument must match the type the binary branch of LoadLowData
            // deserializes for the same file, Dictionary<uint, DataInfo> here.
            JsonLoader.instance.BinarySaveTableData<Dictionary<uint, DataInfo>>(fileName, DataInfoDic);
            fileName = "Unit_Grade_Binary.json";
            convertFileNameList.Add(fileName);
            JsonLoader.instance.BinarySaveTableData<List<GradeInfo>>(fileName, GradeInfoList);
            fileName = "Unit_Transcend_Binary.json";
            convertFileNameList.Add(fileName);
            JsonLoader.instance.BinarySaveTableData<List<TranscendInfo>>(fileName, TranscendInfoList);
            fileName = "Unit_Ability_Binary.json";
            convertFileNameList.Add(fileName);
            JsonLoader.instance.BinarySaveTableData<Dictionary<uint, AbilityInfo>>(fileName, AbilityInfoDic);
            fileName = "Unit_PerLevelUp_Binary.json";
            convertFileNameList.Add(fileName);
            JsonLoader.instance.BinarySaveTableData<Dictionary<uint, PerLevelUpInfo>>(fileName, PerLevelUpInfoDic);
            fileName = "Unit_EquipmentSet_Binary.json";
            convertFileNameList.Add(fileName);
            JsonLoader.instance.BinarySaveTableData<List<EquipmentSetInfo>>(fileName, EquipmentSetInfoList);
            fileName = "Unit_Enemy_Binary.json";
            convertFileNameList.Add(fileName);
            JsonLoader.instance.BinarySaveTableData<Dictionary<uint, EnemyInfo>>(fileName, EnemyInfoDic);
            fileName = "Unit_Exp_Binary.json";
            convertFileNameList.Add(fileName);
            JsonLoader.instance.BinarySaveTableData<List<ExpInfo>>(fileName, ExpInfoList);
            fileName = "Unit_LevelUpgrade_Binary.json";
            convertFileNameList.Add(fileName);
            JsonLoader.instance.BinarySaveTableData<List<LevelUpgradeInfo>>(fileName, LevelUpgradeInfoList);
            fileName = "Unit_GradeUpgrade_Binary.json";
            convertFileNameList.Add(fileName);
            // Saved with a byte key, unlike the uint-keyed dictionaries, which matches
            // GradeUpgradeInfoDic.
            JsonLoader.instance.BinarySaveTableData<Dictionary<byte, GradeUpgradeInfo>>(fileName, GradeUpgradeInfoDic);
            fileName = "Unit_Awakencost_Binary.json";
            convertFileNameList.Add(fileName);
            JsonLoader.instance.BinarySaveTableData<List<AwakencostInfo>>(fileName, AwakencostInfoList);
            fileName = "Unit_Transcendcost_Binary.json";
            convertFileNameList.Add(fileName);
            JsonLoader.instance.BinarySaveTableData<List<TranscendcostInfo>>(fileName, TranscendcostInfoList);
            fileName = "Unit_Relation_Binary.json";
            convertFileNameList.Add(fileName);
            JsonLoader.instance.BinarySaveTableData<Dictionary<uint, RelationInfo>>(fileName, RelationInfoDic);
            fileName = "Unit_Acquire_Binary.json";
            convertFileNameList.Add(fileName);
            JsonLoader.instance.BinarySaveTableData<List<AcquireInfo>>(fileName, AcquireInfoList);


        // Invoked once, after all fourteen saves, with a list holding the fourteen names. A null
        // CB throws NullReferenceException only at this point, after the files have been written.
        CB(convertFileNameList);
    }


}
