/*
 * Loads the store and guild-store tables into two dictionaries keyed by storeId. They come either
 * from per-row JSON parsing or, when GameDefine.LowDataBinaryLoad is true, from
 * JsonLoader.BinaryLoadTableData. LowDataConverter saves both dictionaries under the names the
 * binary branch reads and then reports those names to a callback. The row classes route most
 * numeric columns through EncryptHelper property pairs. Keys, strings, booleans, the iOS price
 * float and the mail JsonCustomData stay as plain fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class StoreLowData
{
	/// <summary>
	/// Keyed by DataInfo.storeId. In binary mode it is replaced by the loaded dictionary.
	/// </summary>
	public Dictionary<uint, StoreLowData.DataInfo> DataInfoDic = new Dictionary<uint, StoreLowData.DataInfo>();
	/// <summary>
	/// Also keyed by storeId, but it is filled from a different file than DataInfoDic.
	/// </summary>
	public Dictionary<uint, StoreLowData.GuildInfo> GuildInfoDic = new Dictionary<uint, StoreLowData.GuildInfo>();

	/// <summary>
	/// The JSON branches add to the existing dictionaries, so a second JSON load on the same
	/// instance throws on the first repeated storeId.
	/// </summary>
	public void LoadLowData()
	{
		if ( false == GameDefine.LowDataBinaryLoad )
		{
			JSONObject jsonObject = JsonLoader.instance.LoadJsonFile("Store_Data.json");
			for( int i = 0; i < jsonObject.list.Count; ++i )
			{
				StoreLowData.DataInfo info = new StoreLowData.DataInfo();
				info.storeId = uint.Parse( jsonObject[i][ "storeId_ui" ].ToString() );
				info.category = byte.Parse( jsonObject[i][ "category_b" ].ToString() );
				info.sellType = byte.Parse( jsonObject[i][ "sellType_b" ].ToString() );
				// ushort.Parse throws OverflowException for values above 65535.
				info.protocolType = ushort.Parse( jsonObject[i][ "protocolType_us" ].ToString() );
				// Both dates stay as raw strings and are not parsed or validated here.
				info.sDate = jsonObject[i][ "sDate_c" ].str;
				info.eDate = jsonObject[i][ "eDate_c" ].str;
				info.preLimit = byte.Parse( jsonObject[i][ "preLimit_b" ].ToString() );
				info.buyTime = uint.Parse( jsonObject[i][ "buyTime_ui" ].ToString() );
				// The mail column's JSON text is wrapped unparsed in JsonCustomData.
				info.mailId = new JsonCustomData(jsonObject[i][ "mailId_j" ].ToString());
				info.stringId = uint.Parse( jsonObject[i][ "stringId_ui" ].ToString() );
				info.icon = jsonObject[i][ "icon_c" ].str;
				info.eventicon = jsonObject[i][ "eventicon_c" ].str;
				info.eventstring = uint.Parse( jsonObject[i][ "eventstring_ui" ].ToString() );
				info.sale = uint.Parse( jsonObject[i][ "sale_ui" ].ToString() );
				// bool.Parse accepts only true or false text in any letter case, so a cell holding
				// 1 or 0 throws FormatException.
				info.visible = bool.Parse( jsonObject[i][ "visible_is" ].ToString() );
				info.salemark = bool.Parse( jsonObject[i][ "salemark_is" ].ToString() );
				info.gift = bool.Parse( jsonObject[i][ "gift_is" ].ToString() );
				info.infoString = uint.Parse( jsonObject[i][ "infoString_ui" ].ToString() );
				info.buyCostType = byte.Parse( jsonObject[i][ "buyCostType_b" ].ToString() );
				info.buyCost = uint.Parse( jsonObject[i][ "buyCost_ui" ].ToString() );
				// InvariantCulture keeps "0.99" as 0.99 under any device culture.
				info.iOSbuyCost = float.Parse( jsonObject[i][ "iOSbuyCost_f" ].ToString(), CultureInfo.InvariantCulture );
				// int.Parse accepts negative counts, unlike the unsigned columns around it.
				info.itemCount = int.Parse( jsonObject[i][ "itemCount_i" ].ToString() );
				info.bonus = ushort.Parse( jsonObject[i][ "bonus_us" ].ToString() );
				info.productId = jsonObject[i][ "productId_c" ].str;
				info.iOSproductId = jsonObject[i][ "iOSproductId_c" ].str;
				// A repeated storeId throws ArgumentException and stops the load partway through.
				DataInfoDic.Add( info.storeId, info );
			}
		}
		else
		{
		DataInfoDic = JsonLoader.instance.BinaryLoadTableData<Dictionary<uint, StoreLowData.DataInfo>>("Store_Data_Binary.json");
		}

		if ( false == GameDefine.LowDataBinaryLoad )
		{
			JSONObject jsonObject = JsonLoader.instance.LoadJsonFile("Store_Guild.json");
			for( int i = 0; i < jsonObject.list.Count; ++i )
			{
				StoreLowData.GuildInfo info = new StoreLowData.GuildInfo();
				info.storeId = uint.Parse( jsonObject[i][ "storeId_ui" ].ToString() );
				info.buffType = byte.Parse( jsonObject[i][ "buffType_b" ].ToString() );
				info.stringId = uint.Parse( jsonObject[i][ "stringId_ui" ].ToString() );
				info.icon = jsonObject[i][ "icon_c" ].str;
				info.guildGold = uint.Parse( jsonObject[i][ "guildGold_ui" ].ToString() );
				info.buffIcon = jsonObject[i][ "buffIcon_c" ].str;
				info.buffTime = uint.Parse( jsonObject[i][ "buffTime_ui" ].ToString() );
				info.value = uint.Parse( jsonObject[i][ "value_ui" ].ToString() );
				GuildInfoDic.Add( info.storeId, info );
			}
		}
		else
		{
		GuildInfoDic = JsonLoader.instance.BinaryLoadTableData<Dictionary<uint, StoreLowData.GuildInfo>>("Store_Guild_Binary.json");
		}

	}


	/// <summary>
	/// Writes the current dictionary contents, so on a fresh instance the files hold empty tables.
	/// CB receives both names after both saves have returned.
	/// </summary>
	public void LowDataConverter(System.Action<List<string>> CB)
	{
		string path;
		List<string> pathList = new List<string>();

		// Must match the name LoadLowData reads in binary mode.
		path = "Store_Data_Binary.json";
		pathList.Add(path);
		JsonLoader.instance.BinarySaveTableData<Dictionary<uint, StoreLowData.DataInfo>>(path, DataInfoDic);

		path = "Store_Guild_Binary.json";
		pathList.Add(path);
		JsonLoader.instance.BinarySaveTableData<Dictionary<uint, StoreLowData.GuildInfo>>(path, GuildInfoDic);

		CB.Invoke(pathList);
	}
	/// <summary>
	/// One row of Store_Data. storeId is plain and serves as the key. Most other numeric columns
	/// are stored through EncryptHelper and read back through the matching G call.
	/// </summary>
	[Serializable]
	
	public class DataInfo 
	{
		public uint storeId;
		private byte _category;
		public byte category
		{
			get
			{
				return EncryptHelper.GSecureBYTE(_category);
			}
			set
			{
				_category = EncryptHelper.SSecureBYTE(value);
			}
		}

		private byte _sellType;
		public byte sellType
		{
			get
			{
				return EncryptHelper.GSecureBYTE(_sellType);
			}
			set
			{
				_sellType = EncryptHelper.SSecureBYTE(value);
			}
		}

		private ushort _protocolType;
		public ushort protocolType
		{
			get
			{
				return EncryptHelper.GSecureUSHORT(_protocolType);
			}
			set
			{
				_protocolType = EncryptHelper.SSecureUSHORT(value);
			}
		}

		public string sDate;
		public string eDate;
		private byte _preLimit;
		public byte preLimit
		{
			get
			{
				return EncryptHelper.GSecureBYTE(_preLimit);
			}
			set
			{
				_preLimit = EncryptHelper.SSecureBYTE(value);
			}
		}

		private uint _buyTime;
		public uint buyTime
		{
			get
			{
				return EncryptHelper.GSecureUINT(_buyTime);
			}
			set
			{
				_buyTime = EncryptHelper.SSecureUINT(value);
			}
		}

		public JsonCustomData mailId;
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
		public string eventicon;
		private uint _eventstring;
		public uint eventstring
		{
			get
			{
				return EncryptHelper.GSecureUINT(_eventstring);
			}
			set
			{
				_eventstring = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _sale;
		public uint sale
		{
			get
			{
				return EncryptHelper.GSecureUINT(_sale);
			}
			set
			{
				_sale = EncryptHelper.SSecureUINT(value);
			}
		}

		/// <summary>
		/// The three flags are plain booleans with no EncryptHelper wrapping.
		/// </summary>
		public bool visible;
		public bool salemark;
		public bool gift;
		private uint _infoString;
		public uint infoString
		{
			get
			{
				return EncryptHelper.GSecureUINT(_infoString);
			}
			set
			{
				_infoString = EncryptHelper.SSecureUINT(value);
			}
		}

		private byte _buyCostType;
		public byte buyCostType
		{
			get
			{
				return EncryptHelper.GSecureBYTE(_buyCostType);
			}
			set
			{
				_buyCostType = EncryptHelper.SSecureBYTE(value);
			}
		}

		private uint _buyCost;
		public uint buyCost
		{
			get
			{
				return EncryptHelper.GSecureUINT(_buyCost);
			}
			set
			{
				_buyCost = EncryptHelper.SSecureUINT(value);
			}
		}

		public float iOSbuyCost;
		/// <summary>
		/// Signed, so this uses the INT helper pair instead of UINT.
		/// </summary>
		private int _itemCount;
		public int itemCount
		{
			get
			{
				return EncryptHelper.GSecureINT(_itemCount);
			}
			set
			{
				_itemCount = EncryptHelper.SSecureINT(value);
			}
		}

		private ushort _bonus;
		public ushort bonus
		{
			get
			{
				return EncryptHelper.GSecureUSHORT(_bonus);
			}
			set
			{
				_bonus = EncryptHelper.SSecureUSHORT(value);
			}
		}

		public string productId;
		public string iOSproductId;
	}
	/// <summary>
	/// One row of Store_Guild. storeId is plain and is the key; the icon strings are kept as read.
	/// </summary>
	[Serializable]
	
	public class GuildInfo 
	{
		public uint storeId;
		private byte _buffType;
		public byte buffType
		{
			get
			{
				return EncryptHelper.GSecureBYTE(_buffType);
			}
			set
			{
				_buffType = EncryptHelper.SSecureBYTE(value);
			}
		}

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
		private uint _guildGold;
		public uint guildGold
		{
			get
			{
				return EncryptHelper.GSecureUINT(_guildGold);
			}
			set
			{
				_guildGold = EncryptHelper.SSecureUINT(value);
			}
		}

		public string buffIcon;
		private uint _buffTime;
		public uint buffTime
		{
			get
			{
				return EncryptHelper.GSecureUINT(_buffTime);
			}
			set
			{
				_buffTime = EncryptHelper.SSecureUINT(value);
			}
		}

		private uint _value;
		/// <summary>
		/// The property is named value, yet its setter still assigns from the incoming parameter.
		/// Inside a setter, value names the implicit parameter and hides the property, so the
		/// setter does not call itself.
		/// </summary>
		public uint value
		{
			get
			{
				return EncryptHelper.GSecureUINT(_value);
			}
			set
			{
				_value = EncryptHelper.SSecureUINT(value);
			}
		}
	}
}
