/*
 * Builds and runs a 3D preview screen for one unit: the model, its stats per level, skill and
 * awakening slots, and default equipment with set bonuses. Init registers the UI handlers once.
 * LateInit reads the panel parameters each time the panel opens, fills the labels, and starts
 * CreateUnit, which registers a temporary unit entry, spawns the model through a player
 * controller, and then spawns a dummy target. ModeButton switches between a stat view and a skill
 * view, animated by CameraEventUpdate; the SkillMode, CameraUpdate and SkillLive flags stop
 * overlapping switches and skill runs. Prev tears down everything the panel created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;


public class CollectionInfoPanel : UIBasePanel
{
	/// <summary>
	/// Static, so all instances share it; Init assigns it only while it is still null, so the first
	/// panel's camera component is the one later zoomed and reset.
	/// </summary>
	public static Camera _EventCamera = null;

	public GameObject Center;
	public GameObject MapPlane;
	public GameObject MapPlane2;
	public GameObject SkillInfoPanel;
	public GameObject ModelCenter;
	public GameObject EventCamera;

	public GameObject levelupBtn;
	public GameObject leveldownBtn;

	public GameObject AnimsGroup;
	public GameObject IdleAnimBtn;
	public GameObject RunAnimBtn;

	//Item Groups
	public UISprite[] itemGroupIcon;

	public UILabel SkillLabel;
	public UILabel SkillInfoLabel;

	public UILabel curLevelLbl;

	public UILabel ModeLabel;
	public UILabel NameLabel;

	public UILabel MaxLevelLabel_Value;

	public UILabel DamLbl;
	public UILabel DefLbl;
	public UILabel HpLbl;
	public UILabel CriLbl;
	public UILabel CriDamLbl;
	public UILabel RecoveryLbl;
	public UILabel ResistanceLbl;
	public UILabel AtkSpeedLbl;
	public UILabel MoveSpeed;
	public UILabel AtkRangeLbl;

	public UILabel setoption1str;
	public UILabel setoption2str;
	public UILabel setoption3str;

	public UILabel idleAnimBtnLabel;
	public UILabel runAnimBtnLabel;

	public GameObject CloseButton;
	public GameObject ModelTouchPanel;
	public GameObject ModeButton;

	public GameObject SkillInfo;
	public GameObject SubState;
	public UISprite TypeSprite;
	public UISprite StarSprite;
	public UISprite ClassSprite;

	/// <summary>
	/// Indices 0 to 3 are active skills and 4 onward are awakening passives; SkillSlotSelectSprite
	/// and LimitLabels are indexed in parallel, so each needs at least as many entries as
	/// SkillSlot.
	/// </summary>
	public List<UISprite> SkillSlot = new List<UISprite>();
	public List<UISprite> SkillSlotSelectSprite = new List<UISprite>();
	public List<UILabel> LimitLabels = new List<UILabel>();

    /// <summary>
    /// Set when a skill slot is clicked and cleared by Update once the unit is back in Idle; while
    /// true, both mode switching and new skill clicks are ignored.
    /// </summary>
    bool SkillLive = false;
	/// <summary>
	/// Level whose stats are shown; SetLvData pulls it back into 1..max level.
	/// </summary>
	int curLv = 1;

	List<Unit> TargetUnits = new List<Unit>();
	List<SkillTablesLowData.ActionInfo> SelectSkillList = new List<SkillTablesLowData.ActionInfo>();
	List<SkillTablesLowData.AwakenInfo> AwakenSkillData = new List<SkillTablesLowData.AwakenInfo>();

	System.Action<bool> callback;

	//외부 Param
	[HideInInspector]
	public uint unitid, awaken, unitGsn;
	Unit unit;
	/// <summary>
	/// CameraUpdate is true only while CameraEventUpdate is moving the camera.
	/// </summary>
	bool SkillMode, CameraUpdate;

	public GameObject _GameinfoObj;
	GameInfoBase _GameInfoBase;

	/// <summary>
	/// Start pose of the event camera and also its target when leaving skill mode; its x matches
	/// the x that Init gives ModelCenter.
	/// </summary>
	Vector3 CameraFirstPos = new Vector3(-22f, 1.3f, -30f);

	bool MyUnit = false;
	NetData.UnitData _UnitData = null;
	/// <summary>
	/// Total stats of an owned unit, set only when parameters[3] is true; when null, SetDetailData
	/// falls back to table values.
	/// </summary>
	Dictionary<AbilityType, Kpro.Attribute> ItemStat = null;

	/// <summary>
	/// Fixed key under which CreateUnit registers a temporary UnitData in NetData; Prev removes the
	/// entry with the same key.
	/// </summary>
	uint CreateunitGsn = 99999;

	/// <summary>
	/// Controller made by CreateUnit; a previous one is removed and destroyed before a new one is
	/// created.
	/// </summary>
	PlayerController syncctr = null;


	public override void Init()
	{
		base.Init();

		/*
		 * 실행하기 전에 yield return null이 포함된 코루틴들은 마지막에 붙은 이후 부터 시작한다.
		 * LateInit에서는 CreateUnit 코루틴보다 이벤트카메라가 먼저 발동되므로 늦게 동작하게 하기위해
		 * 이 부분은 Init에 적용시킨다.
		 */

		EventCamera.transform.parent = null;
		// Detached from the UI hierarchy so the model and camera live in world space. Layer 11 is
		// also applied to the unit once its model loads.
		ModelCenter.transform.parent = null;

		ModelCenter.transform.localScale = Vector3.one;
		ModelCenter.transform.localPosition = new Vector3(-22f, 0f, 0f);
		NGUITools.SetChildLayer(ModelCenter.transform, 11);

		idleAnimBtnLabel.text = LowDataMgr.GetLocale(1268).title;
		runAnimBtnLabel.text = LowDataMgr.GetLocale(1269).title;

		//처음 한번 등록
		if (_EventCamera == null)
			_EventCamera = EventCamera.GetComponent<Camera>();


		UIEventListener.Get(CloseButton).onClick = (go) =>
		{
			Immortal<UIMgr>.instance.Prev(1);
		};

		// Zero marks the pinch baseline as unset, so the next two-finger gesture starts fresh in
		// MultiTouchUpdate.
		UIEventListener.Get(ModelTouchPanel).onDragEnd = (go) =>
		{
			PrevMultiTouchDis = 0;
		};

		UIEventListener.Get(ModelTouchPanel).onDrag = (go, value) =>
		{
			if (unit == null)
				return;
			// Gestures with two or more fingers are left to pinch zoom.
			if (Input.touchCount > 1)
				return;

			// The unit was detached from ModelCenter in CreateUnit, so it copies the rotation
			// instead of inheriting it.
			ModelCenter.transform.Rotate(-Vector3.up * value.x);
			unit.transform.rotation = ModelCenter.transform.rotation;
		};
        
		UIEventListener.Get(ModeButton).onClick = (go) =>
		{
			// Prevents a toggle during a camera move or a running skill demo.
			if (CameraUpdate || SkillLive)
				return;

			SkillMode = !SkillMode;

			AnimsGroup.SetActive(!SkillMode);

			if (SkillMode)
			{
				if (unit != null)
					unit.PlayAnim(eAnimName.Anim_idle, true, 0.1f, false, false);

				ModeLabel.text = LowDataMgr.GetLocale(1270).title;
			}
			else
			{
				ModeLabel.text = LowDataMgr.GetLocale(1271).title;
				// Returns the unit to the centre when leaving skill mode, since skills can move
				// it.
				unit.transform.localPosition = ModelCenter.transform.localPosition;
			}

			SubState.SetActive(!SkillMode);
			SkillInfo.SetActive(SkillMode);
			// Stopping by name works because the coroutine is always started by its string name
			// here, so a half-finished move is replaced.
			StopCoroutine("CameraEventUpdate");
			StartCoroutine("CameraEventUpdate");
		};

		for (int i = 0; i < SkillSlotSelectSprite.Count; i++)
			SkillSlotSelectSprite[i].gameObject.SetActive(false);

		// Only registers slot handlers; no skill is used here.
		UseSkill();

		UIEventListener.Get(levelupBtn).onClick = (go) =>
		{
			curLv++;
			SetLvData();
		};
		UIEventListener.Get(leveldownBtn).onClick = (go) =>
		{
			curLv--;
			SetLvData();
		};

		UIEventListener.Get(IdleAnimBtn).onClick = (go) =>
		{
			if (unit == null)
				return;

			unit.PlayAnim(eAnimName.Anim_idle, true, 0.1f, false, false);
		};
		UIEventListener.Get(RunAnimBtn).onClick = (go) =>
		{
			if (unit == null)
				return;

			unit.PlayAnim(eAnimName.Anim_move, true, 0.1f, false, false);
		};

		// Holding a button adds repeated steps through PressLevel, on top of the single step given
		// by onClick.
		UIEventListener.Get(levelupBtn).onPress = onPressLevelupBtn;
		UIEventListener.Get(leveldownBtn).onPress = onPressLeveldownBtn;
	}

	/// <summary>
	/// Each slot gets a press handler that shows or fades the info popup and a click handler that
	/// plays the skill. The slot index comes from the GameObject name, e.g. "SkillSlotObj_5" gives
	/// idx 4, the first awakening slot, which reads AwakenSkillData[0].
	/// </summary>
	void UseSkill()
	{
		for (int i = 0; i < SkillSlot.Count; i++)
		{
			UIEventListener.Get(SkillSlot[i].gameObject).onPress = (go, type) =>
			{
				TweenAlpha TweenAlpha = SkillInfoPanel.GetComponent<TweenAlpha>();
				int idx = int.Parse(go.name.Replace("SkillSlotObj_", string.Empty)) - 1;
				if (type)
				{
					// Awakening passives place the popup further left than active skills.
					if (idx >= 4)
					{
						SkillInfoPanel.SetActive(true);
						SkillInfoPanel.transform.localPosition = new Vector3(-250f, 110f, 0f);
						TweenAlpha.from = 0;
						TweenAlpha.to = 1;

						SkillLabel.text = LowDataMgr.GetLocale(AwakenSkillData[idx - 4].name).title;
						SkillInfoLabel.text = LowDataMgr.GetLocale(AwakenSkillData[idx - 4].name).desc;
						// The description text holds %d for the passive type name and %f for the
						// factor as a percent, e.g. factorRate 0.25 becomes "25%".
						SkillInfoLabel.text = SkillInfoLabel.text.Replace("%d", LowDataMgr.GetSkillPassiveTypeName(AwakenSkillData[idx - 4].passiveType));
						SkillInfoLabel.text = SkillInfoLabel.text.Replace("%f", Mathf.Round(AwakenSkillData[idx - 4].factorRate * 100).ToString() + "%");
					}
					else
					{
						// With no locale entry, the popup is not shown or moved, but the tween
						// below still replays.
						if (LowDataMgr.GetLocale(SelectSkillList[idx].name) != null)
						{
							SkillInfoPanel.SetActive(true);
							SkillInfoPanel.transform.localPosition = new Vector3(-135f, 110f, 0f);
							TweenAlpha.from = 0;
							TweenAlpha.to = 1;

							SkillLabel.text = LowDataMgr.GetLocale(SelectSkillList[idx].name).title;
							SkillInfoLabel.text = LowDataMgr.GetLocale(SelectSkillList[idx].name).desc;
						}
					}
				}
				else
				{
					// On release the popup fades out but stays active.
					TweenAlpha.from = 1;
					TweenAlpha.to = 0;
				}

				// Only the slot that sent the event stays highlighted, on release too.
				for (int _i = 0; _i < SkillSlot.Count; _i++)
					SkillSlotSelectSprite[_i].gameObject.SetActive(SkillSlot[_i].gameObject == go);

				// Resetting first makes each press or release restart the fade from its own start
				// value.
				TweenAlpha.ResetToBeginning();
				TweenAlpha.PlayForward();
			};

			UIEventListener.Get(SkillSlot[i].gameObject).onClick = (go) =>
			{
				if (SkillLive)
					return;

				int idx = int.Parse(go.name.Replace("SkillSlotObj_", string.Empty)) - 1;

				//Awakenskill
				if (idx >= 4)
					return;

				SkillLive = true;

				unit.transform.localPosition = ModelCenter.transform.localPosition;
				// The dummy target is parented to ModelCenter, so this heals it and puts it 8
				// units in front of the centre before every run.
				TargetUnits[0].CharInfo.Hp = TargetUnits[0].CharInfo.MaxHp;
				TargetUnits[0].transform.localPosition = new Vector3(0f, 0.1f, 8f);

				// The skill controller is reset first, then the skill at this slot index is used.
				unit.SkillCtlr.ResetSkill();
				unit.UseSkill(idx);
			};
		}
	}

	public override PrevReturnType Prev()
	{
		// LateInit clears this flag; it is set back to true on close.
		SkillState.SkillCameraEvent = true;

		Immortal<NetData>.instance.RemoveUnitData(CreateunitGsn);

		ModelCenter.SetActive(false);
		EventCamera.SetActive(false);

		// Destroys the dummy targets and the preview unit, then the player controllers, the
		// character manager and the GameInfoBase component that LateInit added.
		for (int i = 0; i < TargetUnits.Count; i++)
			Destroy(TargetUnits[i].gameObject);
		TargetUnits.Clear();

		if(unit != null)
			Destroy(unit.gameObject);     


		AssetbundleLoader.ClearDisposableAssetList();

        if (G_GameInfo.GameInfo != null)
            G_GameInfo.GameInfo.AllRemovePlayerController();
        if (_GameInfoBase != null && _GameInfoBase.characterMgr != null)
        {
            Destroy(_GameInfoBase.characterMgr.gameObject);
        }
        if (_GameInfoBase != null)
            Destroy(_GameInfoBase);

		// Callback comes from parameters[2] and is told true on close.
		if (callback != null)
            callback(true);

		return PrevReturnType.Hide;
	}

	public override void LateInit()
	{
		base.LateInit();

		AnimsGroup.SetActive(true);

		// A new GameInfoBase is added on every open and destroyed in Prev.
		_GameInfoBase = _GameinfoObj.AddComponent<GameInfoBase>();
		_GameInfoBase.GameMode = GAME_MODE.SKILLTOOL;
		_GameInfoBase.NotInGame = true;
		_GameInfoBase.AutoMode = false;
		_GameInfoBase.GameLive = false;

		SkillState.SkillCameraEvent = false;
		ModelCenter.SetActive(true);
		EventCamera.SetActive(true);

		// Resets zoom to 10, the widest value MultiTouchUpdate allows.
		_EventCamera.fieldOfView = 10.0f;

		// parameters[0] is a unit table id, unless parameters[3] is true; it is then the gsn of an
		// owned unit, and the table id is read from that unit's NetData.
		unitid = (uint)parameters[0];
		awaken = (uint)parameters[1];

		if (parameters.Length > 2) callback = parameters[2] as System.Action<bool>;
		else callback = null;

		curLv = 1;

		MyUnit = false;
		_UnitData = null;
		
		if (parameters.Length > 3)
		{
			MyUnit = (bool)parameters[3];
			if (MyUnit)
			{
				unitGsn = (uint)parameters[0];
				_UnitData = Immortal<NetData>.instance.GetUnitData(unitGsn);
				unitid = _UnitData.pc_id;
				ItemStat = GK_StatGenerator.GenerateTotalStatsFromNetData(Immortal<NetData>.instance, unitGsn, 0);
				// For an owned unit, the starting level is derived from its star grade, experience
				// and transcend grade instead of 1.
				curLv = DataManager.GetUnitLevel(_UnitData.star_grade, _UnitData.pc_exp, _UnitData.pc_transcend_grade);
			}
		}

		// The name comes from grade-0 data whatever the awaken value.
		UnitLowData.GradeInfo curGradeInfo = LowDataMgr.GetUnitGradeInfo(unitid, 0);
		UnitLowData.DataInfo unitBaseInfo = LowDataMgr.GetUnitData(unitid);

		TypeSprite.spriteName = unitBaseInfo.propertyIcon;
		UIHelper.ChangeGradeSprite(StarSprite, unitBaseInfo.defaultGrade, 1.5f, awaken); 

		// Any other profession value leaves the class sprite unchanged.
		if (unitBaseInfo.profession == 1)
			ClassSprite.spriteName = "n_icon_unittype_01";
		else if (unitBaseInfo.profession == 2)
			ClassSprite.spriteName = "n_icon_unittype_03";
		else if (unitBaseInfo.profession == 3)
			ClassSprite.spriteName = "n_icon_unittype_04";

		SelectSkillList.Clear();
		// Owned units use their star grade for the skill list and slot count; other units use the
		// table's default grade.
		List<SkillTablesLowData.ActionInfo> allSkills = LowDataMgr.GetSkillActions(unitid, _UnitData != null ? _UnitData.star_grade : unitBaseInfo.defaultGrade, true);
		int maxSlotCount = LowDataMgr.GetUnitSkillSlotCount(_UnitData != null ? _UnitData.star_grade : unitBaseInfo.defaultGrade);
		if (allSkills != null)
		{
			for (int j = 0; j < 4; j++)
			{
				if (allSkills.Count > j)
				{
					SkillSlot[j].gameObject.SetActive(true);
					SelectSkillList.Add(allSkills[j]);
					SkillSlot[j].spriteName = allSkills[j].icon;

					UILabel limitLabel = LimitLabels[j];
					// Slots past the unlocked count are dimmed to alpha 100 and show the grade
					// that unlocks them, e.g. with maxSlotCount 2 the third and fourth slots are
					// locked.
					if (j + 1 > maxSlotCount)
					{
						SkillSlot[j].color = new Color32(255, 255, 255, 100);
						limitLabel.gameObject.SetActive(true);
						limitLabel.text = string.Format("{0}성이상", LowDataMgr.GetUnitSkillSlotGrade(j + 1));
					}
					else
					{
						SkillSlot[j].color = new Color32(255, 255, 255, 255);
						limitLabel.gameObject.SetActive(false);
					}
				}
				else
					SkillSlot[j].gameObject.SetActive(false);
			}
		}
		else
		{
			for (int j = 0; j < 4; j++)
				SkillSlot[j].gameObject.SetActive(false);
		}

		// Awakening passives fill slots from index 4; they are fully opaque, with the limit label
		// hidden, only when awaken is 1.
		AwakenSkillData = LowDataMgr.GetSkillPassiveData(unitid);
		for (int i = 4; i < SkillSlot.Count; i++)
		{
			int idx = i - 4;
			if (AwakenSkillData.Count > idx)
			{
				SkillSlot[i].gameObject.SetActive(true);
				SkillSlot[i].spriteName = AwakenSkillData[idx].icon;
				SkillSlot[i].color = new Color32(255, 255, 255, (byte)(awaken == 1 ? 255 : 100));
				LimitLabels[i].gameObject.SetActive(awaken == 1 ? false : true);
			}
			else SkillSlot[i].gameObject.SetActive(false); ;
		}

		for (int i = 0; i < TargetUnits.Count; i++)
			if (TargetUnits[i] != null && TargetUnits[i].gameObject != null)
				DestroyImmediate(TargetUnits[i].gameObject);

		SetItemGroup();
		SubState.SetActive(true);
		// The model appears some frames later, so the labels below are filled before the unit
		// exists.
		StartCoroutine(CreateUnit(awaken));
		NameLabel.text = LowDataMgr.GetLocale(curGradeInfo.stringId).title;        

		SetLvData();


		SkillInfo.SetActive(false);
		ModeLabel.text = LowDataMgr.GetLocale(1271).title;
		// Every open starts in the stat view.
		CameraUpdate = SkillMode = SkillLive = false;
		AnimsGroup.SetActive(!SkillMode);
	}


	/// <summary>
	/// Registers a temporary UnitData at the table's default grade, builds a single-unit
	/// PlayerSyncData with grade 6 and all four skill levels at 1, and creates the unit through the
	/// game info. It then poses the unit, camera and floor planes, spawns the target, and waits for
	/// the model to load before setting its layer and hiding its shadows.
	/// </summary>
	IEnumerator CreateUnit(uint awaken)
	{
		if (unit != null)
			Destroy(unit.gameObject);

		yield return null;
		yield return null;
		yield return null;

		if (G_GameInfo._GameInfo.BoardPanel.gameObject.layer != 13)
		{
			G_GameInfo._GameInfo.BoardPanel.gameObject.layer = 13;
		}

       
        
		if (G_GameInfo.GameInfo != null)
		{
			G_GameInfo.GameInfo.AllRemovePlayerController();
		}

        

		// This local hides the _UnitData field, so the owned unit's data stays untouched and the
		// preview is built from table values only.
		NetData.UnitData _UnitData = new NetData.UnitData();
		_UnitData.pc_gsn = CreateunitGsn;
		_UnitData.pc_id = unitid;
		_UnitData.star_grade = LowDataMgr.GetUnitData(_UnitData.pc_id).defaultGrade;
		// The entry must exist before GenerateTotalStatsFromNetData is called with the same gsn
		// below.
		Immortal<NetData>.instance.AddUnitData(_UnitData, true, false, false);

		PlayerSyncData syncdata = new PlayerSyncData();
		syncdata.TeamID = 0;

		syncdata.unitSyncDatas = new List<UnitSyncData>();
		syncdata.unitSyncDatas.Add(new UnitSyncData());
		syncdata.unitSyncDatas[0].LowID = unitid;
		syncdata.unitSyncDatas[0].AwakenType = awaken;
		syncdata.unitSyncDatas[0].TeamID = 0;
		syncdata.unitSyncDatas[0].Grade = 6;
		syncdata.unitSyncDatas[0].Stats = GK_StatGenerator.GenerateTotalStatsFromNetData(Immortal<NetData>.instance, CreateunitGsn, 0);
        syncdata.unitSyncDatas[0].SetSkillLevels(new int[] { 1, 1, 1, 1 });
        
        if (syncctr != null && syncctr.gameObject != null)
		{                  
			G_GameInfo.GameInfo.RemovePlayerController(syncctr);
			DestroyImmediate(syncctr.gameObject);                  
		}

        G_GameInfo.GameInfo.GameLive = false;
        syncctr = G_GameInfo.GameInfo.CreatePlayerController(syncdata);
		unit = syncctr.Leader.gameObject.GetComponent<Unit>();
		syncctr.Leader.IsLeader = true;
		syncctr.Leader.FSM.Enable(true);
		syncctr.Leader.SkillCtlr.UnitId = unitid;

		// Parenting, zeroing and then unparenting puts the unit at ModelCenter's position with its
		// orientation, leaving it free of the centre's later rotation.
		unit.transform.parent = ModelCenter.transform;
		unit.transform.localRotation = Quaternion.identity;
		unit.transform.localPosition = Vector3.zero;
		unit.transform.parent = null;
		ModelCenter.transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
		unit.transform.rotation = ModelCenter.transform.rotation;

		EventCamera.transform.position = CameraFirstPos;
		EventCamera.transform.rotation = Quaternion.identity;

		MapPlane.transform.position = new Vector3(ModelCenter.transform.position.x, ModelCenter.transform.position.y - 0.02f, ModelCenter.transform.position.y);
		// The second plane is placed 25 units further along z than the first.
		MapPlane2.transform.position = new Vector3(MapPlane.transform.position.x, MapPlane.transform.position.y, MapPlane.transform.position.z - -25f);

		MapPlane2.transform.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0f, 0f));

		CreateTargetObj();

		// Polls every frame until the model exists, because setting the layer earlier would miss
		// the model's child objects.
		while (true)
		{
			if (unit.Model != null && unit.Model.Main != null)
			{
				NGUITools.SetChildLayer(unit.transform, 11);

				unit.shadowGO.SetActive(false);
				(unit as Pc).ringShadow.SetActive(false);

				break;
			}

			yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// Shows the max level and refreshes every stat label for curLv, then writes attack and max HP
	/// into the live unit. An out-of-range level is corrected and the method returns without
	/// refreshing, e.g. at max 30 a press up makes curLv 31, it is set back to 30, and the labels
	/// keep showing 30.
	/// </summary>
	void SetLvData()
	{
		UnitLowData.GradeInfo baseGradeInfo = LowDataMgr.GetUnitGradeInfo(unitid, (byte)awaken);
		UnitLowData.PerLevelUpInfo baseLevelInfo = LowDataMgr.GetUnitPerLevelUpData(baseGradeInfo.perLevelUpId);
        byte maxLv = baseGradeInfo.maxLevel;

        // Owned units use their own star grade and their computed max level.
        if (MyUnit && _UnitData != null)
		{
			baseGradeInfo = LowDataMgr.GetUnitGradeData(_UnitData.pc_id, _UnitData.star_grade, awaken);
			baseLevelInfo = LowDataMgr.GetUnitPerLevelUpData(baseGradeInfo.perLevelUpId);
            maxLv = LowDataMgr.GetMaxLevel(_UnitData);
        }

        MaxLevelLabel_Value.GetComponent<UILabel>().text = maxLv.ToString();

		if (1 > curLv)
		{
			curLv = 1;
			return;
		}
		else if (maxLv < curLv)
		{
			curLv = maxLv;
			return;
		}

		curLevelLbl.text = curLv.ToString();

		SetDetailData(DamLbl, 1251);
		SetDetailData(DefLbl, 1252);
		SetDetailData(HpLbl, 1253);
		SetDetailData(CriLbl, 1254);
		SetDetailData(CriDamLbl, 1255);
		SetDetailData(RecoveryLbl, 1256);
		SetDetailData(ResistanceLbl, 1264);
		SetDetailData(AtkSpeedLbl, 1265);
		SetDetailData(MoveSpeed, 1266);
		SetDetailData(AtkRangeLbl, 1267);


		if (unit != null && unit.CharInfo != null)
		{
			// Uses curLv itself here, e.g. level 3 adds three per-level increments to the base.
			unit.CharInfo.Stats[AbilityType.Attack].Value = baseGradeInfo.atk + baseLevelInfo.atkPerLevel * curLv;
			unit.CharInfo.Stats[AbilityType.MaxHp].Value = baseGradeInfo.hp + baseLevelInfo.hpPerLevel * curLv;
		}
	}

	/// <summary>
	/// Sets the label's child "name" to the stat name and the label's text to the value chosen by
	/// localeIdx. For owned units, values come from ItemStat; otherwise from the grade table.
	/// </summary>
	void SetDetailData(UILabel label, uint localeIdx)
	{
		UnitLowData.GradeInfo g = LowDataMgr.GetUnitGradeInfo(unitid, (byte)awaken);
		UnitLowData.PerLevelUpInfo l = LowDataMgr.GetUnitPerLevelUpData(g.perLevelUpId);
		UnitLowData.AbilityInfo a = LowDataMgr.GetUnitAbilityData(unitid);

		if (MyUnit && _UnitData != null)
		{
			g = LowDataMgr.GetUnitGradeData(_UnitData.pc_id, _UnitData.star_grade, awaken);         
			l = LowDataMgr.GetUnitPerLevelUpData(g.perLevelUpId);
		}

		label.transform.FindChild("name").GetComponent<UILabel>().text = LowDataMgr.GetLocale(localeIdx).title;

		// Lowered for the switch so level 1 adds no growth, e.g. atk 100, atkPerLevel 5, curLv 3
		// gives 100 + 5 * 2 = 110. It must be restored at the end, so a return added in between
		// would leave curLv off by one.
		curLv--;
		switch (localeIdx)
		{
			case 1251:
				if (MyUnit && ItemStat != null)
				{
					float atkResult = ItemStat[AbilityType.Attack].FinalValue + l.atkPerLevel * curLv;
					// The flat total plus growth is scaled by the rate and truncated, e.g. 200
					// with AttackRate 0.1 shows 220.
					label.text = ((uint)(float)(atkResult + atkResult * ItemStat[AbilityType.AttackRate].FinalValue)).ToString();
				}
				else
					label.text = (g.atk + l.atkPerLevel * curLv).ToString();
				break;
			case 1252:
				if (MyUnit && ItemStat != null)
				{
					float defResult = ItemStat[AbilityType.Defence].FinalValue + l.defPerLevel * curLv;
					label.text = ((uint)(float)(defResult + defResult * ItemStat[AbilityType.DefenceRate].FinalValue)).ToString();
				}
				else
					label.text = (g.def + l.defPerLevel * curLv).ToString();
				break;
			case 1253:
				if (MyUnit && ItemStat != null)
				{
					float hpResult = ItemStat[AbilityType.MaxHp].FinalValue + l.hpPerLevel * curLv;
					label.text = ((uint)(float)(hpResult + hpResult * ItemStat[AbilityType.MaxHpRate].FinalValue)).ToString();
				}
				else
					label.text = (g.hp + l.hpPerLevel * curLv).ToString();
				break;
			case 1254:
				if (MyUnit && ItemStat != null)
				{
					float cri = ItemStat[AbilityType.CriticalChance].FinalValue;
					label.text = string.Format("{0:N1}%", cri * 100);
				}
				else
					label.text = string.Format("{0:N1}%", (float)g.criticalChance / 10000);
				break;
			case 1255:
				if (MyUnit && ItemStat != null)
				{
					float cri = ItemStat[AbilityType.CriticalDamageRate].FinalValue;
					label.text = string.Format("{0:N1}%", cri * 100);
				}
				else
					label.text = string.Format("{0:N1}%", (float)g.criticalDamage / 10000);
				break;
			case 1256:
				if (MyUnit && ItemStat != null)
				{
					float result = ItemStat[AbilityType.HpRegen].FinalValue;
					label.text = ((uint)result).ToString();
				}
				else 
					label.text = g.regenHp.ToString();
				break;
			case 1257:
				label.text = string.Format("{0:N1}%", (float)g.attributeAtk / 10000);
				break;
			case 1258:
				label.text = string.Format("{0:N1}%", (float)g.attributeAtk / 10000);
				break;
			case 1259:
				label.text = string.Format("{0:N1}%", (float)g.attributeAtk / 10000);
				break;
			case 1260:
				label.text = string.Format("{0:N1}%", (float)g.attributeAtk / 10000);
				break;
			case 1261:
				label.text = string.Format("{0:N1}%", (float)g.attributeAtk / 10000);
				break;
			case 1262:
				label.text = string.Format("{0:N1}%", (float)g.attributeAtk / 10000);
				break;
			case 1263:
				label.text = string.Format("{0:N1}%", (float)g.attributeAtk / 10000);
				break;
			case 1264:
				if (MyUnit && ItemStat != null)
				{
					// Table resistance in units of 10000 plus the owned unit's all-resist fraction
					// as a percent.
					label.text = string.Format("{0:N1}%", (float)g.Resistance / 10000 + ItemStat[AbilityType.AllResist].FinalValue * 100);
				}
				else 
				{
					label.text = string.Format("{0:N1}%", (float)g.Resistance / 10000);
				}
				break;
			case 1265:
				if (MyUnit && ItemStat != null)
				{
					// Bonus over the base attack speed; when the bonus is zero the rate is applied
					// to 1 instead, e.g. rate 0.2 gives (0 + 1 * 0.2) * 100 = "20.0%".
					var stat = ItemStat[AbilityType.AtkSpeed].FinalValue - a.attackSpeed;
					label.text = string.Format("{0:N1}%", (float)((stat + (stat == 0f ? 1f : stat) * ItemStat[AbilityType.AtkSpeedRate].FinalValue) * 100));
				}
				else
					label.text = string.Format("{0:N1}%", 0);
				break;
			case 1266:
				if (MyUnit && ItemStat != null)
				{
					var stat = ItemStat[AbilityType.MoveSpeed].FinalValue;
					label.text = string.Format("{0:N1}", stat);
				}
				else
					label.text = string.Format("{0:N1}", a.moveSpeed);

				break;
			case 1267:
				label.text = a.range.ToString();
				break;
		}

		curLv++;
	}

    /// <summary>
    /// Returns FinalValue for the type, or 0 when the dictionary has no such key.
    /// </summary>
    float CheckStat(Dictionary<AbilityType, Kpro.Attribute> stat, AbilityType type)
    {
        float ret = 0;

        if (stat.ContainsKey(type))
        {
            ret = stat[type].FinalValue;
        }

        return ret;
    }

    /// <summary>
    /// Spawns the dummy target only if none exists, parents it to ModelCenter, and parks it far
    /// away until skill mode brings it into view; CreateTargetReady finishes the setup once its
    /// model loads.
    /// </summary>
    void CreateTargetObj()
	{
        G_GameInfo.GameInfo.EnemyAutoMode = false;

		if (TargetUnits.Count > 0)
			return;

		GameObject obj = G_GameInfo._GameInfo.SpawnNpc(10101, eTeamType.Team2, 0, ModelCenter.transform.position + Vector3.up * 1f, Quaternion.identity, false, false);

		TargetUnits.Add(obj.GetComponent<Unit>());

		obj.transform.parent = ModelCenter.transform;
		obj.transform.localPosition = new Vector3(99999, 99999, 99999);
		obj.transform.localRotation = Quaternion.Euler(new Vector3(0f, -180f, 0f));
		TargetUnits[TargetUnits.Count - 1].StaticState(false, 0.1f);

		StartCoroutine(CreateTargetReady());
	}

	/// <summary>
	/// Waits for the newest target's model and CharInfo, then sets it to Idle with 10000 max and
	/// current HP, hides its model far away, and moves it to ModelCenter's layer so the event
	/// camera renders it.
	/// </summary>
	IEnumerator CreateTargetReady()
	{
		yield return null;

		while (true)
		{
			if (TargetUnits[TargetUnits.Count - 1].Model != null && TargetUnits[TargetUnits.Count - 1].Model.Main != null && TargetUnits[TargetUnits.Count - 1].CharInfo != null)
				break;

			yield return null;
		}

		TargetUnits[TargetUnits.Count - 1].ChangeState(UnitState.Idle);
		TargetUnits[TargetUnits.Count - 1].CharInfo.Stats[AbilityType.MaxHp].Value = 10000;
        TargetUnits[TargetUnits.Count - 1].hp = TargetUnits[TargetUnits.Count - 1].CharInfo.Hp = 10000;
        TargetUnits[TargetUnits.Count - 1].Model.Main.transform.localPosition = new Vector3(99999, 99999, 99999);
		NGUITools.SetLayer(TargetUnits[TargetUnits.Count - 1].gameObject, ModelCenter.layer);
	}

	/// <summary>
	/// Skill mode moves the camera to (-17, 21, -50) pitched 20 degrees and turns the model to 90
	/// degrees; stat mode returns to CameraFirstPos and 180 degrees and hides the targets first.
	/// Skill mode reveals the targets only after the move.
	/// </summary>
	IEnumerator CameraEventUpdate()
	{
		CameraUpdate = true;

		Vector3 TargetPos = Vector3.zero;
		Vector3 TargetRot = Vector3.zero;
		Vector3 ModelRot = new Vector3(0f, 180f, 0f);

		if (SkillMode)
		{
			ModelRot = new Vector3(0f, 90f, 0f);
			TargetPos = new Vector3(-17f, 21f, -50f);
			TargetRot = new Vector3(20f, 0f, 0f);
		}
		else
		{
			TargetPos = CameraFirstPos;
			TargetRot = new Vector3(0, 0, 0);

			for (int i = 0; i < TargetUnits.Count; i++)
				TargetUnits[i].Model.Main.transform.localPosition = new Vector3(99999, 99999, 99999);

		}

		float value = 0f;
		while (true)
		{
			// The fraction grows by 0.2 per second and is applied from the current pose each
			// frame, so motion speeds up, e.g. at 60 fps it is about 0.0033 after one frame and
			// 0.2 after one second.
			value += 0.2f * Time.deltaTime;

			EventCamera.transform.localPosition = Vector3.Slerp(EventCamera.transform.localPosition, TargetPos, value);
			EventCamera.transform.localRotation = Quaternion.Slerp(EventCamera.transform.localRotation, Quaternion.Euler(TargetRot), value);
			ModelCenter.transform.localRotation = Quaternion.Slerp(ModelCenter.transform.localRotation, Quaternion.Euler(ModelRot), value);
			unit.transform.rotation = ModelCenter.transform.rotation;

			// The loop ends when the camera is within 0.5 units of the target; rotations are not
			// checked.
			if (Vector3.Distance(EventCamera.transform.localPosition, TargetPos) < 0.5f)
				break;

			yield return null;
		}

		CameraUpdate = false;

		if (SkillMode)
		{
			for (int i = 0; i < TargetUnits.Count; i++)
			{
				TargetUnits[i].transform.localPosition = new Vector3(0f, 0.1f, 8f);
				TargetUnits[i].Model.Main.transform.localPosition = Vector3.zero;
			}
		}

		yield return null;
	}


	void Update()
    {
		if (unit == null)
			return;

		// A finished skill is detected by the unit's return to Idle; the unit is then moved back
		// to the centre.
		if (SkillLive && unit.CurrentState == UnitState.Idle)
		{
			SkillLive = false;
			unit.transform.localPosition = ModelCenter.transform.localPosition;
        }

		MultiTouchUpdate();
	}


	/// <summary>
	/// Pinch zoom by field of view. value = (previous distance - current distance) * 0.05, so
	/// closing fingers widens the view, e.g. 300 to 280 pixels adds 1. A baseline under 10 is
	/// treated as unset.
	/// </summary>
	void MultiTouchUpdate()
	{
		if (Input.touchCount < 2)
			return;

		float magnitude = (Input.GetTouch(0).position - Input.GetTouch(1).position).magnitude;
		if (PrevMultiTouchDis < 10)
		{
			PrevMultiTouchDis = magnitude;
			return;
		}
		float value = (PrevMultiTouchDis - magnitude ) * 0.05f;

		//compensation
		if (value > 4f)
		{
			PrevMultiTouchDis = magnitude;
			return;
		}

		_EventCamera.fieldOfView += value;

		// Zoom stays within 5.5 to 10.
		if (_EventCamera.fieldOfView < 5.5f)
		{
			_EventCamera.fieldOfView = 5.5f;
		}
		else if (_EventCamera.fieldOfView > 10f)
		{
			_EventCamera.fieldOfView = 10f;
		}

		PrevMultiTouchDis = magnitude;
	}



	float PrevMultiTouchDis = 0;

	/// <summary>
	/// bPressLevel is true while a level button is held; bPressLevelUp picks the step direction.
	/// </summary>
	bool bPressLevel = false;
	bool bPressLevelUp = false;
	void onPressLevelupBtn(GameObject Btn, bool bPress)
	{
		if (bPress)
		{
			bPressLevel = true;
			bPressLevelUp = true;
			StartCoroutine(PressLevel());
		}
		else
		{
			bPressLevel = false;
		}
	}
	void onPressLeveldownBtn(GameObject Btn, bool bPress)
	{
		if (bPress)
		{
			bPressLevel = true;
			bPressLevelUp = false;
			StartCoroutine(PressLevel());
		}
		else
		{
			bPressLevel = false;
		}
	}

	/// <summary>
	/// After a one-second hold, steps the level every 0.3 seconds until release clears bPressLevel.
	/// Each press starts its own coroutine.
	/// </summary>
	IEnumerator PressLevel()
	{
		yield return new WaitForSeconds(1.0f);
		while (bPressLevel)
		{
			if (bPressLevelUp)
			{
				curLv++;
				SetLvData();
			}
			else
			{
				curLv--;
				SetLvData();
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Shows the icon of the first entry in each of the six equipment lists, parsed as a uint id,
	/// then fills three set-bonus labels from the unit's set data.
	/// </summary>
	void SetItemGroup()
	{
		UnitLowData.DataInfo unitData = LowDataMgr.GetUnitData(unitid);

		if (unitData != null )
		{
			itemGroupIcon[0].spriteName = LowDataMgr.GetEquipmentData(uint.Parse(unitData.equipWeapon[0])).icon;
			itemGroupIcon[1].spriteName = LowDataMgr.GetEquipmentData(uint.Parse(unitData.equipHelmet[0])).icon;
			itemGroupIcon[2].spriteName = LowDataMgr.GetEquipmentData(uint.Parse(unitData.equipArmor[0])).icon;
			itemGroupIcon[3].spriteName = LowDataMgr.GetEquipmentData(uint.Parse(unitData.equipPants[0])).icon;
			itemGroupIcon[4].spriteName = LowDataMgr.GetEquipmentData(uint.Parse(unitData.equipGauntlet[0])).icon;
			itemGroupIcon[5].spriteName = LowDataMgr.GetEquipmentData(uint.Parse(unitData.equipShoes[0])).icon;
		}

		List<UnitLowData.EquipmentSetInfo> equipmentSetDataList = LowDataMgr.GetUnitEquipmentSet(unitData.setId, 6);
		SetSetOptionLbl(equipmentSetDataList, setoption1str, 0);
		SetSetOptionLbl(equipmentSetDataList, setoption2str, 1);
		SetSetOptionLbl(equipmentSetDataList, setoption3str, 2);
	}

	/// <summary>
	/// Ability types 101, 102 and 103 use the same attack, defense and HP names as the stat labels,
	/// with the set count and bonus value; any other type leaves the label unchanged.
	/// </summary>
	void SetSetOptionLbl(List<UnitLowData.EquipmentSetInfo> setInfo, UILabel label, int idx)
	{
		switch (setInfo[idx].abilityType)
		{
			case 101:
				label.text = string.Format("{0}세트 : {1} +{2}", setInfo[idx].count, LowDataMgr.GetLocale(1251).title, setInfo[idx].value);
				break;
			case 102:
				label.text = string.Format("{0}세트 : {1} +{2}", setInfo[idx].count, LowDataMgr.GetLocale(1252).title, setInfo[idx].value);
				break;
			case 103:
				label.text = string.Format("{0}세트 : {1} +{2}", setInfo[idx].count, LowDataMgr.GetLocale(1253).title, setInfo[idx].value);
				break;
		}
	}
}
