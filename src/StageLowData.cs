/*
 * Loads five stage tables into public collections, either by parsing each JSON row field by field
 * or, when GameDefine.LowDataBinaryLoad is true, by taking whole collections from
 * JsonLoader.BinaryLoadTableData. LowDataConverter writes the same five collections back with
 * BinarySaveTableData under the file names the binary branch reads. A JSON load followed by a
 * conversion therefore produces the files that later binary loads consume. The nested row classes
 * keep most numeric columns behind properties that pass every set and get through EncryptHelper.
 * Keys, strings, JsonCustomData columns and floats stay as plain fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class StageLowData
{
	/// <summary>
	/// Keyed by DataInfo.stageId, so there is one row per stage. In binary mode this field is
	/// replaced by the dictionary JsonLoader returns.
	/// </summary>
	public Dictionary<uint, StageLowData.DataInfo> DataInfoDic = new Dictionary<uint, StageLowData.DataInfo>();
	public Dictionary<uint, StageLowData.BossIntroInfo> BossIntroInfoDic = new Dictionary<uint, StageLowData.BossIntroInfo>();
	/// <summary>
	/// Rows stay in file order with no key, and duplicate rows are kept as they appear.
	/// </summary>
	public List<StageLowData.RankInfo> RankInfoList = new List<StageLowData.RankInfo>();
	/// <summary>
	/// Several rows may share a stageId, so gathering one stage's NPC rows means scanning the whole
	/// list.
	/// </summary>
	public List<StageLowData.NpcPostingInfo> NpcPostingInfoList = new List<StageLowData.NpcPostingInfo>();
	public List<StageLowData.BuffInfo> BuffInfoList = new List<StageLowData.BuffInfo>();

	/// <summary>
	/// Loads the tables in a fixed order and checks GameDefine.LowDataBinaryLoad again before each
	/// one. The JSON branches append to the existing collections, so call this once per instance. A
	/// second JSON load throws from Dictionary.Add on the first stageId already present.
	/// </summary>
	public void LoadLowData()
	{
		if ( false == GameDefine.LowDataBinaryLoad )
		{
			// The root is read as an array of row objects indexed by position. Each column key
			// ends in a suffix that matches the parse applied to it: _ui uint, _b byte, _us
			// ushort, _c string, _j JsonCustomData, _f float.
			JSONObject jsonObject = JsonLoader.instance.LoadJsonFile("Stage_Data.json");
			for( int i = 0; i < jsonObject.list.Count; ++i )
			{
				StageLowData.DataInfo info = new StageLowData.DataInfo();
				// uint.Parse works on the cell's text. Non-numeric text throws FormatException,
				// and a negative value or one above 4294967295 throws OverflowException. Either
				// exception ends the load, and the rows added before it stay in the collection.
				info.stageId = uint.Parse( jsonObject[i][ "stageId_ui" ].ToString() );
				info.requireStageId = uint.Parse( jsonObject[i][ "requireStageId_ui" ].ToString() );
				// String columns are read through .str, while numeric columns go through
				// ToString() and a Parse call.
				info.stageName = jsonObject[i][ "stageName_c" ].str;
				info.mapName = jsonObject[i][ "mapName_c" ].str;
				info.stringId = uint.Parse( jsonObject[i][ "stringId_ui" ].ToString() );
				info.property = uint.Parse( jsonObject[i][ "property_ui" ].ToString() );
				// byte.Parse accepts 0 to 255, so a cell of 256 throws OverflowException.
				info.AreaType = byte.Parse( jsonObject[i][ "AreaType_b" ].ToString() );
				info.AreaName = uint.Parse( jsonObject[i][ "AreaName_ui" ].ToString() );
				// ushort caps at 65535, so a limitTime of 70000 throws OverflowException instead
				// of wrapping.
				info.limitTime = ushort.Parse( jsonObject[i][ "limitTime_us" ].ToString() );
				info.rankTime = uint.Parse( jsonObject[i][ "rankTime_ui" ].ToString() );
				info.useValue = byte.Parse( jsonObject[i][ "useValue_b" ].ToString() );
				info.boxCount = ushort.Parse( jsonObject[i][ "boxCount_us" ].ToString() );
				info.boxGacha = uint.Parse( jsonObject[i][ "boxGacha_ui" ].ToString() );
				info.accountExp = uint.Parse( jsonObject[i][ "accountExp_ui" ].ToString() );
				info.clearRewardExp = uint.Parse( jsonObject[i][ "clearRewardExp_ui" ].ToString() );
				info.clearRewardGold = uint.Parse( jsonObject[i][ "clearRewardGold_ui" ].ToString() );
				info.checkClearMaxExp = uint.Parse( jsonObject[i][ "checkClearMaxExp_ui" ].ToString() );
				info.checkClearMaxGold = uint.Parse( jsonObject[i][ "checkClearMaxGold_ui" ].ToString() );
				info.checkClearMinTime = uint.Parse( jsonObject[i][ "checkClearMinTime_ui" ].ToString() );
				info.bGM = uint.Parse( jsonObject[i][ "bGM_ui" ].ToString() );
				info.regenMonster01 = uint.Parse( jsonObject[i][ "regenMonster01_ui" ].ToString() );
				info.regenMonster02 = uint.Parse( jsonObject[i][ "regenMonster02_ui" ].ToString() );
				info.regenMonster03 = uint.Parse( jsonObject[i][ "regenMonster03_ui" ].ToString() );
				info.regenMonster04 = uint.Parse( jsonObject[i][ "regenMonster04_ui" ].ToString() );
				info.regenMonster05 = uint.Parse( jsonObject[i][ "regenMonster05_ui" ].ToString() );
				info.unitLimitNum = byte.Parse( jsonObject[i][ "unitLimitNum_b" ].ToString() );
				info.unitRecallNum = byte.Parse( jsonObject[i][ "unitRecallNum_b" ].ToString() );
				// The cell's JSON text is handed to JsonCustomData as is. Its structure is not
				// checked or parsed here.
				info.rewardItemId = new JsonCustomData(jsonObject[i][ "rewardItemId_j" ].ToString());
				info.rewardEquipmentId = new JsonCustomData(jsonObject[i][ "rewardEquipmentId_j" ].ToString());
				info.rewardCharacterId = new JsonCustomData(jsonObject[i][ "rewardCharacterId_j" ].ToString());
				info.clearCard = new JsonCustomData(jsonObject[i][ "clearCard_j" ].ToString());
				info.clearCardRate = new JsonCustomData(jsonObject[i][ "clearCardRate_j" ].ToString());
				info.clearCount = uint.Parse( jsonObject[i][ "clearCount_ui" ].ToString() );
				info.rewardEnergy = uint.Parse( jsonObject[i][ "rewardEnergy_ui" ].ToString() );
				info.rewardItem = uint.Parse( jsonObject[i][ "rewardItem_ui" ].ToString() );
				info.rewardItemCount = uint.Parse( jsonObject[i][ "rewardItemCount_ui" ].ToString() );
				info.rewardRuby = uint.Parse( jsonObject[i][ "rewardRuby_ui" ].ToString() );
				info.rewardGold = uint.Parse( jsonObject[i][ "rewardGold_ui" ].ToString() );
				info.lightmapType = byte.Parse( jsonObject[i][ "lightmapType_b" ].ToString() );
				info.delayTime = uint.Parse( jsonObject[i][ "delayTime_ui" ].ToString() );
				info.mapLevel = byte.Parse( jsonObject[i][ "mapLevel_b" ].ToString() );
				// InvariantCulture makes "1.25" read as 1.25 on any device, including cultures
				// that use a comma as the decimal separator. The integer parses above use the
				// current culture.
				info.attDifficulty = float.Parse( jsonObject[i][ "attDifficulty_f" ].ToString(), CultureInfo.InvariantCulture );
				info.defDifficulty = float.Parse( jsonObject[i][ "defDifficulty_f" ].ToString(), CultureInfo.InvariantCulture );
				info.hpDifficulty = float.Parse( jsonObject[i][ "hpDifficulty_f" ].ToString(), CultureInfo.InvariantCulture );
				// Dictionary.Add throws ArgumentException if two rows share a stageId.
				DataInfoDic.Add( info.stageId, info );
			}
		}
		else
		{
		// The binary branch discards the initial empty dictionary and keeps whatever object
		// BinaryLoadTableData returns.
		DataInfoDic = JsonLoader.instance.BinaryLoadTableData<Dictionary<uint, StageLowData.DataInfo>>("Stage_Data_Binary.json");
		}

		if ( false == GameDefine.LowDataBinaryLoad )
		{
			JSONObject jsonObject = JsonLoader.instance.LoadJsonFile("Stage_BossIntro.json");
			for( int i = 0; i < jsonObject.list.Count; ++i )
			{
				StageLowData.BossIntroInfo info = new StageLowData.BossIntroInfo();
				info.stageId = uint.Parse( jsonObject[i][ "stageId_ui" ].ToString() );
				info.uiType = byte.Parse( jsonObject[i][ "uiType_b" ].ToString() );
				info.bossEnemyId = uint.Parse( jsonObject[i][ "bossEnemyId_ui" ].ToString() );
				// One boss intro per stageId. A repeated stageId throws ArgumentException.
				BossIntroInfoDic.Add( info.stageId, info );
			}
		}
		else
		{
		BossIntroInfoDic = JsonLoader.instance.BinaryLoadTableData<Dictionary<uint, StageLowData.BossIntroInfo>>("Stage_BossIntro_Binary.json");
		}

		if ( false == GameDefine.LowDataBinaryLoad )
		{
			JSONObject jsonObject = JsonLoader.instance.LoadJsonFile("Stage_Rank.json");
			for( int i = 0; i < jsonObject.list.Count; ++i )
			{
				StageLowData.RankInfo info = new StageLowData.RankInfo();
				info.rankId = uint.Parse( jsonObject[i][ "rankId_ui" ].ToString() );
				info.rankGradeTime = uint.Parse( jsonObject[i][ "rankGradeTime_ui" ].ToString() );
				// List.Add keeps duplicates, so two rows with the same rankId both stay.
				RankInfoList.Add( info);
			}
		}
		else
		{
		RankInfoList = JsonLoader.instance.BinaryLoadTableData<List<StageLowData.RankInfo>>("Stage_Rank_Binary.json");
		}

		if ( false == GameDefine.LowDataBinaryLoad )
		{
			JSONObject jsonObject = JsonLoader.instance.LoadJsonFile("Stage_NpcPosting.json");
			for( int i = 0; i < jsonObject.list.Count; ++i )
			{
				StageLowData.NpcPostingInfo info = new StageLowData.NpcPostingInfo();
				info.stageId = uint.Parse( jsonObject[i][ "stageId_ui" ].ToString() );
				info.unitNum = uint.Parse( jsonObject[i][ "unitNum_ui" ].ToString() );
				info.groupNo = uint.Parse( jsonObject[i][ "groupNo_ui" ].ToString() );
				info.unitId = uint.Parse( jsonObject[i][ "unitId_ui" ].ToString() );
				info.firstRegenTime = uint.Parse( jsonObject[i][ "firstRegenTime_ui" ].ToString() );
				info.intro = byte.Parse( jsonObject[i][ "intro_b" ].ToString() );
				info.introEffect = jsonObject[i][ "introEffect_c" ].str;
				info.specialEvent = uint.Parse( jsonObject[i][ "specialEvent_ui" ].ToString() );
				info.specialEventEffect = jsonObject[i][ "specialEventEffect_c" ].str;
				info.gold = uint.Parse( jsonObject[i][ "gold_ui" ].ToString() );
				info.exp = uint.Parse( jsonObject[i][ "exp_ui" ].ToString() );
				NpcPostingInfoList.Add( info);
			}
		}
		else
		{
		NpcPostingInfoList = JsonLoader.instance.BinaryLoadTableData<List<StageLowData.NpcPostingInfo>>("Stage_NpcPosting_Binary.json");
		}

		if ( false == GameDefine.LowDataBinaryLoad )
		{
			JSONObject jsonObject = JsonLoader.instance.LoadJsonFile("Stage_Buff.json");
			for( int i = 0; i < jsonObject.list.Count; ++i )
			{
				StageLowData.BuffInfo info = new StageLowData.BuffInfo();
				info.slotId = uint.Parse( jsonObject[i][ "slotId_ui" ].ToString() );
				info.stringId = uint.Parse( jsonObject[i][ "stringId_ui" ].ToString() );
				info.icon = jsonObject[i][ "icon_c" ].str;
				info.itemId = uint.Parse( jsonObject[i][ "itemId_ui" ].ToString() );
				info.storeId = uint.Parse( jsonObject[i][ "storeId_ui" ].ToString() );
				BuffInfoList.Add( info);
			}
		}
		else
		{
		BuffInfoList = JsonLoader.instance.BinaryLoadTableData<List<StageLowData.BuffInfo>>("Stage_Buff_Binary.json");
		}

	}


	/// <summary>
	/// Saves whatever the five collections hold at call time. On a fresh instance they are empty,
	/// so call this after LoadLowData has filled them. The callback gets the five file names in
	/// save order after every save has returned. A null CB throws only after all files are written.
	/// </summary>
	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string path;
		List<string> pathList = new List<string>();

		// These names must match the ones LoadLowData passes to BinaryLoadTableData. Renaming one
		// side without the other breaks binary loading of that table.
		path = "Stage_Data_Binary.json";
		pathList.Add(path);
		JsonLoader.instance.BinarySaveTableData<Dictionary<uint, StageLowData.DataInfo>>(path, DataInfoDic);

		path = "Stage_BossIntro_Binary.json";
		pathList.Add(path);
		JsonLoader.instance.BinarySaveTableData<Dictionary<uint, StageLowData.BossIntroInfo>>(path, BossIntroInfoDic);

		path = "Stage_Rank_Binary.json";
		pathList.Add(path);
		JsonLoader.instance.BinarySaveTableData<List<StageLowData.RankInfo>>(path, RankInfoList);

		path = "Stage_NpcPosting_Binary.json";
		pathList.Add(path);
		JsonLoader.instance.BinarySaveTableData<List<StageLowData.NpcPostingInfo>>(path, NpcPostingInfoList);

		path = "Stage_Buff_Binary.json";
		pathList.Add(path);
		JsonLoader.instance.BinarySaveTableData<List<StageLowData.BuffInfo>>(path, BuffInfoList);

		// pathList holds exactly the five paths added above, in the order they were saved.
		CB.Invoke(pathList);
	}
	/// <summary>
	/// One row of Stage_Data. stageId is a plain field and is the DataInfoDic key. Every other
	/// integer column goes through EncryptHelper, while the strings, JsonCustomData columns and
	/// three difficulty floats do not.
	/// </summary>
	[Serializable]
	
	public class DataInfo 
	{
		public uint stageId;
		/// <summary>
		/// Holds the value in the form returned by SSecureUINT, not the raw number. Read and write
		/// it only through requireStageId so each stored value has passed through the matching set
		/// call. The same pattern holds for every underscore field below.
		/// </summary>
		private uint _requireStageId;
		public uint requireStageId
		{
			get
			{
				// Every read calls GSecureUINT on the stored form. The setter is the only place
				// that fills the field, so values put in another way skip SSecureUINT.
				return EncryptHelper.GSecureUINT(_requireStageId);
			}
			set
			{
				_requireStageId = EncryptHelper.SSecureUINT(value);
			}
		}

		public string stageName;
		public string mapName;
		private uint _stringId;
		public uint stringId
		{
			get
			{
				return EncryptHelper.GSecureUINT(_stringId);
			}
			set
			{
				_stringId = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _property;
		public uint property
		{
			get
			{
				return EncryptHelper.GSecureUINT(_property);
			}
			set
			{
				_property = EncryptHelper.SSecureUINT(value);
			}
		}

		private byte _AreaType;
		/// <summary>
		/// Byte columns use the BYTE pair of helpers, so the stored form stays a byte.
		/// </summary>
		public byte AreaType
		{
			get
			{
				return EncryptHelper.GSecureBYTE(_AreaType);
			}
			set
			{
				_AreaType = EncryptHelper.SSecureBYTE(value);
			}
		}

		private uint _AreaName;
		public uint AreaName
		{
			get
			{
				return EncryptHelper.GSecureUINT(_AreaName);
			}
			set
			{
				_AreaName = EncryptHelper.SSecureUINT(value);
			}
		}

		private ushort _limitTime;
		/// <summary>
		/// The USHORT helper pair keeps both the stored form and the result within ushort range.
		/// </summary>
		public ushort limitTime
		{
			get
			{
				return EncryptHelper.GSecureUSHORT(_limitTime);
			}
			set
			{
				_limitTime = EncryptHelper.SSecureUSHORT(value);
			}
		}

		private uint _rankTime;
		public uint rankTime
		{
			get
			{
				return EncryptHelper.GSecureUINT(_rankTime);
			}
			set
			{
				_rankTime = EncryptHelper.SSecureUINT(value);
			}
		}

		private byte _useValue;
		public byte useValue
		{
			get
			{
				return EncryptHelper.GSecureBYTE(_useValue);
			}
			set
			{
				_useValue = EncryptHelper.SSecureBYTE(value);
			}
		}

		private ushort _boxCount;
		public ushort boxCount
		{
			get
			{
				return EncryptHelper.GSecureUSHORT(_boxCount);
			}
			set
			{
				_boxCount = EncryptHelper.SSecureUSHORT(value);
			}
		}

		private uint _boxGacha;
		public uint boxGacha
		{
			get
			{
				return EncryptHelper.GSecureUINT(_boxGacha);
			}
			set
			{
				_boxGacha = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _accountExp;
		public uint accountExp
		{
			get
			{
				return EncryptHelper.GSecureUINT(_accountExp);
			}
			set
			{
				_accountExp = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _clearRewardExp;
		public uint clearRewardExp
		{
			get
			{
				return EncryptHelper.GSecureUINT(_clearRewardExp);
			}
			set
			{
				_clearRewardExp = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _clearRewardGold;
		public uint clearRewardGold
		{
			get
			{
				return EncryptHelper.GSecureUINT(_clearRewardGold);
			}
			set
			{
				_clearRewardGold = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _checkClearMaxExp;
		public uint checkClearMaxExp
		{
			get
			{
				return EncryptHelper.GSecureUINT(_checkClearMaxExp);
			}
			set
			{
				_checkClearMaxExp = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _checkClearMaxGold;
		public uint checkClearMaxGold
		{
			get
			{
				return EncryptHelper.GSecureUINT(_checkClearMaxGold);
			}
			set
			{
				_checkClearMaxGold = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _checkClearMinTime;
		public uint checkClearMinTime
		{
			get
			{
				return EncryptHelper.GSecureUINT(_checkClearMinTime);
			}
			set
			{
				_checkClearMinTime = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _bGM;
		public uint bGM
		{
			get
			{
				return EncryptHelper.GSecureUINT(_bGM);
			}
			set
			{
				_bGM = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _regenMonster01;
		public uint regenMonster01
		{
			get
			{
				return EncryptHelper.GSecureUINT(_regenMonster01);
			}
			set
			{
				_regenMonster01 = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _regenMonster02;
		public uint regenMonster02
		{
			get
			{
				return EncryptHelper.GSecureUINT(_regenMonster02);
			}
			set
			{
				_regenMonster02 = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _regenMonster03;
		public uint regenMonster03
		{
			get
			{
				return EncryptHelper.GSecureUINT(_regenMonster03);
			}
			set
			{
				_regenMonster03 = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _regenMonster04;
		public uint regenMonster04
		{
			get
			{
				return EncryptHelper.GSecureUINT(_regenMonster04);
			}
			set
			{
				_regenMonster04 = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _regenMonster05;
		public uint regenMonster05
		{
			get
			{
				return EncryptHelper.GSecureUINT(_regenMonster05);
			}
			set
			{
				_regenMonster05 = EncryptHelper.SSecureUINT(value);
			}
		}

		private byte _unitLimitNum;
		public byte unitLimitNum
		{
			get
			{
				return EncryptHelper.GSecureBYTE(_unitLimitNum);
			}
			set
			{
				_unitLimitNum = EncryptHelper.SSecureBYTE(value);
			}
		}

		private byte _unitRecallNum;
		public byte unitRecallNum
		{
			get
			{
				return EncryptHelper.GSecureBYTE(_unitRecallNum);
			}
			set
			{
				_unitRecallNum = EncryptHelper.SSecureBYTE(value);
			}
		}

		/// <summary>
		/// These keep the raw cell JSON wrapped in JsonCustomData and go through no EncryptHelper
		/// call.
		/// </summary>
		public JsonCustomData rewardItemId;
		public JsonCustomData rewardEquipmentId;
		public JsonCustomData rewardCharacterId;
		public JsonCustomData clearCard;
		public JsonCustomData clearCardRate;
		private uint _clearCount;
		public uint clearCount
		{
			get
			{
				return EncryptHelper.GSecureUINT(_clearCount);
			}
			set
			{
				_clearCount = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _rewardEnergy;
		public uint rewardEnergy
		{
			get
			{
				return EncryptHelper.GSecureUINT(_rewardEnergy);
			}
			set
			{
				_rewardEnergy = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _rewardItem;
		public uint rewardItem
		{
			get
			{
				return EncryptHelper.GSecureUINT(_rewardItem);
			}
			set
			{
				_rewardItem = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _rewardItemCount;
		public uint rewardItemCount
		{
			get
			{
				return EncryptHelper.GSecureUINT(_rewardItemCount);
			}
			set
			{
				_rewardItemCount = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _rewardRuby;
		public uint rewardRuby
		{
			get
			{
				return EncryptHelper.GSecureUINT(_rewardRuby);
			}
			set
			{
				_rewardRuby = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _rewardGold;
		public uint rewardGold
		{
			get
			{
				return EncryptHelper.GSecureUINT(_rewardGold);
			}
			set
			{
				_rewardGold = EncryptHelper.SSecureUINT(value);
			}
		}

		private byte _lightmapType;
		public byte lightmapType
		{
			get
			{
				return EncryptHelper.GSecureBYTE(_lightmapType);
			}
			set
			{
				_lightmapType = EncryptHelper.SSecureBYTE(value);
			}
		}

		private uint _delayTime;
		public uint delayTime
		{
			get
			{
				return EncryptHelper.GSecureUINT(_delayTime);
			}
			set
			{
				_delayTime = EncryptHelper.SSecureUINT(value);
			}
		}

		private byte _mapLevel;
		public byte mapLevel
		{
			get
			{
				return EncryptHelper.GSecureBYTE(_mapLevel);
			}
			set
			{
				_mapLevel = EncryptHelper.SSecureBYTE(value);
			}
		}

		/// <summary>
		/// The difficulty multipliers are plain floats, stored exactly as parsed.
		/// </summary>
		public float attDifficulty;
		public float defDifficulty;
		public float hpDifficulty;
	}
	/// <summary>
	/// One row of Stage_BossIntro. stageId is plain and is the BossIntroInfoDic key; uiType and
	/// bossEnemyId go through EncryptHelper.
	/// </summary>
	[Serializable]
	
	public class BossIntroInfo 
	{
		public uint stageId;
		private byte _uiType;
		public byte uiType
		{
			get
			{
				return EncryptHelper.GSecureBYTE(_uiType);
			}
			set
			{
				_uiType = EncryptHelper.SSecureBYTE(value);
			}
		}

		private uint _bossEnemyId;
		public uint bossEnemyId
		{
			get
			{
				return EncryptHelper.GSecureUINT(_bossEnemyId);
			}
			set
			{
				_bossEnemyId = EncryptHelper.SSecureUINT(value);
			}
		}

	}
	/// <summary>
	/// One row of Stage_Rank. rankId is plain, and rankGradeTime passes through the UINT helpers.
	/// </summary>
	[Serializable]
	
	public class RankInfo 
	{
		public uint rankId;
		private uint _rankGradeTime;
		public uint rankGradeTime
		{
			get
			{
				return EncryptHelper.GSecureUINT(_rankGradeTime);
			}
			set
			{
				_rankGradeTime = EncryptHelper.SSecureUINT(value);
			}
		}

	}
	/// <summary>
	/// One row of Stage_NpcPosting. stageId is plain and may repeat across rows. The two effect
	/// strings are stored as read.
	/// </summary>
	[Serializable]
	
	public class NpcPostingInfo 
	{
		public uint stageId;
		private uint _unitNum;
		public uint unitNum
		{
			get
			{
				return EncryptHelper.GSecureUINT(_unitNum);
			}
			set
			{
				_unitNum = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _groupNo;
		public uint groupNo
		{
			get
			{
				return EncryptHelper.GSecureUINT(_groupNo);
			}
			set
			{
				_groupNo = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _unitId;
		public uint unitId
		{
			get
			{
				return EncryptHelper.GSecureUINT(_unitId);
			}
			set
			{
				_unitId = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _firstRegenTime;
		public uint firstRegenTime
		{
			get
			{
				return EncryptHelper.GSecureUINT(_firstRegenTime);
			}
			set
			{
				_firstRegenTime = EncryptHelper.SSecureUINT(value);
			}
		}

		private byte _intro;
		public byte intro
		{
			get
			{
				return EncryptHelper.GSecureBYTE(_intro);
			}
			set
			{
				_intro = EncryptHelper.SSecureBYTE(value);
			}
		}

		public string introEffect;
		private uint _specialEvent;
		public uint specialEvent
		{
			get
			{
				return EncryptHelper.GSecureUINT(_specialEvent);
			}
			set
			{
				_specialEvent = EncryptHelper.SSecureUINT(value);
			}
		}

		public string specialEventEffect;
		private uint _gold;
		public uint gold
		{
			get
			{
				return EncryptHelper.GSecureUINT(_gold);
			}
			set
			{
				_gold = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _exp;
		public uint exp
		{
			get
			{
				return EncryptHelper.GSecureUINT(_exp);
			}
			set
			{
				_exp = EncryptHelper.SSecureUINT(value);
			}
		}

	}
	/// <summary>
	/// One row of Stage_Buff. slotId is plain, icon is a raw string, and the id columns go through
	/// EncryptHelper.
	/// </summary>
	[Serializable]
	
	public class BuffInfo 
	{
		public uint slotId;
		private uint _stringId;
		public uint stringId
		{
			get
			{
				return EncryptHelper.GSecureUINT(_stringId);
			}
			set
			{
				_stringId = EncryptHelper.SSecureUINT(value);
			}
		}

		public string icon;
		private uint _itemId;
		public uint itemId
		{
			get
			{
				return EncryptHelper.GSecureUINT(_itemId);
			}
			set
			{
				_itemId = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _storeId;
		public uint storeId
		{
			get
			{
				return EncryptHelper.GSecureUINT(_storeId);
			}
			set
			{
				_storeId = EncryptHelper.SSecureUINT(value);
			}
		}
	}
}
