/*
 * Drives the in-battle HUD for a Hall of Fame PvP match, in which each side fields one fighter per
 * round from its team. Init copies both teams' unit lists into units, then builds the fighter
 * header, the bench slots, the joystick and the skill buttons, in that order. Update refreshes HP
 * bars, skill cooldowns, the round timer and the evasion cooldown every frame. When a round's
 * fighter is removed, DeleteUnit records the result, rotates both teams so the next fighter sits
 * at index 0, and redraws everything from that new front. The panel registers four HUD event
 * listeners in Init and removes the same four in OnDestroy.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class FameGamePanel : UIBasePanel
{
  private HallofFameGameInfo gameInfo = null;

  private PlayerController playerCtlr = null;
  private PlayerController targetCtlr = null;

  /// <summary>
  /// Key 0 holds the player's team and key 1 the target's team. Index 0 of each list is always the
  /// fighter currently on the field, and the later entries are the bench. UnitSlotChange keeps this
  /// true by moving the front unit to the back.
  /// </summary>
  private Dictionary<int, List<Unit>> units = new Dictionary<int, List<Unit>>();

  private Transform msgInfo = null;
  private UILabel msgLabel = null;
  public UISprite msgSkillIcon = null;
  private UIButton pauseBtn = null;
  private UIButton autoModeBtn = null;
  private UISprite autoModeFx2 = null;

  /// <summary>
  /// Index 0 of each two-element array is the player's header and index 1 is the target's, matching
  /// the keys of units.
  /// </summary>
  private UILabel[] pcLvLabel = new UILabel[2];
  private UISlider[] hpSlider = new UISlider[2];

  private UISprite[] pcIcon = new UISprite[2];
  private UISprite[] pcGrade = new UISprite[2];
  private UISprite[] pcElement = new UISprite[2];
  private UISprite[] pcType = new UISprite[2];

  private Transform controllerRoot = null;
  UnitSkillUI[] skillUIs = new UnitSkillUI[GameDefine.MaxActiveSkillCount];
  private SkillTargetingSystemUI sKillSystemUI = null;

  /// <summary>
  /// Four bench sliders per team, keyed like units. Slot j shows units[team][j + 1], because index
  /// 0 is the fighter in the header.
  /// </summary>
  private Dictionary<int, UISlider[]> unitHpSliders = new Dictionary<int, UISlider[]>();

  public UILabel TimeLabel = null;
  public UILabel TargetName = null;

  public UISprite[] WinPoint = new UISprite[3];
  public UISprite[] LosePoint = new UISprite[3];

  public UILabel MyNickNameLbl = null;
  public UILabel TargetNickNameLbl = null;

  public UILabel RoundLbl = null;

  public GameObject EvasionButton = null;
  public GameObject ChattingButton = null;
  public UISprite EvasionButtonCoolTime = null;

  public GameObject[] ResultPanel_Player;
  public GameObject[] ResultPanel_Target;

  public GameObject TimePanel;

  /// <summary>
  /// Seconds since the last dodge, counted up in Update and capped at EvasionMaxTime. Dodging is
  /// allowed only when it has reached the cap.
  /// </summary>
  public float EvasionTime = 0f;
  private float EvasionMaxTime;

  public GameObject PlayerInfo;
  public GameObject TargetInfo;

  public GameObject BackPanel;
  public UISprite[] MyBlindSprite = null;
  public UISprite[] TargetBlindSprite = null;

  private JoystickComponent Joystick = null;

  private List<GameObject> SkillButton = new List<GameObject>();

  BuffListPanel[] BuffPanel = new BuffListPanel[2];

  /// <summary>
  /// Countdown in seconds between timer label refreshes, so the label is rewritten about five times
  /// a second rather than every frame.
  /// </summary>
  float timeUpdateDelay = 0.2f;

  /// <summary>
  /// One entry per finished round in order. True means the player won that round, and
  /// SetWinPointFlag reads it to mark the round icons.
  /// </summary>
  private List<bool> WinCount = new List<bool>();

  public override void Init()
  {
    gameInfo = G_GameInfo.GameInfo as HallofFameGameInfo;

    playerCtlr = gameInfo.GetPlayerController();
    targetCtlr = gameInfo.GetEnemyPlayerController();

    // Copies the controllers' unit lists into new lists, so the slot rotation in UnitSlotChange
    // reorders only this panel's lists.
    units.Add(0, new List<Unit>());
    for (int i = 0; i < playerCtlr.Units.Count; i++)
      units[0].Add(playerCtlr.Units[i]);

    units.Add(1, new List<Unit>());
    for (int i = 0; i < targetCtlr.Units.Count; i++)
      units[1].Add(targetCtlr.Units[i]);

    autoModeBtn = Find<UIButton>("AutoModeButton");
    UILabel autoModeLabel = UIBasePanel.Find<UILabel>(autoModeBtn.transform, "Label");
    autoModeLabel.text = LowDataMgr.GetLocale(3033).title;
    autoModeFx2 = UIBasePanel.Find<UISprite>(autoModeBtn.transform, "FxSprite2");

    pauseBtn = Find<UIButton>("PauseButton");

    EventDelegate.Set(autoModeBtn.onClick, OnClickAutoMode);
    EventDelegate.Set(pauseBtn.onClick, OnClickPause);
    UIEventListener.Get(EvasionButton).onClick = OnEvasion;
    UIEventListener.Get(ChattingButton).onClick = (GameObject obj) =>
    {
      // The chat panel gets a callback that turns the joystick back on when it closes, and the
      // joystick is switched off while chat is open.
      System.Action act = () => { SetJostick(true); };
      UIMgr.Open("Chatting/ChattingPanel", act);
      SetJostick(false);
    };
    // The config value is in milliseconds. A value of 3000 gives a 3 second cooldown, and the
    // timer starts full so the first dodge is available at once.
    EvasionTime = EvasionMaxTime = (float)LowDataMgr.GetConfigValue("Unit_Dodge_CoolTime") / 1000f;

    // InitController must run before InitSkills, because InitSkills looks up the skill buttons
    // under controllerRoot, which InitController sets.
    InitPc();
    InitUnits();
    InitController();
    InitSkills();

    if (PVPGameInfo.PvpType == ePVPTYPE.HallofFame)
    {
      // PlayerPrefs.GetInt returns 0 for a missing key, so auto mode starts on unless the stored
      // value is 1.
      SetAutoMode(PlayerPrefs.GetInt("FAME_AUTOMODE") == 1 ? false : true);
    }

    msgInfo = Find<Transform>("MsgInfo");
    msgLabel = UIBasePanel.Find<UILabel>(msgInfo, "Label");
    msgInfo.gameObject.SetActive(false);
    BackPanel.SetActive(false);

    Singleton<EventListner>.instance.RegisterListner("HUD_MSG", SetMessage);
    Singleton<EventListner>.instance.RegisterListner("HUD_MSG_ICON", SetSkillIcon);

    Singleton<EventListner>.instance.RegisterListner("UseSkill_Start", SetUseSkill_Start);
    Singleton<EventListner>.instance.RegisterListner("UseSkill_End", SetUseSkill_End);

    UIMgr.EnchantPrevCall = null;
  }

  /// <summary>
  /// The back action never closes the panel. It opens the pause panel and returns Not.
  /// </summary>
  public override PrevReturnType Prev()
  {
    OnClickPause();
    return PrevReturnType.Not;
  }

  /// <summary>
  /// Every guard must pass: a full cooldown, a match that has not ended, no pending next round, and
  /// a started battle. The cooldown resets only if the player's fighter for the current round
  /// accepts the dodge.
  /// </summary>
  public void OnEvasion(GameObject go)
  {
    if (EvasionTime < EvasionMaxTime) return;
    if (HallofFameGameInfo.isGameEnd) return;
    if (HallofFameGameInfo.NextRoundReady) return;
    if (!HallofFameGameInfo.BattleStartCheck) return;

    if (gameInfo.BattleUnitDic[0][gameInfo.NowRound].SetEvasion() == false)
    {
      return;
    }

    EvasionTime = 0;
  }

  public bool OnEvasionCheck()
  {
    if (EvasionTime < EvasionMaxTime) return false;
    return true;
  }

  /// <summary>
  /// Locks the skill buttons only when the unit starting a skill is the player's leader. Buttons
  /// whose UI is disabled are skipped.
  /// </summary>
  void SetUseSkill_Start(object unit)
  {
    if (playerCtlr.Leader.GetInstanceID() == ((Unit)unit).GetInstanceID())
    {
      for (int i = 0; i < skillUIs.Length; i++)
      {
        if (false == skillUIs[i].enabled)
          continue;

        skillUIs[i].SetNotSkill(true);
      }
    }
  }

  /// <summary>
  /// Unlocks every enabled skill button, whichever unit's skill ended.
  /// </summary>
  void SetUseSkill_End(object obj)
  {
    for (int i = 0; i < skillUIs.Length; i++)
    {
      if (false == skillUIs[i].enabled)
        continue;

      skillUIs[i].SetNotSkill(false);
    }
  }

  public override void OnDestroy()
  {
    Singleton<EventListner>.instance.RemoveEvent("HUD_MSG", SetMessage);
    Singleton<EventListner>.instance.RemoveEvent("HUD_MSG_ICON", SetSkillIcon);

    Singleton<EventListner>.instance.RemoveEvent("UseSkill_Start", SetUseSkill_Start);
    Singleton<EventListner>.instance.RemoveEvent("UseSkill_End", SetUseSkill_End);

    base.OnDestroy();
  }

  /// <summary>
  /// Fills both fighter headers from units[i][0]. The child components are looked up only on the
  /// first call and cached in the arrays, so later calls after a round change just rewrite their
  /// contents.
  /// </summary>
  void InitPc()
  {
    UILabel nameLabel = null;

    for (int i = 0; i < 2; i++)
    {
      GameObject pcInfo = (i == 0) ? PlayerInfo : TargetInfo;

      if (pcLvLabel[i] == null)
      {
        pcLvLabel[i] = pcInfo.transform.FindChild("LevelLabel").GetComponent<UILabel>();
        hpSlider[i] = pcInfo.transform.FindChild("HpSlider").GetComponent<UISlider>();
        pcIcon[i] = pcInfo.transform.FindChild("Icon").GetComponent<UISprite>();
        pcGrade[i] = pcInfo.transform.FindChild("StarSprite").GetComponent<UISprite>();
        pcElement[i] = pcInfo.transform.FindChild("charBase").transform.FindChild("elementicon").GetComponent<UISprite>();
        pcType[i] = pcInfo.transform.FindChild("charBase").transform.FindChild("classicon").GetComponent<UISprite>();
      }

      nameLabel = pcInfo.transform.FindChild("NameLabel").GetComponent<UILabel>();

      // Once the round index reaches the team size, this side has no fighter to show and keeps its
      // previous header.
      if (gameInfo.NowRound >= units[i].Count)
        continue;

      Unit unit = units[i][0];

      uint resID = 0;
      byte grade = 0;
      byte awake = 0;
      byte trans = 0;

      // Player characters take their table ID, grade, awakening and transcendence from sync data.
      // NPCs take their ID and grade from their own data and have no awakening.
      if (unit.UnitType == UnitType.Unit)
      {
        resID = (unit as Pc).syncData.LowID;
        grade = (unit as Pc).syncData.Grade;
        awake = (byte)(unit as Pc).syncData.AwakenType;
        trans = (unit as Pc).syncData.Transcend;
      }
      else
      {
        resID = (unit as Npc).NpcLowID;
        grade = (unit as Npc).enemyInfo.grade;
        awake = 0;
      }

      UnitLowData.DataInfo data = LowDataMgr.GetUnitData(resID);
      UnitLowData.GradeInfo gradeInfo = LowDataMgr.GetUnitGradeInfo(resID, 0);

      Immortal<AtlasMgr>.instance.SetUnitTex(pcIcon[i], LowDataMgr.GetUnitResourceData(gradeInfo.resource).icon);
      UIHelper.ChangeSprite(pcIcon[i], LowDataMgr.GetUnitResourceData(gradeInfo.resource).icon, 1f);

      pcType[i].spriteName = MathHelper.ClassimgToSring(data.profession);

      // Maps the element property 1 to 7 onto an icon. Properties 2 and 7 share one sprite, and
      // any other value leaves the icon from the previous call unchanged.
      switch (LowDataMgr.GetUnitData(resID).property)
      {
        case 1:
          pcElement[i].spriteName = "n_icon_attribute_04";
          break;
        case 2:
          pcElement[i].spriteName = "n_icon_attribute_05";
          break;
        case 3:
          pcElement[i].spriteName = "n_icon_attribute_02";
          break;
        case 4:
          pcElement[i].spriteName = "n_icon_attribute_03";
          break;
        case 5:
          pcElement[i].spriteName = "n_icon_attribute_01";
          break;
        case 6:
          pcElement[i].spriteName = "n_icon_attribute_06";
          break;
        case 7:
          pcElement[i].spriteName = "n_icon_attribute_05";
          break;
      }

      nameLabel.text = LowDataMgr.GetLocale(gradeInfo.stringId).title;

      UnitLowData.GradeInfo gtableData = LowDataMgr.GetUnitGradeData(resID, (int)grade, (uint)awake);

      // Shows "Max" only when the level equals the max level of this unit's grade and awakening
      // row. Otherwise it shows the number.
      if (unit.CharInfo.Level == gtableData.maxLevel)
      {
        pcLvLabel[i].text = "Max";
      }
      else
      {
        pcLvLabel[i].text = unit.CharInfo.Level.ToString();
      }

      // The buff list is created on the first call and re-pointed to the new fighter afterwards,
      // so no second panel is created. The second flag is true only for the target side.
      if (null == BuffPanel[i])
      {
        BuffPanel[i] = BuffListPanel.CreatePanel(unit, pcLvLabel[i].transform.parent,
              new Vector3(-32f, -28f, 0f), new Vector3(0.5f, 0.5f, 0.5f), i == 1, 10, 5);
      }
      else
      {
        BuffPanel[i].Setup(unit, i == 1, 10, 5);
      }

      UIHelper.ChangeGradeSprite(pcGrade[i], grade, 0.6f, awake, trans);
    }
  }

  /// <summary>
  /// Fills up to four bench slots per team from the units after the front one. For example, a team
  /// of 3 shows Unit1 and Unit2 and hides Unit3 and Unit4.
  /// </summary>
  void InitUnits()
  {
    for (int teamIndex = 0; teamIndex < 2; teamIndex++)
    {

      GameObject go = teamIndex == 0 ? PlayerInfo : TargetInfo;

      if (false == unitHpSliders.ContainsKey(teamIndex))
      {
        unitHpSliders.Add(teamIndex, new UISlider[4]);
      }

      Transform groupRoot = go.transform.FindChild("UnitGroup");

      for (int i = 0; i < unitHpSliders[teamIndex].Length; i++)
      {
        Transform root = groupRoot.transform.FindChild("Unit" + (i + 1));
        root.gameObject.SetActive(i < units[teamIndex].Count - 1);

        if (root.gameObject.activeSelf == false)
        {
          continue;
        }

        Unit unit = units[teamIndex][i + 1];
        UISprite icon = UIBasePanel.Find<UISprite>(root, "Icon");
        UISlider hpSlider = UIBasePanel.Find<UISlider>(root, "HpSlider");
        UILabel nameLabel = UIBasePanel.Find<UILabel>(root, "NameLabel");
        UISprite gradeSprite = UIBasePanel.Find<UISprite>(root, "StarSprite");
        UILabel LvLabel = UIBasePanel.Find<UILabel>(root, "lvLabel");

        // Defeated bench units, those with 0 HP, are drawn grey.
        if (0 == unit.CharInfo.Hp)
        {
          icon.color = new Color32(100, 100, 100, 255);
        }
        else
        {
          icon.color = new Color32(255, 255, 255, 255);
        }

        uint resID = 0;
        byte grade = 0;
        byte awake = 0;
        byte trans = 0;

        if (unit.UnitType == UnitType.Unit)
        {
          resID = (unit as Pc).syncData.LowID;
          grade = (unit as Pc).syncData.Grade;
          awake = (byte)(unit as Pc).syncData.AwakenType;
          trans = (byte)(unit as Pc).syncData.Transcend;
        }
        else
        {
          resID = (unit as Npc).NpcLowID;
          grade = (unit as Npc).enemyInfo.grade;
          awake = 0;
        }

        UnitLowData.GradeInfo gradeInfo = LowDataMgr.GetUnitGradeInfo(resID, 0);

        Immortal<AtlasMgr>.instance.SetUnitTex(icon, LowDataMgr.GetUnitResourceData(gradeInfo.resource).icon);
        UIHelper.ChangeSprite(icon, LowDataMgr.GetUnitResourceData(gradeInfo.resource).icon, 0.53f);

        // The slider is stored only for active slots. A hidden slot keeps whatever reference an
        // earlier call stored in it.
        unitHpSliders[teamIndex][i] = hpSlider;

        UIHelper.ChangeGradeSprite(gradeSprite, grade, 0.6f, awake, trans);

        UnitLowData.GradeInfo gtableData = LowDataMgr.GetUnitGradeData(resID, (int)grade, (uint)awake);

        if (unit.CharInfo.Level == gtableData.maxLevel)
        {
          LvLabel.text = "Max";
        }
        else
        {
          LvLabel.text = unit.CharInfo.Level.ToString();
        }

        nameLabel.text = LowDataMgr.GetLocale(gradeInfo.stringId).title;
      }
    }
  }

  /// <summary>
  /// The camera always follows the player's current front unit, units[0][0], and the skill buttons
  /// are rebound to that unit. If the unit or its GameObject is gone, nothing changes.
  /// </summary>
  private void SetCameraTarget(GameObject obj)
  {
    Unit unit = units[0][0];
    if (unit == null || unit.gameObject == null)
    { return; }

    Immortal<CameraManager>.instance.Follow(unit.transform, false);

    ChangeSkillUIs(unit);
  }

  /// <summary>
  /// Adds the targeting component, which sees all the player's units. It then wraps each
  /// "SkillGroup/SkillN" button in a UnitSkillUI before binding the leader's skills.
  /// </summary>
  void InitSkills()
  {
    sKillSystemUI = gameObject.AddComponent<SkillTargetingSystemUI>();
    sKillSystemUI.allUnits = playerCtlr.Units;

    for (int i = 0; i < GameDefine.MaxActiveSkillCount; i++)
    {
      UIButton button = UIBasePanel.Find<UIButton>(controllerRoot, "SkillGroup/Skill" + (i + 1).ToString());
      UISprite icon = UIBasePanel.Find<UISprite>(button.transform, "Icon");
      UISprite cool = UIBasePanel.Find<UISprite>(button.transform, "Cooltime");
      UISprite gold = UIBasePanel.Find<UISprite>(button.transform, "goldBack");
      UILabel label = UIBasePanel.Find<UILabel>(button.transform, "Label");
      skillUIs[i] = new UnitSkillUI(sKillSystemUI, null, null, button, icon, cool, gold, label, false);
      skillUIs[i].Init();
      SkillButton.Add(button.gameObject);
    }


    ChangeSkillUIs(playerCtlr.CurLeaderUnit());
  }

  /// <summary>
  /// Rebinds every skill slot to the given unit. A slot with no skill gets null data, so a button
  /// never shows a skill from the previous fighter.
  /// </summary>
  public void ChangeSkillUIs(Unit targetUnit)
  {
    for (int i = 0; i < GameDefine.MaxActiveSkillCount; i++)
    {
      if (targetUnit.SkillCtlr.SkillList[i] == null)
      {
        skillUIs[i].SetData(sKillSystemUI, null, null);
        skillUIs[i].Init();
      }
      else
      {
        skillUIs[i].SetData(sKillSystemUI, targetUnit, targetUnit.SkillCtlr.SkillList[i]);
        skillUIs[i].Init();
      }
    }
  }

  public override void LateInit()
  {
    TargetName.text = Immortal<NetData>.instance.pvpTargetInfo.target_nickname;

    // Registers the UI camera with EasyTouch only once, and sets the layer mask to that camera's
    // layer alone. For example, layer 5 gives the mask 32.
    if (null != EasyTouch.instance && !EasyTouch.instance.nGUICameras.Contains(Immortal<UIMgr>.instance.UICamera.camera))
    {
      EasyTouch.instance.nGUICameras.Add(Immortal<UIMgr>.instance.UICamera.camera);
      EasyTouch.instance.nGUILayers.value = 1 << Immortal<UIMgr>.instance.UICamera.gameObject.layer;
      EasyTouch.instance.enabledNGuiMode = false;
    }

    // Clears the round history before the round icons are first drawn.
    WinCount.Clear();
    SetWinPointFlag();

    MyNickNameLbl.text = Immortal<NetData>.instance.Nickname;
    TargetNickNameLbl.text = Immortal<NetData>.instance.targetHonorInfo.nickname;
  }

  void Update()
  {
    UpdateHpBar();
    UpdatePcSkillStatus();

    timeUpdateDelay = timeUpdateDelay - Time.deltaTime;
    if (timeUpdateDelay <= 0.0f)
    {
      timeUpdateDelay = 0.2f;

      // Between rounds the label shows LimitTimeValue instead of LimitTime, in both cases cut down
      // to whole seconds.
      if (HallofFameGameInfo.NextRoundReady == true)
        TimeLabel.text = ((int)gameInfo.LimitTimeValue).ToString();
      else
      {
        TimeLabel.text = ((int)gameInfo.LimitTime).ToString();
      }
    }

    // While the next round is being prepared, the evasion cooldown neither advances nor redraws.
    if (true == PVPGameInfo.NextRoundReady)
      return;

    if (EvasionTime < EvasionMaxTime)
    {
      EvasionTime += Time.deltaTime;
    }
    else
    {
      EvasionTime = EvasionMaxTime;
    }
    // The overlay covers the part of the cooldown still remaining. With a 3 second cooldown and
    // 1.5 seconds passed, the fill is 0.5, and it is 0 when a dodge is ready.
    EvasionButtonCoolTime.fillAmount = 1 - (EvasionTime / EvasionMaxTime);
  }

  /// <summary>
  /// Sets each bar to HP over max HP, clamped to 0 to 1. For example, 450 of 1000 gives 0.45. The
  /// header bar is skipped when that side has no fighter for this round, and a bench bar is updated
  /// only when its slot has a stored slider.
  /// </summary>
  void UpdateHpBar()
  {
    for (int i = 0; i < 2; i++)
    {
      if (gameInfo.NowRound >= units[i].Count)
      {
        continue;
      }

      Unit unit = units[i][0];

      if (null == unit)
      {
        if (GameDefine.TestMode)
        {
          Debug.Log("unit null");
        }
      }
      else if (null == hpSlider[i])
      {
        if (GameDefine.TestMode)
        {
          Debug.Log("hpSlider[i] null");
        }
      }
      else
      {
        hpSlider[i].value = Mathf.Clamp01((float)unit.CharInfo.Hp / (float)unit.CharInfo.MaxHp);
      }
    }

    for (int i = 0; i < 2; i++)
    {
      for (int j = 0; j < unitHpSliders[i].Length; j++)
      {
        if (null != unitHpSliders[i][j])
        {
          unitHpSliders[i][j].value = Mathf.Clamp01((float)units[i][j + 1].CharInfo.Hp / (float)units[i][j + 1].CharInfo.MaxHp);
        }
      }
    }
  }

  void UpdatePcSkillStatus()
  {
    for (int i = 0; i < GameDefine.MaxActiveSkillCount; i++)
    {
      skillUIs[i].Update();
    }
  }

  /// <summary>
  /// Ends the current round. If the player's fighter still has HP, it is set to Dying. Both teams'
  /// lists are then rotated, and the skills, header, bench, round icons and camera are rebuilt from
  /// the new front units.
  /// </summary>
  public void DeleteUnit(Unit unit)
  {
    if (Immortal<CameraManager>.instance.RtsCamera == null)
    {
      return;
    }

    for (int i = 0; i < units[0].Count; i++)
    {
      if (null == units[0][i] || units[0][i].IsDie)
      {
        continue;
      }

      if (gameInfo.NowRound <= i)
      {
        break;
      }
    }

    // Only the player's side is forced into the Dying state here.
    if (units[0][0].hp > 0)
      units[0][0].CurrentState = UnitState.Dying;

    // The round result must be recorded before the slot rotation below, because both sides'
    // current fighters are read at index 0. True means the player's fighter survived and the
    // target's did not. Appending keeps index i as round i.
    WinCount.Add(units[0][0].hp > 0 && !(units[1][0].hp > 0));

    // Rotates both teams, so the next fighter of each side moves to index 0.
    UnitSlotChange(units[0][0]);
    UnitSlotChange(units[1][0]);

    ChangeSkillUIs(units[0][0]);

    InitPc();
    InitUnits();
    SetWinPointFlag();

    SetCameraTarget(units[0][0].gameObject);
  }

  /// <summary>
  /// Hands both game control and the joystick to the player's front unit. If the chat panel is
  /// already open, the joystick stays off.
  /// </summary>
  public void GameStart()
  {
    gameInfo.StartLookAndControl(units[0][0]);
    Joystick.SetControlUnit(units[0][0]);

    if (UIMgr.GetUI("Chatting/ChattingPanel") && UIMgr.GetUI("Chatting/ChattingPanel").activeSelf)
    {
      SetJostick(false);
    }
  }

  /// <summary>
  /// Shows the back panel and hides the attack button. The joystick is then turned off and given no
  /// unit to control.
  /// </summary>
  public void GameEnd()
  {
    BackPanel.SetActive(true);
    ActivateJoystick(false);
    SetJoystick(false, null);
  }

  /// <summary>
  /// The unit's TeamID picks the list, and that team's front entry is moved to the end whatever
  /// unit was passed. For example, [A, B, C] becomes [B, C, A].
  /// </summary>
  public void UnitSlotChange(Unit unit)
  {
    Unit front = units[(int)unit.TeamID][0];
    units[(int)unit.TeamID].RemoveAt(0);
    units[(int)unit.TeamID].Add(front);
  }

  /// <summary>
  /// Lights win and loss markers from the counts, so a WinCnt of 2 enables the first two win
  /// sprites. Rounds already played, those below NowRound, show their blind sprite. The loss icon
  /// appears on the player's side for rounds lost and on the target's side for rounds the player
  /// won.
  /// </summary>
  private void SetWinPointFlag()
  {
    for (int i = 0; i < WinPoint.Length; i++)
    {
      WinPoint[i].enabled = (gameInfo.WinCnt > (i)) ? true : false;
    }
    for (int i = 0; i < LosePoint.Length; i++)
    {
      LosePoint[i].enabled = (gameInfo.LoseCnt > (i)) ? true : false;
    }

    // NowRound is zero-based, so it is shown plus one.
    RoundLbl.text = string.Format("ROUND {0}", gameInfo.NowRound + 1);

    for (int i = 0; i < MyBlindSprite.Length; i++)
    {
      MyBlindSprite[i].gameObject.SetActive(gameInfo.NowRound > i);

      if (WinCount.Count > i)
      {
        MyBlindSprite[i].transform.FindChild("LoseIcon").gameObject.SetActive(!WinCount[i]);
      }
    }

    for (int i = 0; i < TargetBlindSprite.Length; i++)
    {
      TargetBlindSprite[i].gameObject.SetActive(gameInfo.NowRound > i);
      if (WinCount.Count > i)
      {
        TargetBlindSprite[i].transform.FindChild("LoseIcon").gameObject.SetActive(WinCount[i]);
      }
    }
  }

  private void OnClickAutoMode()
  {
    if (null == playerCtlr)
    {
      return;
    }

    bool state = !G_GameInfo.GameInfo.SkillAutoMode;

    SetAutoMode(state);
  }

  /// <summary>
  /// Stores 0 when GameInfo.AutoMode is true and 1 otherwise. Init reads this key back on the next
  /// start of the panel.
  /// </summary>
  public void SetAutoMode(bool state)
  {
    G_GameInfo.GameInfo.SkillAutoMode = state;
    PlayerPrefs.SetInt("FAME_AUTOMODE", G_GameInfo.GameInfo.AutoMode ? 0 : 1);
    PlayerPrefs.Save();
    autoModeFx2.gameObject.SetActive(state);

    ActivateJoystick(false);

    SetSkillButtonPos();
  }

  /// <summary>
  /// Two fixed layouts depending on AutoMode. In auto mode the four buttons sit in a row at y =
  /// -60, with x running from 250 for the first down to -80 for the fourth. Otherwise they form an
  /// arc.
  /// </summary>
  void SetSkillButtonPos()
  {
    for (int i = 0; i < SkillButton.Count; i++)
    {
      if (G_GameInfo.GameInfo.AutoMode)
      {
        if (i == 0)
          SkillButton[i].transform.localPosition = new Vector3(250, -60, 0f);
        else if (i == 1)
          SkillButton[i].transform.localPosition = new Vector3(140, -60, 0f);
        else if (i == 2)
          SkillButton[i].transform.localPosition = new Vector3(30, -60, 0f);
        else if (i == 3)
          SkillButton[i].transform.localPosition = new Vector3(-80, -60, 0f);
      }
      else
      {
        if (i == 3)
          SkillButton[i].transform.localPosition = new Vector3(25, -73, 0f);
        else if (i == 2)
          SkillButton[i].transform.localPosition = new Vector3(48, 63, 0f);
        else if (i == 1)
          SkillButton[i].transform.localPosition = new Vector3(147, 165, 0f);
        else if (i == 0)
          SkillButton[i].transform.localPosition = new Vector3(285, 195, 0f);
      }

    }
  }


  /// <summary>
  /// Unity calls this when the app is paused or resumed. Only pausing opens the pause panel.
  /// </summary>
  void OnApplicationPause(bool bPause)
  {
    if (bPause)
    {
      OnClickPause();
    }
  }

  /// <summary>
  /// Turns off the joystick and opens the pause panel with the current game mode. The panel is
  /// given a callback that turns the joystick back on.
  /// </summary>
  private void OnClickPause()
  {
    if (null == playerCtlr)
    {
      return;
    }

    SetJostick(false);

    InGamePausePanel pausePanel = UIMgr.Open("InGame/InGamePausePanel", G_GameInfo.GameMode).GetComponent<InGamePausePanel>();
    pausePanel.callOnJoystick = () => { SetJostick(true); };
  }

  /// <summary>
  /// Event payloads that are not strings are ignored. A string sets the message text and plays its
  /// tween forward.
  /// </summary>
  void SetMessage(object message)
  {
    if (false == (message is string))
    {
      return;
    }
    msgLabel.text = (string)message;
    msgInfo.GetComponent<UIPlayTween>().Play(true);
  }

  void SetSkillIcon(object message)
  {
    if (false == (message is string))
    {
      return;
    }

    msgSkillIcon.spriteName = (string)message;
  }

  /// <summary>
  /// Creates the joystick from a resource, parents it to this panel and binds it to the current
  /// leader. It starts inactive, with the attack button hidden.
  /// </summary>
  void InitController()
  {
    controllerRoot = Find<Transform>("ControllerArea");

    Joystick = ResourceMgr.InstAndGetComponent<JoystickComponent>("UI/InGame/JoystickComponent");
    Joystick.transform.SetParent(transform);
    Joystick.SetControlUnit(playerCtlr.CurLeaderUnit());
    Joystick.ActivateJoystick(false, true);

    ActivateJoystick(false);
  }

  /// <summary>
  /// While the chat panel is open, the joystick is forced off whatever was requested.
  /// </summary>
  public void SetJoystick(bool type, Unit target)
  {
    if (UIMgr.GetUI("Chatting/ChattingPanel") && UIMgr.GetUI("Chatting/ChattingPanel").activeSelf)
    {
      type = false;
    }

    Joystick.SetControlUnit(target);
    Joystick.ActivateJoystick(type, true);
  }

  public void ActivateJoystick(bool enable)
  {
    Joystick.attackBtn.gameObject.SetActive(enable);
  }


  /// <summary>
  /// Toggles the joystick without changing its unit. The attack button is hidden every time, even
  /// when the joystick is turned on.
  /// </summary>
  public void SetJostick(bool bOn)
  {
    Joystick.ActivateJoystick(bOn, true);
    ActivateJoystick(false);
  }
}
