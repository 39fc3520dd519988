/*
 * Holds two infinite-mode tables, stage rows (DataInfo) and unit posting rows (PostingInfo), both
 * as plain lists in file order. LoadLowData fills them from JSON or from binary files, depending
 * on GameDefine.LowDataBinaryLoad. LowDataConverter saves the current lists under the file names
 * the binary branch reads, so a JSON load must come first for the saved files to hold rows. Most
 * numeric columns keep only the SSecure result from EncryptHelper in a private field and are read
 * back through the matching GSecure getter.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

public class InfiniteLowData
{
	/// <summary>
	/// One stage row. id and difficulty are plain numbers, while stageName, mapName and
	/// rewarditemId are stored as read. Every other column sits in a private field that starts at 0
	/// and holds only the SSecure result of the last assignment.
	/// </summary>
	[Serializable]
	public class DataInfo
	{
		public UInt32 id;
		UInt32 _stagegroup = 0;
		public UInt32 stagegroup { get { return EncryptHelper.GSecureUINT(_stagegroup); } set { _stagegroup = EncryptHelper.SSecureUINT(value); } }
		byte _mapLevel = 0;
		public byte mapLevel { get { return EncryptHelper.GSecureBYTE(_mapLevel); } set { _mapLevel = EncryptHelper.SSecureBYTE(value); } }
		UInt32 _level = 0;
		public UInt32 level { get { return EncryptHelper.GSecureUINT(_level); } set { _level = EncryptHelper.SSecureUINT(value); } }
		UInt32 _maxLevel = 0;
		public UInt32 maxLevel { get { return EncryptHelper.GSecureUINT(_maxLevel); } set { _maxLevel = EncryptHelper.SSecureUINT(value); } }
		byte _group = 0;
		public byte group { get { return EncryptHelper.GSecureBYTE(_group); } set { _group = EncryptHelper.SSecureBYTE(value); } }
		UInt32 _requireId = 0;
		public UInt32 requireId { get { return EncryptHelper.GSecureUINT(_requireId); } set { _requireId = EncryptHelper.SSecureUINT(value); } }
		public string stageName;
		public string mapName;
		UInt32 _property = 0;
		public UInt32 property { get { return EncryptHelper.GSecureUINT(_property); } set { _property = EncryptHelper.SSecureUINT(value); } }
		byte _useEnerge = 0;
		public byte useEnerge { get { return EncryptHelper.GSecureBYTE(_useEnerge); } set { _useEnerge = EncryptHelper.SSecureBYTE(value); } }
		UInt16 _limitTime = 0;
		public UInt16 limitTime { get { return EncryptHelper.GSecureUSHORT(_limitTime); } set { _limitTime = EncryptHelper.SSecureUSHORT(value); } }
		UInt32 _mingold = 0;
		public UInt32 mingold { get { return EncryptHelper.GSecureUINT(_mingold); } set { _mingold = EncryptHelper.SSecureUINT(value); } }
		UInt32 _maxgold = 0;
		public UInt32 maxgold { get { return EncryptHelper.GSecureUINT(_maxgold); } set { _maxgold = EncryptHelper.SSecureUINT(value); } }
		UInt32 _accountExp = 0;
		public UInt32 accountExp { get { return EncryptHelper.GSecureUINT(_accountExp); } set { _accountExp = EncryptHelper.SSecureUINT(value); } }
		UInt32 _exp = 0;
		public UInt32 exp { get { return EncryptHelper.GSecureUINT(_exp); } set { _exp = EncryptHelper.SSecureUINT(value); } }
		UInt32 _bgm = 0;
		public UInt32 bgm { get { return EncryptHelper.GSecureUINT(_bgm); } set { _bgm = EncryptHelper.SSecureUINT(value); } }
		/// <summary>
		/// Wraps the raw rewarditemId_j text; JsonCustomData interprets its contents.
		/// </summary>
		public JsonCustomData rewarditemId;
		UInt32 _gachaIdx = 0;
		public UInt32 gachaIdx { get { return EncryptHelper.GSecureUINT(_gachaIdx); } set { _gachaIdx = EncryptHelper.SSecureUINT(value); } }
		UInt16 _firstRewardMailIdx = 0;
		public UInt16 firstRewardMailIdx { get { return EncryptHelper.GSecureUSHORT(_firstRewardMailIdx); } set { _firstRewardMailIdx = EncryptHelper.SSecureUSHORT(value); } }
		byte _unitLimitNum = 0;
		public byte unitLimitNum { get { return EncryptHelper.GSecureBYTE(_unitLimitNum); } set { _unitLimitNum = EncryptHelper.SSecureBYTE(value); } }
		UInt32 _regenMonster01 = 0;
		public UInt32 regenMonster01 { get { return EncryptHelper.GSecureUINT(_regenMonster01); } set { _regenMonster01 = EncryptHelper.SSecureUINT(value); } }
		UInt32 _regenMonster02 = 0;
		public UInt32 regenMonster02 { get { return EncryptHelper.GSecureUINT(_regenMonster02); } set { _regenMonster02 = EncryptHelper.SSecureUINT(value); } }
		UInt32 _regenMonster03 = 0;
		public UInt32 regenMonster03 { get { return EncryptHelper.GSecureUINT(_regenMonster03); } set { _regenMonster03 = EncryptHelper.SSecureUINT(value); } }
		byte _mosterSlot = 0;
		public byte mosterSlot { get { return EncryptHelper.GSecureBYTE(_mosterSlot); } set { _mosterSlot = EncryptHelper.SSecureBYTE(value); } }
		/// <summary>
		/// Plain float, parsed with InvariantCulture in the JSON path.
		/// </summary>
		public float difficulty;
	}
	/// <summary>
	/// No key, so unlike the item dictionaries this list accepts repeated id values without error.
	/// </summary>
	public List<DataInfo> DataInfoList = new List<DataInfo>();

	/// <summary>
	/// stageId is a plain field. PostingInfoList neither groups nor keys rows by it, so several
	/// rows may share a stageId.
	/// </summary>
	[Serializable]
	public class PostingInfo
	{
		public UInt32 stageId;
		UInt32 _unitNum = 0;
		public UInt32 unitNum { get { return EncryptHelper.GSecureUINT(_unitNum); } set { _unitNum = EncryptHelper.SSecureUINT(value); } }
		UInt32 _groupNo = 0;
		public UInt32 groupNo { get { return EncryptHelper.GSecureUINT(_groupNo); } set { _groupNo = EncryptHelper.SSecureUINT(value); } }
		UInt32 _unitId = 0;
		public UInt32 unitId { get { return EncryptHelper.GSecureUINT(_unitId); } set { _unitId = EncryptHelper.SSecureUINT(value); } }
		UInt32 _firstRegenTime = 0;
		public UInt32 firstRegenTime { get { return EncryptHelper.GSecureUINT(_firstRegenTime); } set { _firstRegenTime = EncryptHelper.SSecureUINT(value); } }
		byte _intro = 0;
		public byte intro { get { return EncryptHelper.GSecureBYTE(_intro); } set { _intro = EncryptHelper.SSecureBYTE(value); } }
		public string introEffect;
		UInt32 _specialEvent = 0;
		public UInt32 specialEvent { get { return EncryptHelper.GSecureUINT(_specialEvent); } set { _specialEvent = EncryptHelper.SSecureUINT(value); } }
		public string specialEventEffect;
		UInt32 _gold = 0;
		public UInt32 gold { get { return EncryptHelper.GSecureUINT(_gold); } set { _gold = EncryptHelper.SSecureUINT(value); } }
		UInt32 _exp = 0;
		public UInt32 exp { get { return EncryptHelper.GSecureUINT(_exp); } set { _exp = EncryptHelper.SSecureUINT(value); } }
	}
	public List<PostingInfo> PostingInfoList = new List<PostingInfo>();
	/// <summary>
	/// Loads DataInfoList, then PostingInfoList, testing GameDefine.LowDataBinaryLoad separately
	/// for each. JSON rows are appended to the current lists, so calling this twice in JSON mode
	/// keeps the first load's rows and adds a second copy. The binary branch instead swaps in the
	/// list that BinaryLoadTableData returns.
	/// </summary>
	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Infinite_Data.json");
			// Each column key's suffix picks its parser: _ui UInt32, _b byte, _us UInt16, _f
			// float, _c the raw string via .str, and _j JsonCustomData.
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				DataInfo tempDataInfo = new DataInfo();
				// Malformed or out-of-range text makes Parse throw, e.g. 300 under mapLevel_b.
				// DataInfoList then holds only the rows before the failing one, and
				// PostingInfoList is not loaded.
				tempDataInfo.id = UInt32.Parse(jsonObject[i]["id_ui"].ToString());
				tempDataInfo.stagegroup = UInt32.Parse(jsonObject[i]["stagegroup_ui"].ToString());
				tempDataInfo.mapLevel = byte.Parse(jsonObject[i]["mapLevel_b"].ToString());
				tempDataInfo.level = UInt32.Parse(jsonObject[i]["level_ui"].ToString());
				tempDataInfo.maxLevel = UInt32.Parse(jsonObject[i]["maxLevel_ui"].ToString());
				tempDataInfo.group = byte.Parse(jsonObject[i]["group_b"].ToString());
				tempDataInfo.requireId = UInt32.Parse(jsonObject[i]["requireId_ui"].ToString());
				tempDataInfo.stageName = jsonObject[i]["stageName_c"].str;
				tempDataInfo.mapName = jsonObject[i]["mapName_c"].str;
				tempDataInfo.property = UInt32.Parse(jsonObject[i]["property_ui"].ToString());
				tempDataInfo.useEnerge = byte.Parse(jsonObject[i]["useEnerge_b"].ToString());
				// limitTime is UInt16, so its text must fall between 0 and 65535.
				tempDataInfo.limitTime = UInt16.Parse(jsonObject[i]["limitTime_us"].ToString());
				tempDataInfo.mingold = UInt32.Parse(jsonObject[i]["mingold_ui"].ToString());
				tempDataInfo.maxgold = UInt32.Parse(jsonObject[i]["maxgold_ui"].ToString());
				tempDataInfo.accountExp = UInt32.Parse(jsonObject[i]["accountExp_ui"].ToString());
				tempDataInfo.exp = UInt32.Parse(jsonObject[i]["exp_ui"].ToString());
				tempDataInfo.bgm = UInt32.Parse(jsonObject[i]["bgm_ui"].ToString());
				tempDataInfo.rewarditemId = new JsonCustomData(jsonObject[i]["rewarditemId_j"].ToString());
				tempDataInfo.gachaIdx = UInt32.Parse(jsonObject[i]["gachaIdx_ui"].ToString());
				tempDataInfo.firstRewardMailIdx = UInt16.Parse(jsonObject[i]["firstRewardMailIdx_us"].ToString());
				tempDataInfo.unitLimitNum = byte.Parse(jsonObject[i]["unitLimitNum_b"].ToString());
				tempDataInfo.regenMonster01 = UInt32.Parse(jsonObject[i]["regenMonster01_ui"].ToString());
				tempDataInfo.regenMonster02 = UInt32.Parse(jsonObject[i]["regenMonster02_ui"].ToString());
				tempDataInfo.regenMonster03 = UInt32.Parse(jsonObject[i]["regenMonster03_ui"].ToString());
				tempDataInfo.mosterSlot = byte.Parse(jsonObject[i]["mosterSlot_b"].ToString());
				// InvariantCulture keeps 1.5 reading as 1.5 under locales that use a comma as the
				// decimal separator.
				tempDataInfo.difficulty = float.Parse(jsonObject[i]["difficulty_f"].ToString(), CultureInfo.InvariantCulture);

				DataInfoList.Add(tempDataInfo);
			}
		}
		else
		{
			// The returned list replaces DataInfoList, dropping any rows already present.
			DataInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<DataInfo>>("Infinite_Data_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Infinite_Posting.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				PostingInfo tempPostingInfo = new PostingInfo();
				// Posting rows use the same suffix-to-parser mapping. A failure here leaves
				// DataInfoList complete and PostingInfoList partly filled.
				tempPostingInfo.stageId = UInt32.Parse(jsonObject[i]["stageId_ui"].ToString());
				tempPostingInfo.unitNum = UInt32.Parse(jsonObject[i]["unitNum_ui"].ToString());
				tempPostingInfo.groupNo = UInt32.Parse(jsonObject[i]["groupNo_ui"].ToString());
				tempPostingInfo.unitId = UInt32.Parse(jsonObject[i]["unitId_ui"].ToString());
				tempPostingInfo.firstRegenTime = UInt32.Parse(jsonObject[i]["firstRegenTime_ui"].ToString());
				// intro is a byte column, so values above 255 fail with OverflowException.
				tempPostingInfo.intro = byte.Parse(jsonObject[i]["intro_b"].ToString());
				tempPostingInfo.introEffect = jsonObject[i]["introEffect_c"].str;
				tempPostingInfo.specialEvent = UInt32.Parse(jsonObject[i]["specialEvent_ui"].ToString());
				tempPostingInfo.specialEventEffect = jsonObject[i]["specialEventEffect_c"].str;
				tempPostingInfo.gold = UInt32.Parse(jsonObject[i]["gold_ui"].ToString());
				tempPostingInfo.exp = UInt32.Parse(jsonObject[i]["exp_ui"].ToString());

				PostingInfoList.Add(tempPostingInfo);
			}
		}
		else
		{
			// The returned list replaces PostingInfoList, dropping any rows already present.
			PostingInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<PostingInfo>>("Infinite_Posting_Binary.json");
		}
	}

	/// <summary>
	/// Writes DataInfoList and PostingInfoList with BinarySaveTableData to the two names the binary
	/// branch of LoadLowData reads, adding each name to the list before its save. The list of both
	/// names is then handed to CB synchronously, and if a save throws, CB is not called.
	/// </summary>
	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "Infinite_Data_Binary.json";
		binaryFileList.Add(strFile);
		// The qualified name refers to the same nested DataInfo type that LoadLowData fills.
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<InfiniteLowData.DataInfo>>(strFile, DataInfoList);
		strFile = "Infinite_Posting_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<PostingInfo>>(strFile, PostingInfoList);
		CB(binaryFileList);
	}
}
