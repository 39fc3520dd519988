/*
 * Loads five uint-keyed lookup tables into dictionaries: animations, units, sounds, build entries
 * and numbered name/prefab pairs. Each table is filled one of two ways, chosen by
 * GameDefine.LowDataBinaryLoad. One way parses JSON records field by field. The other takes a
 * whole dictionary from JsonLoader's binary loader. LowDataConverter hands the current
 * dictionaries to JsonLoader's binary save under the same file names the binary branch reads, so
 * running it after a JSON load produces what the binary branch later loads. Many record fields
 * live in private backing fields that pass through EncryptHelper on every set and get.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class ResourceLowData
{
	/// <summary>
	/// The dictionaries start empty. The JSON branch adds into these existing instances, while the
	/// binary branch replaces each field with a new dictionary, so a reference to the old instance
	/// taken earlier is not updated by a binary load.
	/// </summary>
	public Dictionary<uint, AniInfo> 	AniInfoDic 		= new Dictionary<uint, AniInfo>();
	public Dictionary<uint, UnitInfo> 	UnitInfoDic 	= new Dictionary<uint, UnitInfo>();
	public Dictionary<uint, SoundInfo> 	SoundInfoDic 	= new Dictionary<uint, SoundInfo>();
	public Dictionary<uint, BuildInfo>	BuildInfoDic	= new Dictionary<uint, BuildInfo>();
	public Dictionary<uint, DummyInfo>  DummyInfoDic    = new Dictionary<uint, DummyInfo>();
	
	/// <summary>
	/// Nothing is loaded here; the dictionaries stay empty until LoadLowData runs.
	/// </summary>
	public ResourceLowData()
	{ }
	
	/// <summary>
	/// The five tables are handled one after another, each with its own flag check. The JSON branch
	/// uses Dictionary.Add and never clears, so a duplicate key in a file, or a second JSON-mode
	/// call, throws ArgumentException. Every Parse call throws on malformed text or on a value
	/// outside its type's range, for example "300" for a byte field; the load then stops partway
	/// and later tables stay as they were.
	/// </summary>
	public void LoadLowData()
	{
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObj = Singleton<JsonLoader>.instance.LoadJsonFile("Resource_Ani.json");
			// Each element of jsonObj.list is one record. Keys carry a type suffix that picks the
			// conversion: _ui uint, _b byte, _us ushort, _is bool, _f float, _c string read
			// through .str, and _j passed as raw text.
			for (int i = 0; i < jsonObj.list.Count; i++)
			{
				AniInfo info = new AniInfo();
				// Numeric and bool values are read by converting the node to text with ToString
				// and parsing that text, rather than reading a typed value from the node.
				info.id 				= uint.Parse(jsonObj[i]["id_ui"].ToString());
				info.aniName 			= jsonObj[i]["aniName_c"].str;
				info.effect 			= jsonObj[i]["effect_c"].str;
				info.cameraShakeSet 	= byte.Parse(jsonObj[i]["cameraShakeSet_b"].ToString());
				// bool.Parse accepts only "true" or "false" (case-insensitive); text such as "1"
				// throws FormatException.
				info.rootMotion 		= bool.Parse(jsonObj[i]["rootMotion_is"].ToString());
				// Float fields are parsed with InvariantCulture so '.' is always the decimal
				// point. Under a culture that uses '.' as a group separator, "1.5" could otherwise
				// be read as 15.
				info.killPushOffset 	= float.Parse(jsonObj[i]["killPushOffset_f"].ToString(), CultureInfo.InvariantCulture);
				info.childEffect 		= byte.Parse(jsonObj[i]["childEffect_b"].ToString());
				info.seSkill 			= uint.Parse(jsonObj[i]["seSkill_ui"].ToString());
				AniInfoDic.Add(info.id, info);
			}
		}
		else
		{
			// Replaces AniInfoDic with whatever dictionary the loader returns, discarding the
			// empty one created by the field initializer.
			AniInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<uint, AniInfo>>("Resource_Ani_Binary.json");	
		}
		
		if (!GameDefine.LowDataBinaryLoad)
		{
			// The unit table reads the widest records. A record missing any of the _ui, _b or _f
			// keys listed below stops the parse, since each one goes straight into Parse.
			JSONObject jsonObj = Singleton<JsonLoader>.instance.LoadJsonFile("Resource_Unit.json");
			for (int i = 0; i < jsonObj.list.Count; i++)
			{
				UnitInfo info = new UnitInfo();
				info.id 				= uint.Parse(jsonObj[i]["id_ui"].ToString());
				info.unitType 			= byte.Parse(jsonObj[i]["unitType_b"].ToString());
				info.modelFile 			= jsonObj[i]["modelFile_c"].str;
				info.effectDodge 		= jsonObj[i]["effectDodge_c"].str;
				info.dummyId            = uint.Parse(jsonObj[i]["dummyId_ui"].ToString());
				info.icon				= jsonObj[i]["icon_c"].str;
				
				info.aniIdle01 			= uint.Parse(jsonObj[i]["aniIdle01_ui"].ToString());
				info.aniWork 			= uint.Parse(jsonObj[i]["aniWork_ui"].ToString());
				info.aniRun 			= uint.Parse(jsonObj[i]["aniRun_ui"].ToString());
				info.aniDash01 			= uint.Parse(jsonObj[i]["aniDash01_ui"].ToString());
				info.aniHit01 			= uint.Parse(jsonObj[i]["aniHit01_ui"].ToString());
				info.aniDie01 			= uint.Parse(jsonObj[i]["aniDie01_ui"].ToString());
				
				info.AniAttack01 		= uint.Parse(jsonObj[i]["AniAttack01_ui"].ToString());
                info.aniAttack01F       = uint.Parse(jsonObj[i]["aniAttack01F_ui"].ToString());
				info.AniAttack02 		= uint.Parse(jsonObj[i]["AniAttack02_ui"].ToString());
				info.AniAttack03 		= uint.Parse(jsonObj[i]["AniAttack03_ui"].ToString());
				info.AniAttack04 		= uint.Parse(jsonObj[i]["AniAttack04_ui"].ToString());
				
				info.AniSkill01	 		= uint.Parse(jsonObj[i]["AniSkill01_ui"].ToString());
				info.AniSkill02	 		= uint.Parse(jsonObj[i]["AniSkill02_ui"].ToString());
				info.AniSkill03	 		= uint.Parse(jsonObj[i]["AniSkill03_ui"].ToString());
				info.AniSkill04	 		= uint.Parse(jsonObj[i]["AniSkill04_ui"].ToString());
				
				info.aniBerserker 		= uint.Parse(jsonObj[i]["aniBerserker_ui"].ToString());
				info.aniCallSummons 	= uint.Parse(jsonObj[i]["aniCallSummons_ui"].ToString());

                info.aniStand           = uint.Parse(jsonObj[i]["aniStand_ui"].ToString());
                info.aniDown            = uint.Parse(jsonObj[i]["aniDown_ui"].ToString());
                info.aniSpecial         = uint.Parse(jsonObj[i]["aniSpecial_ui"].ToString());
                info.aniIntro           = uint.Parse(jsonObj[i]["aniIntro_ui"].ToString());
				info.fly				= uint.Parse(jsonObj[i]["fly_ui"].ToString());
				info.aniStun			= uint.Parse(jsonObj[i]["aniStun_ui"].ToString());
				info.aniVictory			= uint.Parse(jsonObj[i]["aniVictory_ui"].ToString());
                info.aniDodge           = uint.Parse(jsonObj[i]["aniDodge_ui"].ToString());
                info.voiceDie           = uint.Parse(jsonObj[i]["voiceDie_ui"].ToString());
				
				info.collectionSize		= float.Parse(jsonObj[i]["collectionSize_f"].ToString(), CultureInfo.InvariantCulture);
				info.inventorySize		= float.Parse(jsonObj[i]["inventorySize_f"].ToString(), CultureInfo.InvariantCulture);
				info.fullCollectionSize	= float.Parse(jsonObj[i]["fullCollectionSize_f"].ToString(), CultureInfo.InvariantCulture);
				info.resultSize			= float.Parse(jsonObj[i]["resultSize_f"].ToString(), CultureInfo.InvariantCulture);

                info.seNormalAttack     = uint.Parse(jsonObj[i]["seNormalAttack_ui"].ToString());
				info.collectionType		= byte.Parse(jsonObj[i]["collectionType_b"].ToString());
                // Unlike the scalar fields, this keeps the node's whole text and builds a
                // JsonCustomData from it, so it can hold structured data.
                info.seRandomAttack     = new JsonCustomData(jsonObj[i]["seRandomAttack_j"].ToString());

                info.dodgeType          = byte.Parse(jsonObj[i]["dodgeType_b"].ToString());
                info.unitId             = uint.Parse(jsonObj[i]["unitId_ui"].ToString());

                info.awakenEffect       = jsonObj[i]["awakenEffect_c"].str;
                info.subawakenEffect    = jsonObj[i]["subawakenEffect_c"].str;

                info.seVoiceNormal      = uint.Parse(jsonObj[i]["seVoiceNormal_ui"].ToString());
                info.seVoiceTag         = uint.Parse(jsonObj[i]["seVoiceTag_ui"].ToString());

                // The key is id, not unitId; unitId is stored as an ordinary field, so two records
                // may share a unitId without a key clash.
                UnitInfoDic.Add(info.id, info);
			}
		}
		else
		{
			// Same replacement as the animation table, reading the unit table's binary file.
			UnitInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<uint, UnitInfo>>("Resource_Unit_Binary.json");
		}
		
		if (!GameDefine.LowDataBinaryLoad)
		{
			// Sound records carry only an id and a file string.
			JSONObject jsonObj = Singleton<JsonLoader>.instance.LoadJsonFile("Resource_Sound.json");
			for (int i = 0; i < jsonObj.list.Count; i++)
			{
				SoundInfo info = new SoundInfo();
				info.id 		= uint.Parse(jsonObj[i]["id_ui"].ToString());
				info.soundFile 	= jsonObj[i]["soundFile_c"].str;
				SoundInfoDic.Add(info.id, info);
			}
		}
		else
		{
			SoundInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<uint, SoundInfo>>("Resource_Sound_Binary.json");
		}
		
		if (!GameDefine.LowDataBinaryLoad)
		{
			JSONObject jsonObj = Singleton<JsonLoader>.instance.LoadJsonFile("Resource_Build.json");
			for (int i = 0; i < jsonObj.list.Count; i++)
			{
				BuildInfo info = new BuildInfo();
				// Build records have no id field; buildMenu is both a stored field and the
				// dictionary key, so two rows with the same buildMenu throw on Add.
				info.buildMenu 		= uint.Parse(jsonObj[i]["buildMenu_ui"].ToString());
				info.buildFile 		= jsonObj[i]["buildFile_c"].str;
				// ushort.Parse limits locale to 0–65535; larger or negative text throws
				// OverflowException.
				info.locale			= ushort.Parse(jsonObj[i]["locale_us"].ToString());
				BuildInfoDic.Add(info.buildMenu, info);
			}
		}
		else
		{
			BuildInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<uint, BuildInfo>>("Resource_Build_Binary.json");
		}
		
		if (!GameDefine.LowDataBinaryLoad)
		{
			// Each record holds five fixed name/prefab pairs; slots are read by fixed numbered
			// keys, not by a loop.
			JSONObject jsonObj = Singleton<JsonLoader>.instance.LoadJsonFile("Resource_Dummy.json");
			for (int i = 0; i < jsonObj.list.Count; i++)
			{
				DummyInfo info = new DummyInfo();
				info.id 		= uint.Parse(jsonObj[i]["id_ui"].ToString());
				info.dummyName1 = jsonObj[i]["dummyName1_c"].str;
				info.prefabName1= jsonObj[i]["prefabName1_c"].str;
				info.dummyName2 = jsonObj[i]["dummyName2_c"].str;
				info.prefabName2= jsonObj[i]["prefabName2_c"].str;
				info.dummyName3 = jsonObj[i]["dummyName3_c"].str;
				info.prefabName3= jsonObj[i]["prefabName3_c"].str;
				info.dummyName4 = jsonObj[i]["dummyName4_c"].str;
				info.prefabName4= jsonObj[i]["prefabName4_c"].str;
				info.dummyName5 = jsonObj[i]["dummyName5_c"].str;
				info.prefabName5= jsonObj[i]["prefabName5_c"].str;
				DummyInfoDic.Add(info.id, info);
			}
		}
		else
		{
			DummyInfoDic = Singleton<JsonLoader>.instance.BinaryLoadTableData<Dictionary<uint, DummyInfo>>("Resource_Dummy_Binary.json");
		}
	}
	
	/// <summary>
	/// Saves the five dictionaries in a fixed order, adds each file name to the list before its
	/// save, and calls CB once, after all saves, with the five names. The dictionaries are saved as
	/// they are, so calling this before LoadLowData writes empty tables. If a save throws, CB is
	/// not called.
	/// </summary>
	public void LowDataConverter(System.Action<List<string>> CB)
	{
		List<string> fileNameList = new List<string>();
		string path;
		
		path = "Resource_Ani_Binary.json";
		fileNameList.Add(path);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<uint, AniInfo>>(path, AniInfoDic);
		
		path = "Resource_Unit_Binary.json";
		fileNameList.Add(path);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<uint, UnitInfo>>(path, UnitInfoDic);
		
		path = "Resource_Sound_Binary.json";
		fileNameList.Add(path);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<uint, SoundInfo>>(path, SoundInfoDic);
		
		path = "Resource_Build_Binary.json";
		fileNameList.Add(path);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<uint, BuildInfo>>(path, BuildInfoDic);
		
		path = "Resource_Dummy_Binary.json";
		fileNameList.Add(path);
		Singleton<JsonLoader>.instance.BinarySaveTableData<Dictionary<uint, DummyInfo>>(path, DummyInfoDic);
		
		// CB is invoked synchronously on the caller's thread; a null CB throws only after every
		// file has been saved.
		CB(fileNameList);
	}
	
	/// <summary>
	/// id, aniName, effect, rootMotion and killPushOffset are plain public fields. cameraShakeSet,
	/// childEffect and seSkill keep their data in private fields that hold only the SSecure result.
	/// </summary>
	[System.Serializable]
	public class AniInfo
	{
		public uint    id;
		public string  aniName;
		public string  effect;
		/// <summary>
		/// Reading cameraShakeSet returns the plain value only if GSecureBYTE undoes SSecureBYTE.
		/// Anything that reads _cameraShakeSet directly sees the stored form.
		/// </summary>
		private byte   _cameraShakeSet;
		public byte    cameraShakeSet  // 카메라흔들기
		{
			get { return EncryptHelper.GSecureBYTE(_cameraShakeSet); }
			set { _cameraShakeSet = EncryptHelper.SSecureBYTE(value); }
		}
		
		public bool	   rootMotion;
        public float   killPushOffset;
        /// <summary>
        /// Same byte wrapping as _cameraShakeSet.
        /// </summary>
        private byte   _childEffect;
        public byte    childEffect        
            {
                get { return EncryptHelper.GSecureBYTE(_childEffect); }
                set { _childEffect = EncryptHelper.SSecureBYTE(value); }
            }
		
        /// <summary>
        /// uint wrapping uses the UINT pair of helpers; mixing the BYTE and UINT helpers on one
        /// field would not round-trip through the property.
        /// </summary>
        private uint   _seSkill;
        public uint  seSkill
        {
            get { return EncryptHelper.GSecureUINT(_seSkill); }
            set { _seSkill = EncryptHelper.SSecureUINT(value); }
        }
	}
	
	/// <summary>
	/// id, the string fields, the four size floats and seRandomAttack are plain public fields.
	/// Every other uint or byte value goes through a private backing field and the EncryptHelper
	/// pair that matches its type.
	/// </summary>
	[System.Serializable]
	public class UnitInfo
	{
		public uint	  id;
        /// <summary>
        /// A backing field that was never set still holds 0, so its getter returns GSecureBYTE(0)
        /// (or GSecureUINT(0) for uint fields), which need not be 0. Values should be assigned
        /// through the property before use.
        /// </summary>
        private byte  _unitType;
        public byte   unitType
		{
			get { return EncryptHelper.GSecureBYTE(_unitType); }
			set { _unitType = EncryptHelper.SSecureBYTE(value); }
		}
		public string modelFile;
		public string effectDodge;
        private uint  _dummyId;   
        public uint   dummyId
		{
			get { return EncryptHelper.GSecureUINT(_dummyId); }
			set { _dummyId = EncryptHelper.SSecureUINT(value); }
		}
		
		public string icon;
		
		private uint  _aniIdle01;
		public uint   aniIdle01
		{
			get { return EncryptHelper.GSecureUINT(_aniIdle01); }
			set { _aniIdle01 = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _aniWork;
		public uint   aniWork
		{
			get { return EncryptHelper.GSecureUINT(_aniWork); }
			set { _aniWork = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _aniRun;
		public uint   aniRun
		{
			get { return EncryptHelper.GSecureUINT(_aniRun); }
			set { _aniRun = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _aniDash01;
		public uint   aniDash01
		{
			get { return EncryptHelper.GSecureUINT(_aniDash01); }
			set { _aniDash01 = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _aniHit01;
		public uint   aniHit01
		{
			get { return EncryptHelper.GSecureUINT(_aniHit01); }
			set { _aniHit01 = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _aniDie01;
		public uint   aniDie01
		{
			get { return EncryptHelper.GSecureUINT(_aniDie01); }
			set { _aniDie01 = EncryptHelper.SSecureUINT(value); }
		}

		/// <summary>
		/// The attack and skill properties keep their capitalized names, and the JSON keys match
		/// them exactly, for example "AniAttack01_ui".
		/// </summary>
		private uint  _AniAttack01;
        public uint   AniAttack01
		{
			get { return EncryptHelper.GSecureUINT(_AniAttack01); }
			set { _AniAttack01 = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _aniAttack01F;
        public uint   aniAttack01F
		{
			get { return EncryptHelper.GSecureUINT(_aniAttack01F); }
			set { _aniAttack01F = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _AniAttack02;
        public uint   AniAttack02
		{
			get { return EncryptHelper.GSecureUINT(_AniAttack02); }
			set { _AniAttack02 = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _AniAttack03;
        public uint   AniAttack03
		{
			get { return EncryptHelper.GSecureUINT(_AniAttack03); }
			set { _AniAttack03 = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _AniAttack04;
        public uint   AniAttack04
		{
			get { return EncryptHelper.GSecureUINT(_AniAttack04); }
			set { _AniAttack04 = EncryptHelper.SSecureUINT(value); }
		}
		
		private uint  _AniSkill01;
		public uint   AniSkill01
		{
			get { return EncryptHelper.GSecureUINT(_AniSkill01); }
			set { _AniSkill01 = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _AniSkill02;
		public uint   AniSkill02
		{
			get { return EncryptHelper.GSecureUINT(_AniSkill02); }
			set { _AniSkill02 = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _AniSkill03;
		public uint   AniSkill03
		{
			get { return EncryptHelper.GSecureUINT(_AniSkill03); }
			set { _AniSkill03 = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _AniSkill04;
		public uint   AniSkill04
		{
			get { return EncryptHelper.GSecureUINT(_AniSkill04); }
			set { _AniSkill04 = EncryptHelper.SSecureUINT(value); }
		}
		
		private uint  _aniBerserker;
		public uint   aniBerserker
		{
			get { return EncryptHelper.GSecureUINT(_aniBerserker); }
			set { _aniBerserker = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _aniCallSummons;
		public uint   aniCallSummons
		{
			get { return EncryptHelper.GSecureUINT(_aniCallSummons); }
			set { _aniCallSummons = EncryptHelper.SSecureUINT(value); }
		}
		
		private uint  _aniStand;
        public uint   aniStand
		{
			get { return EncryptHelper.GSecureUINT(_aniStand); }
			set { _aniStand = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _aniDown;
        public uint   aniDown
		{
			get { return EncryptHelper.GSecureUINT(_aniDown); }
			set { _aniDown = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _aniSpecial;
        public uint   aniSpecial
		{
			get { return EncryptHelper.GSecureUINT(_aniSpecial); }
			set { _aniSpecial = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _aniIntro;
        public uint   aniIntro
		{
			get { return EncryptHelper.GSecureUINT(_aniIntro); }
			set { _aniIntro = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _fly;
        public uint   fly
		{
			get { return EncryptHelper.GSecureUINT(_fly); }
			set { _fly = EncryptHelper.SSecureUINT(value); }
		}
		
		private uint  _aniStun;
		public uint   aniStun
		{
			get { return EncryptHelper.GSecureUINT(_aniStun); }
			set { _aniStun = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _aniVictory;
		public uint   aniVictory
		{
			get { return EncryptHelper.GSecureUINT(_aniVictory); }
			set { _aniVictory = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _aniDodge;
        public uint   aniDodge
		{
			get { return EncryptHelper.GSecureUINT(_aniDodge); }
			set { _aniDodge = EncryptHelper.SSecureUINT(value); }
		}
		private uint  _voiceDie;
        public uint   voiceDie
		{
			get { return EncryptHelper.GSecureUINT(_voiceDie); }
			set { _voiceDie = EncryptHelper.SSecureUINT(value); }
		}
		
		/// <summary>
		/// Size fields are plain floats with no helper call, so they are stored exactly as parsed.
		/// </summary>
		public float  collectionSize;
		public float  inventorySize;
		
        public float  fullCollectionSize;
        public float  resultSize;

        private uint  _seNormalAttack;
        public uint   seNormalAttack
        {
            get { return EncryptHelper.GSecureUINT(_seNormalAttack); }
            set { _seNormalAttack = EncryptHelper.SSecureUINT(value); }
        }

        private byte  _collectionType;
        public byte   collectionType   
			{
				get{ return EncryptHelper.GSecureBYTE(_collectionType); }
				set{ _collectionType = EncryptHelper.SSecureBYTE(value);}
			}
        /// <summary>
        /// Holds structured data built from raw JSON text rather than a single scalar.
        /// </summary>
        public JsonCustomData    seRandomAttack;

        private byte  _dodgeType;
        public byte   dodgeType        
            {
                get { return EncryptHelper.GSecureBYTE(_dodgeType); }
                set { _dodgeType = EncryptHelper.SSecureBYTE(value); }
            }
        /// <summary>
        /// Backing field for unitId; unitId is kept separate from the dictionary key id.
        /// </summary>
        private uint  _unitId;

        public uint   unitId           
            {
                get { return EncryptHelper.GSecureUINT(_unitId); }
                set { _unitId = EncryptHelper.SSecureUINT(value); }
            }
        public string awakenEffect;
        public string subawakenEffect;

        private uint  _seVoiceNormal;
        public uint   seVoiceNormal    
            {
                get { return EncryptHelper.GSecureUINT(_seVoiceNormal); }
                set { _seVoiceNormal = EncryptHelper.SSecureUINT(value); }
            }

        private uint _seVoiceTag;
        public uint seVoiceTag       
            {
                get { return EncryptHelper.GSecureUINT(_seVoiceTag); }
                set { _seVoiceTag = EncryptHelper.SSecureUINT(value); }
            }

    }
	
	/// <summary>
	/// Plain mapping from id to a sound file name, with no wrapped fields.
	/// </summary>
	[System.Serializable]
	public class SoundInfo
	{
		public uint   id;
		public string soundFile;
	}
	
	/// <summary>
	/// Keyed in BuildInfoDic by buildMenu. locale is the only wrapped field and uses the USHORT
	/// helper pair.
	/// </summary>
	[System.Serializable]
	public class BuildInfo
	{
		public uint   buildMenu;
		public string buildFile;
		private ushort _locale;
		public ushort locale
		{
			get{ return EncryptHelper.GSecureUSHORT(_locale); }
			set{ _locale = EncryptHelper.SSecureUSHORT(value);}
		}
	}
	
	/// <summary>
	/// Five numbered name/prefab pairs, loaded index by index from matching numbered keys.
	/// </summary>
	[System.Serializable]
	public class DummyInfo
	{
		public uint   id;
        public string dummyName1;
        public string prefabName1;
		public string dummyName2;
		public string prefabName2;
		public string dummyName3;
		public string prefabName3;
		public string dummyName4;
		public string prefabName4;
        public string dummyName5;
        public string prefabName5;
	}
}
