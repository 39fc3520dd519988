/*
 * Holds three guild configuration tables: level rows, land rows, and buff-purchase rows keyed by
 * buffId. LoadLowData fills them either from per-row JSON files or from binary files, chosen by
 * GameDefine.LowDataBinaryLoad. LowDataConverter writes the in-memory collections under the same
 * file names that the binary branch of LoadLowData reads, so the saved files only hold rows after
 * a JSON load. Many numeric columns keep only the value returned by EncryptHelper's SSecure
 * setters and are read back through the GSecure getters. Plain public fields are stored as
 * assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

public class GuildLowData
{
	/// <summary>
	/// One row of Guild_LevelData. guildLevel and the three gbuff floats are plain fields. The two
	/// exp values and joinLimit hold only the SSecure result in a private backing field, so every
	/// read must go through the property to get the assigned number.
	/// </summary>
	[Serializable]
	public class LevelDataInfo
	{
		public UInt16 guildLevel;
		uint _guildLevelUpExp = 0;
		public uint guildLevelUpExp { get { return EncryptHelper.GSecureUINT(_guildLevelUpExp); } set { _guildLevelUpExp = EncryptHelper.SSecureUINT(value); } }
		uint _levelUpTotalExp = 0;
		public uint levelUpTotalExp { get { return EncryptHelper.GSecureUINT(_levelUpTotalExp); } set { _levelUpTotalExp = EncryptHelper.SSecureUINT(value); } }
		public float gbuffAtk;
		public float gbuffDef;
		public float gbuffHp;
		UInt16 _joinLimit = 0;
		public UInt16 joinLimit { get { return EncryptHelper.GSecureUSHORT(_joinLimit); } set { _joinLimit = EncryptHelper.SSecureUSHORT(value); } }
	}
	/// <summary>
	/// Rows are kept in file order. The list is not keyed by guildLevel, and repeated levels are
	/// accepted without error.
	/// </summary>
	public List<LevelDataInfo> LevelDataInfoList = new List<LevelDataInfo>();
	
	/// <summary>
	/// One row of Guild_LandData. Only grade and noSetMatchUnit are plain. Every other column
	/// passes through the EncryptHelper BYTE or UINT pair that matches its property type.
	/// </summary>
	[Serializable]
	public class LandDataInfo
	{
		public byte grade;
		UInt32 _index = 0;
		public UInt32 index { get { return EncryptHelper.GSecureUINT(_index); } set { _index = EncryptHelper.SSecureUINT(value); } }
		UInt32 _name = 0;
		public UInt32 name { get { return EncryptHelper.GSecureUINT(_name); } set { _name = EncryptHelper.SSecureUINT(value); } }
		byte _type = 0;
		public byte type { get { return EncryptHelper.GSecureBYTE(_type); } set { _type = EncryptHelper.SSecureBYTE(value); } }
		uint _addValue = 0;
		public uint addValue { get { return EncryptHelper.GSecureUINT(_addValue); } set { _addValue = EncryptHelper.SSecureUINT(value); } }
		byte _camp = 0;
		public byte camp { get { return EncryptHelper.GSecureBYTE(_camp); } set { _camp = EncryptHelper.SSecureBYTE(value); } }
		public JsonCustomData noSetMatchUnit;
		byte _noSetUnitGrade = 0;
		public byte noSetUnitGrade { get { return EncryptHelper.GSecureBYTE(_noSetUnitGrade); } set { _noSetUnitGrade = EncryptHelper.SSecureBYTE(value); } }
		byte _noSetUnitLevel = 0;
		public byte noSetUnitLevel { get { return EncryptHelper.GSecureBYTE(_noSetUnitLevel); } set { _noSetUnitLevel = EncryptHelper.SSecureBYTE(value); } }
		UInt32 _rewardLandMail = 0;
		public UInt32 rewardLandMail { get { return EncryptHelper.GSecureUINT(_rewardLandMail); } set { _rewardLandMail = EncryptHelper.SSecureUINT(value); } }
		private UInt32 _rewardCampGoldMax = 0;
		public UInt32 rewardCampGoldMax { get { return EncryptHelper.GSecureUINT(_rewardCampGoldMax); } set { _rewardCampGoldMax = EncryptHelper.SSecureUINT(value); } }
		UInt32 _gSapphire = 0;
		public UInt32 gSapphire { get { return EncryptHelper.GSecureUINT(_gSapphire); } set { _gSapphire = EncryptHelper.SSecureUINT(value); } }
	}
	public List<LandDataInfo> LandDataInfoList = new List<LandDataInfo>();

	/// <summary>
	/// Row of Guild_GuildBuffPurchase. buffId is a plain field and is the key in
	/// GuildBuffPurchaseInfoDic; icon and buffIcon are plain strings.
	/// </summary>
	[Serializable]
	public class GuildBuffPurchaseInfo
	{
		public UInt32 buffId;
		byte _buffType = 0;
		public byte buffType { get { return EncryptHelper.GSecureBYTE(_buffType); } set { _buffType = EncryptHelper.SSecureBYTE(value); } }
		UInt32 _stringId = 0;
		public UInt32 stringId { get { return EncryptHelper.GSecureUINT(_stringId); } set { _stringId = EncryptHelper.SSecureUINT(value); } }
		public string icon;
		UInt32 _guildGold = 0;
		public UInt32 guildGold { get { return EncryptHelper.GSecureUINT(_guildGold); } set { _guildGold = EncryptHelper.SSecureUINT(value); } }
		public string buffIcon;
		UInt32 _buffTime = 0;
		public UInt32 buffTime { get { return EncryptHelper.GSecureUINT(_buffTime); } set { _buffTime = EncryptHelper.SSecureUINT(value); } }
		UInt32 _value = 0;
		public UInt32 value { get { return EncryptHelper.GSecureUINT(_value); } set { _value = EncryptHelper.SSecureUINT(value); } }
	}
	/// <summary>
	/// Keyed by buffId. In the JSON path, a repeated buffId makes Dictionary.Add throw
	/// ArgumentException and stops the load, with earlier rows kept.
	/// </summary>
	public Dictionary<UInt32, GuildBuffPurchaseInfo> GuildBuffPurchaseInfoDic = new Dictionary<UInt32, GuildBuffPurchaseInfo>();
	/// <summary>
	/// Loads the level, land and buff-purchase tables in that order, checking
	/// GameDefine.LowDataBinaryLoad separately for each. The JSON branch appends to the existing
	/// collections, so a second JSON-mode call duplicates the list rows and throws on the
	/// dictionary. The binary branch replaces each collection object with whatever
	/// BinaryLoadTableData returns.
	/// </summary>
	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Guild_LevelData.json");
			// jsonObject.list gives the row count and jsonObject[i] indexes the same rows. Each
			// column key carries a suffix matching its parser: _us to UInt16, _ui to UInt32, _f to
			// float.
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				LevelDataInfo tempLevelDataInfo = new LevelDataInfo();
				// Integer Parse uses the current culture. It throws FormatException on non-numeric
				// text and OverflowException when the value is out of range, e.g. 70000 in a _us
				// column; either aborts the rest of the load.
				tempLevelDataInfo.guildLevel = UInt16.Parse(jsonObject[i]["guildLevel_us"].ToString());
				tempLevelDataInfo.guildLevelUpExp = UInt32.Parse(jsonObject[i]["guildLevelUpExp_ui"].ToString());
				tempLevelDataInfo.levelUpTotalExp = UInt32.Parse(jsonObject[i]["levelUpTotalExp_ui"].ToString());
				// InvariantCulture keeps 0.05 reading as 0.05 even under a locale whose decimal
				// separator is a comma.
				tempLevelDataInfo.gbuffAtk = float.Parse(jsonObject[i]["gbuffAtk_f"].ToString(), CultureInfo.InvariantCulture);
				tempLevelDataInfo.gbuffDef = float.Parse(jsonObject[i]["gbuffDef_f"].ToString(), CultureInfo.InvariantCulture);
				tempLevelDataInfo.gbuffHp = float.Parse(jsonObject[i]["gbuffHp_f"].ToString(), CultureInfo.InvariantCulture);
				tempLevelDataInfo.joinLimit = UInt16.Parse(jsonObject[i]["joinLimit_us"].ToString());

				LevelDataInfoList.Add(tempLevelDataInfo);
			}
		}
		else
		{
			// The loaded list replaces LevelDataInfoList, discarding anything already in it.
			LevelDataInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<LevelDataInfo>>("Guild_LevelData_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Guild_LandData.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				LandDataInfo tempLandDataInfo = new LandDataInfo();
				// The _b columns go through byte.Parse, so text above 255 throws
				// OverflowException.
				tempLandDataInfo.grade = byte.Parse(jsonObject[i]["grade_b"].ToString());
				tempLandDataInfo.index = UInt32.Parse(jsonObject[i]["index_ui"].ToString());
				tempLandDataInfo.name = UInt32.Parse(jsonObject[i]["name_ui"].ToString());
				tempLandDataInfo.type = byte.Parse(jsonObject[i]["type_b"].ToString());
				tempLandDataInfo.addValue = UInt32.Parse(jsonObject[i]["addValue_ui"].ToString());
				tempLandDataInfo.camp = byte.Parse(jsonObject[i]["camp_b"].ToString());
				// The _j column is passed to JsonCustomData as text rather than parsed here.
				tempLandDataInfo.noSetMatchUnit = new JsonCustomData(jsonObject[i]["noSetMatchUnit_j"].ToString());
				tempLandDataInfo.noSetUnitGrade = byte.Parse(jsonObject[i]["noSetUnitGrade_b"].ToString());
				tempLandDataInfo.noSetUnitLevel = byte.Parse(jsonObject[i]["noSetUnitLevel_b"].ToString());
				tempLandDataInfo.rewardLandMail = UInt32.Parse(jsonObject[i]["rewardLandMail_ui"].ToString());
				tempLandDataInfo.rewardCampGoldMax = UInt32.Parse(jsonObject[i]["rewardCampGoldMax_ui"].ToString());
				tempLandDataInfo.gSapphire = UInt32.Parse(jsonObject[i]["gSapphire_ui"].ToString());

				LandDataInfoList.Add(tempLandDataInfo);
			}
		}
		else
		{
			LandDataInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<LandDataInfo>>("Guild_LandData_Binary.json");
		}

		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Guild_GuildBuffPurchase.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				GuildBuffPurchaseInfo tempGuildBuffPurchaseInfo = new GuildBuffPurchaseInfo();
				tempGuildBuffPurchaseInfo.buffId = UInt32.Parse(jsonObject[i]["buffId_ui"].ToString());
				tempGuildBuffPurchaseInfo.buffType = byte.Parse(jsonObject[i]["buffType_b"].ToString());
				tempGuildBuffPurchaseInfo.stringId = UInt32.Parse(jsonObject[i]["stringId_ui"].ToString());
				// Columns with the _c suffix are read through .str and stored unparsed.
				tempGuildBuffPurchaseInfo.icon = jsonObject[i]["icon_c"].str;
				tempGuildBuffPurchaseInfo.guildGold = UInt32.Parse(jsonObject[i]["guildGold_ui"].ToString());
				tempGuildBuffPurchaseInfo.buffIcon = jsonObject[i]["buffIcon_c"].str;
				tempGuildBuffPurchaseInfo.buffTime = UInt32.Parse(jsonObject[i]["buffTime_ui"].ToString());
				tempGuildBuffPurchaseInfo.value = UInt32.Parse(jsonObject[i]["value_ui"].ToString());

				GuildBuffPurchaseInfoDic.Add(tempGuildBuffPurchaseInfo.buffId, tempGuildBuffPurchaseInfo);
			}
		}
		else
		{
			GuildBuffPurchaseInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<UInt32, GuildBuffPurchaseInfo>>("Guild_GuildBuffPurchase_Binary.json");
		}
	}

	/// <summary>
	/// Saves each table with BinarySaveTableData under the exact name the binary branch of
	/// LoadLowData reads, adding each name to the list before its save. Once all three saves
	/// return, the three names are passed to CB. Changing a name here without changing the matching
	/// load string breaks binary loading.
	/// </summary>
	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "Guild_LevelData_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<LevelDataInfo>>(strFile, LevelDataInfoList);
		strFile = "Guild_LandData_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<LandDataInfo>>(strFile, LandDataInfoList);
		strFile = "Guild_GuildBuffPurchase_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<UInt32, GuildBuffPurchaseInfo>>(strFile, GuildBuffPurchaseInfoDic);
		CB(binaryFileList);
	}
}
