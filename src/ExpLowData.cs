/*
 * Holds the account level table as a list in file order. It is parsed from Exp_Account.json or,
 * with GameDefine.LowDataBinaryLoad set, loaded whole from binary, and LowDataConverter writes it
 * back to binary.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

public class ExpLowData
{
	[Serializable]
	public class AccountInfo
	{
		public byte level;
		public UInt32 levelUpTotalExp;
		public UInt32 levelRuby;
		public float buffAtk;
		public float buffDef;
		public float buffHp;
	}
	/// <summary>
	/// Nothing ties a row's list position to its level, so a lookup by level has to match the level
	/// field. level is a byte, which caps it at 255.
	/// </summary>
	public List<AccountInfo> AccountInfoList = new List<AccountInfo>();

	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObject = Singleton<JsonLoader>.instance.LoadJsonFile("Exp_Account.json");
			for (int i = 0; i < jsonObject.list.Count; ++i)
			{
				AccountInfo tempAccountInfo = new AccountInfo();
				tempAccountInfo.level = byte.Parse(jsonObject[i]["level_b"].ToString());
				tempAccountInfo.levelUpTotalExp = UInt32.Parse(jsonObject[i]["levelUpTotalExp_ui"].ToString());
				tempAccountInfo.levelRuby = UInt32.Parse(jsonObject[i]["levelRuby_ui"].ToString());
				// InvariantCulture keeps the decimal point fixed, so "0.05" reads as 0.05 whatever
				// the device locale.
				tempAccountInfo.buffAtk = float.Parse(jsonObject[i]["buffAtk_f"].ToString(), CultureInfo.InvariantCulture);
				tempAccountInfo.buffDef = float.Parse(jsonObject[i]["buffDef_f"].ToString(), CultureInfo.InvariantCulture);
				tempAccountInfo.buffHp = float.Parse(jsonObject[i]["buffHp_f"].ToString(), CultureInfo.InvariantCulture);

				AccountInfoList.Add(tempAccountInfo);
			}
		}
		else
		{
			AccountInfoList = Singleton<JsonLoader>.instance.BinaryLoadTableData<List<AccountInfo>>("Exp_Account_Binary.json");
		}
	}

	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string strFile;
		List<string> binaryFileList = new List<string>();
		strFile = "Exp_Account_Binary.json";
		binaryFileList.Add(strFile);
		Singleton<JsonLoader>.instance.BinarySaveTableData<List<AccountInfo>>(strFile, AccountInfoList);
		CB(binaryFileList);
	}
}
