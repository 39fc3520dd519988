/*
 * Drives a debug scene for trying a unit's attacks and skills against a target. Start creates the
 * simulation game info and registers event listeners. Update waits until that game info reports
 * IsDone, then turns off both auto modes and points the camera at the first unit of team 1; after
 * that, held keys move or fire the loaded unit. OnGUI draws four IMGUI windows whose buttons load
 * units through ModelCreate, toggle modes and cast skills. ModelCreate rebuilds the controller,
 * MainUnit, SkillGroup and SkillNames, and the skill menus and UseSkill read them together, so
 * they only stay consistent when changed through it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitSimulation : MonoBehaviour
{
    /// <summary>
    /// Static list that OnGUI shows one label per entry; Start replaces it with an empty list on
    /// each scene start.
    /// </summary>
    public static List<string> UseSkillNames;
    private BuffListPanel _BuffListPanel;
    private SkillInfoPanel _SkillInfoPanel;
    private string grade;
    private SkillTablesLowData.AbilityInfo SelectSkillAbility;
    private SkillTablesLowData.ActionInfo _ActionInfo;

    /// <summary>
    /// Level applied to all four skill slots; the top-menu button cycles it through 0 to 4.
    /// </summary>
    private byte SkillLevel;

    private Unit     MainUnit;
    private PlayerController syncctr;
    NetData.SkillDataGrop SkillGroup;
    private uint SelectUnitIdx;

    /// <summary>
    /// One-shot flag so the post-load setup in Update runs exactly once, on the first frame after
    /// SimulationGameInfo.IsDone.
    /// </summary>
    private bool FirstCheck = true;
    private string UnitAddInputStr = string.Empty;
    private List<string> SkillLevelInfoStr = new List<string>();
    private List<string> SkillStstusInfoStr = new List<string>();
    private List<string> SkillNames = new List<string>();

    void Start()
    {
        // The scene's game info: it loads the tables and puts the target on the field.
        new GameObject("SimulationGameInfo").AddComponent<SimulationGameInfo>();
        UseSkillNames = new List<string>();

        SetupMainCamera();
        // Forces the effect-sound option on each time the scene starts, overriding any saved
        // setting.
        PlayerPrefs.SetString(eGameOption.FxSound.ToString(), "True");
        _SkillInfoPanel = UIMgr.Open("SkillInfoPanel", 0u).GetComponent<SkillInfoPanel>();
        Singleton<EventListner>.instance.RegisterListner("SetSkillStatus",  UseSkillStatus);
        // Restores the camera-event toggle that the top menu saves under the same PlayerPrefs key;
        // a missing key reads as 0, meaning off.
        SkillState.SkillCameraEvent = PlayerPrefs.GetInt("Simulation_SkillCameraEvent") == 1 ? true : false;
        Singleton<EventListner>.instance.RegisterListner("UseSkillAbility", UseSkillAbility);
    }
    public void SetupMainCamera(bool isSingle = true, GAME_MODE mode = GAME_MODE.SINGLE)
    {
        // Without a main camera nothing is configured, not even the RPG camera mode.
        if (null == Immortal<CameraManager>.instance.mainCamera)
            return;

        Immortal<CameraManager>.instance.EnableRPGCamera(isSingle);
        if ( isSingle )
        {
            RtsCamera camCtr            = Immortal<CameraManager>.instance.RtsCamera;
            camCtr.Distance             = 16f;   //Distance ( 멀리서 볼지, 가까이서 볼지 )
            camCtr.Smoothing            = true;
            camCtr.Rotation             = -150f; //Rotation ( 화면 회전 )
            camCtr.Tilt                 = 36f;   //Tilt     ( 화면 각도 )
            camCtr.LookAtHeightOffset    = 1f;     //무시 (그냥 적당히..)
            camCtr.MoveDampening        = 10f;     //무시 (그냥 적당히...)
            camCtr.RotationDampening    = 5f;     //무시 (그냥 적당히..)

            // The PVP rotation override only happens in single mode, because the whole RtsCamera
            // block is skipped otherwise.
            if ( mode == GAME_MODE.PVP )
            {
                camCtr.Rotation = -160f;
            }
        }

        Camera cam                  = Immortal<CameraManager>.instance.mainCamera;
        // The background takes the fog colour; in single mode the far plane ends where the fog
        // ends, so clipped space blends into the fog. Otherwise it is fixed at 1000.
        cam.backgroundColor         = RenderSettings.fogColor;    
        cam.farClipPlane            = isSingle ? RenderSettings.fogEndDistance : 1000.0f;
    }
    void Update()
    {

        if (FirstCheck)
        {
            if (SimulationGameInfo.IsDone)
            {
                FirstCheck = false;
                G_GameInfo.GameInfo.AutoMode = false;
                G_GameInfo.GameInfo.EnemyAutoMode = false;
                // Team 1's first unit is the target placed by the simulation game info; the camera
                // follows it until a unit is loaded.
                Immortal<CameraManager>.instance.RtsCamera.Follow(G_GameInfo.GameInfo.characterMgr.allTeamDic[1][0].transform, false);
            }
        }

        // Keys only drive the unit in manual mode. Each branch returns, so at most one action runs
        // per frame, and a held movement key blocks the attack and skill keys.
        if (null != MainUnit && G_GameInfo.GameInfo.AutoMode == false)
        {
            float speed = 0.5f ;
            // Diagonal combinations are tested before single keys, since the single-key checks
            // would otherwise catch them first.
            if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.A))
            {
                // W plus A sums the W vector (-0.5,0,-1) and the A vector (1,0,-0.5) into
                // (0.5,0,-1.5), which becomes a step of (0.25,0,-0.75) after multiplying by speed
                // 0.5.
                var moveForward = (-Vector3.forward + Vector3.left * 0.5f) + (Vector3.right + -Vector3.forward * 0.5f);
                MainUnit.MovePosition(MainUnit.transform.position + moveForward * speed, 1.0f, false);
                return;
            }
            if (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.D))
            {
                var moveForward = (-Vector3.forward + Vector3.left * 0.5f) + (Vector3.left + Vector3.forward * 0.5f);
                MainUnit.MovePosition(MainUnit.transform.position + moveForward * speed, 1.0f, false);
                return;
            }
            if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.A))
            {
                var moveForward = (Vector3.forward + Vector3.right * 0.5f) + (Vector3.right + -Vector3.forward * 0.5f);
                MainUnit.MovePosition(MainUnit.transform.position + moveForward * speed, 1.0f, false);
                return;
            }
            if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.D))
            {
                var moveForward = (Vector3.forward + Vector3.right * 0.5f) + (Vector3.left + Vector3.forward * 0.5f);
                MainUnit.MovePosition(MainUnit.transform.position + moveForward * speed, 1.0f, false);
                return;
            }
            if (Input.GetKey(KeyCode.A))
            {
                var moveForward = Vector3.right + -Vector3.forward * 0.5f;
                MainUnit.MovePosition(MainUnit.transform.position + moveForward * speed, 1.0f, false);
                return;
            }
            if (Input.GetKey(KeyCode.D))
            {
                var moveForward = Vector3.left + Vector3.forward * 0.5f;
                MainUnit.MovePosition(MainUnit.transform.position + moveForward * speed, 1.0f, false);
                return;
            }
            if (Input.GetKey(KeyCode.W))
            {
                // W alone gives (-0.5,0,-1) times 0.5, a step of (-0.25,0,-0.5) each frame the key
                // is held.
                var moveForward = -Vector3.forward + Vector3.left * 0.5f;
                MainUnit.MovePosition(MainUnit.transform.position + moveForward * speed, 1.0f, false);

                return;
            }
            if (Input.GetKey(KeyCode.S))
            {
                var moveForward = Vector3.forward + Vector3.right * 0.5f;
                MainUnit.MovePosition(MainUnit.transform.position + moveForward * speed, 1.0f, false);
                return;
            }
            // Attack and skill keys use GetKeyDown, so each press fires once instead of every
            // frame while held.
            if (Input.GetKeyDown(KeyCode.J))
            {
                MainUnit.ManualAttack();
                return;
            }
            if (Input.GetKeyDown(KeyCode.U))
            {
                UseSkill(0);
                return;
            }
            if (Input.GetKeyDown(KeyCode.I))
            {
                UseSkill(1);
                return;
            }
            if (Input.GetKeyDown(KeyCode.O))
            {
                UseSkill(2);
                return;
            }
            if (Input.GetKeyDown(KeyCode.P))
            {
                UseSkill(3);
                return;
            }
        }        
    }

    /// <summary>
    /// Maps a key slot to the skill whose table skillIdx is one higher: U passes 0 and matches
    /// skillIdx 1. Every ActionDic entry with that skillIdx zeroes the slot's cooldown and casts
    /// it, so the skill can fire even while cooling down.
    /// </summary>
    private void UseSkill(uint idx)
    {
        if (null == SkillGroup)
            return;
        foreach (var item in SkillGroup.ActionDic)
        {
            if (item.Value.skillIdx == idx +1)
            {
                MainUnit.SkillCtlr.SkillList[idx].CoolTime = 0f;
                MainUnit.UseSkill((int)idx);
            }
        }
    }

    void OnGUI()
    {
        if (!SimulationGameInfo.IsDone)
        {
            return;
        }
        // Offsets from a 1280x720 layout: at 1920x1080, x is 640 and y is 360, so the top menu
        // widens to 1900 and the skill window grows to 990 tall.
        float x = Screen.width - 1280;
        float y = Screen.height - 720;
        // Window ids 10, 20, 30 and 40 must stay distinct for IMGUI to keep the windows apart.
        GUI.Window(10, new Rect(5, Screen.height - Screen.height + 5, 1260 + x, 70f), _TopMenu, "MENU");
        GUI.Window(20, new Rect(Screen.width - 217, Screen.height - Screen.height + 80, 200f, 630f + y), _SkillMenu, "SKILL");
        GUI.Window(30, new Rect(235, Screen.height - 130, 820f + x, 120f), _InfoMenu, "Info");
        GUI.Window(40, new Rect(235, Screen.height - 255, 820f + x, 120f), _SkillStstusMenu, "Status");

        GUI.TextArea(new Rect(10, (Screen.height - 130), 220, 30), "키보드 단축키(수동모드만 적용)");
        GUI.TextArea(new Rect(10, (Screen.height - 100), 220, 30), "이동(W,A,S,D)");
        GUI.TextArea(new Rect(10, (Screen.height - 70), 220, 30), "일반공격(J)");
        if (GUI.Button(new Rect(10, (Screen.height-40), 220, 30), "스킬공격(U,I,O,P)"))
        {
            // Each click of this button adds 0.2 to MainUnit's attack speed, and the increases
            // accumulate.
            MainUnit.CharInfo.Stats[AbilityType.AtkSpeed].Value = MainUnit.CharInfo.Stats[AbilityType.AtkSpeed].Value + 0.2f;
        }

        if (null != UseSkillNames)
        {
            GUI.Label(new Rect(300, 140, 200, 25), "사용 스킬 이펙트 리스트");
            for (int i = 0; i < UseSkillNames.Count; i++)
            {
                GUI.Label(new Rect(300, 160 + (i *20), 200, 25), UseSkillNames[i]);
            }
        }
        GUI.Label(new Rect(550, 140, 200, 25), "기본 GRADE : "+grade);

    }

    private void UseSkillAbility(object _ability)
    {
        // The event payload must be an AbilityInfo; the cast fails for any other type.
        SelectSkillAbility = (SkillTablesLowData.AbilityInfo)_ability;
        _ActionInfo = null;

        // Entries with skillIdx 0 get no action lookup; the skill menu lists those same entries as
        // combo buttons rather than skills.
        if (SelectSkillAbility.skillIdx != 0)
            _ActionInfo = LowDataMgr.GetSkillAction(SelectSkillAbility.unitIdx, (int)SelectSkillAbility.skillIdx );
    }


    private void _TopMenu(int id)
    {
        UnitAddInputStr = GUI.TextField(new Rect(5, 20, 80, 45), UnitAddInputStr);
        uint input;
        if (GUI.Button(new Rect(85, 20, 52, 45), "LOAD"))
        {
            // Text that is not a valid unsigned integer, including negative numbers, is ignored
            // and loads nothing.
            if (uint.TryParse(UnitAddInputStr, out input))
            {
                ModelCreate(input);
                UIMgr.Open("SkillInfoPanel", input);
                _SkillInfoPanel.SetPos(new Vector3(-480, 25, 0));
            }
        }

        if (GUI.Button(new Rect(140, 20, 45, 45), ">>"))
        {
            // Browsing never goes below index 100. It loads the first key in the dictionary's
            // enumeration order that is larger than the current index, and ModelCreate stores that
            // key, so repeated presses advance. If no key is larger, nothing happens.
            if (SelectUnitIdx < 100)
            {
                SelectUnitIdx = 100;
            }
            foreach (var item in LowDataMgr.UnitDataDic)
            {
                if (item.Key > SelectUnitIdx)
                {
                    UnitAddInputStr = item.Key.ToString();
                    ModelCreate(item.Key);
                    UIMgr.Open("SkillInfoPanel", item.Key);
                    _SkillInfoPanel.SetPos(new Vector3(-480, 25, 0));
                    break;
                }
            }
        }

        if (GUI.Button(new Rect(190, 20, 180, 45), "UNIT AUTOMODE : " + G_GameInfo.GameInfo.AutoMode))
        {
            G_GameInfo.GameInfo.AutoMode = !G_GameInfo.GameInfo.AutoMode;
            // Turning auto mode off puts the unit in Idle, so it stops acting and waits for the
            // keys that Update only reads in manual mode.
            if (G_GameInfo.GameInfo.AutoMode == false && MainUnit != null)
            {
                MainUnit.ChangeState(UnitState.Idle);
            }
        }

        if (GUI.Button(new Rect(380, 20, 180, 45), "ENEMY AUTOMODE : " + G_GameInfo.GameInfo.EnemyAutoMode))
        {
            G_GameInfo.GameInfo.EnemyAutoMode = !G_GameInfo.GameInfo.EnemyAutoMode;
            // Same idle reset for the target when enemy auto mode is switched off.
            if (G_GameInfo.GameInfo.EnemyAutoMode == false && G_GameInfo.GameInfo.characterMgr.allTeamDic[1][0] != null)
            {
                G_GameInfo.GameInfo.characterMgr.allTeamDic[1][0].ChangeState(UnitState.Idle);
            }
        }
        if (GUI.Button(new Rect(580, 20, 180, 45), "CameraEvent : " + SkillState.SkillCameraEvent))
        {
            // The toggle is refused while the unit is in SkillState, so a running skill never sees
            // the camera setting change. Accepted changes are saved for the next Start.
            if (MainUnit == null || (MainUnit.FSM.Current() is SkillState) == false)
            {
                SkillState.SkillCameraEvent = !SkillState.SkillCameraEvent;
                PlayerPrefs.SetInt("Simulation_SkillCameraEvent", SkillState.SkillCameraEvent ? 1 : 0);
            }
            else
            {
                Immortal<UIMgr>.instance.OpenToastPanel("Not Change");
            }
            
        }

        if (GUI.Button(new Rect(800, 20, 150, 45), "SkillLevel " + SkillLevel.ToString()))
        {
            // Cycles 0,1,2,3,4 and then back to 0: raising 4 to 5 triggers the reset.
            SkillLevel++;
            if (SkillLevel > 4)
            {
                SkillLevel = 0;
            }
            if (null != syncctr)
                (syncctr.Leader as Pc).syncData.SetSkillLevels(new int[] { SkillLevel, SkillLevel, SkillLevel, SkillLevel });
        }
        if (GUI.Button(new Rect(1000, 20, 150, 45), "Test"))
        {
            // Spawns a projectile at this object's transform with an empty callback.
            G_GameInfo.SpawnProjectTile("Fx_heillow_skill_02_01_P", transform, (GameObject go) =>
            {

            });
        }
    }
    private void _SkillMenu(int idx)
    {
        if (null == MainUnit)
            return;
        float height = 50;
        if (null != SkillGroup)
        {
            GUI.Button(new Rect(5, 25, 190, height / 2), "=== 평타 리스트 ===");
            int i = 0;
            // i counts skillIdx-0 entries across all lists and becomes CurCombo, while the label
            // uses j+1, the position within one list. Lists [0,0] and [0] give labels 1,2,1 and
            // combos 0,1,2.
            foreach (var item in SkillGroup.AbilityDic)
            {
                for (int j = 0; j < item.Value.Count; j++)
                {
                    if (item.Value[j].skillIdx == 0)
                    {
                        if (GUI.Button(new Rect(5, 50 + i * height, 190, height), (j + 1).ToString() + "번평타"))
                        {
                            MainUnit.CurCombo = i;
                            MainUnit.ManualAttack();
                        }
                        i++;
                    }
                }
            }
            i = 0;
            GUI.Button(new Rect(5, 275, 190, height / 2), "=== 스킬 리스트 ===");
            // i indexes both SkillNames and SkillList; SkillNames is built in ModelCreate from
            // this same ActionDic, so names line up with entries.
            foreach (var item in SkillGroup.ActionDic)
            {
                if (GUI.Button(new Rect(5, 300 + i * height, 190, height), SkillNames[i] + "(Cam " + item.Value.camera.ToString() + ")"))
                {
                    if (MainUnit.SkillCtlr.SkillList[i] == null)
                    {
                        Debug.Log("해당 스킬이 없습니다");
                        continue;
                    }
                    MainUnit.SkillCtlr.SkillList[i].CoolTime = 0f;
                    MainUnit.UseSkill(i);
                    // Both panels are cleared so they show only the skill just cast;
                    // UseSkillStatus refills the status list as events arrive.
                    SkillStstusInfoStr.Clear();
                    SkillLevelInfoStr.Clear();
                    // Skill numbers in the level table start at 1, hence i + 1.
                    var skillLevelInfo = LowDataMgr.GetSkillLevelData(SelectUnitIdx, (uint)(i + 1));
                    for (int j = 0; j < skillLevelInfo.Count; j++)
                    {
                        // factorType 1 rows show radius, target count and cooldown; every other
                        // factorType shows duration and success rate instead.
                        if (skillLevelInfo[j].factorType == 1)
                        {
                            SkillLevelInfoStr.Add("(공격형) 스킬레벨 : " + skillLevelInfo[j].skillLevel + " , 증가 범위 : " + skillLevelInfo[j].radius + " , 증가 타겟수 : " + skillLevelInfo[j].targetCount + " , 증가 Rate : " + skillLevelInfo[j].factorRate + " , 감소 쿨타임 "+ skillLevelInfo[j].cooltime);
                        }
                        else
                        {
                            SkillLevelInfoStr.Add("(공격형) 스킬레벨 : " + skillLevelInfo[j].skillLevel + " , 증가 Rate : " + skillLevelInfo[j].factorRate + " , 증가 유지시간 " + skillLevelInfo[j].durationTime + " , 증가 성공률 "+ skillLevelInfo[j].rate);
                        }
                    }
                }
                i++;
            }
        }
    }

    private void _InfoMenu(int idx)
    {
        GUI.Label(new Rect(10, 18, 800, 20), "<color=yellow>//< 스킬 레벨 정보</color>");
        for (int i = 0; i < SkillLevelInfoStr.Count; i++)
        {
            // Rows are 18 pixels apart, starting one row below the header label at y 18.
            GUI.Label(new Rect(10, 18 + ((i + 1) * 18), 800, 20), "<color=yellow>"+ SkillLevelInfoStr[i]+"</color>");
        }
    }
    private void _SkillStstusMenu(int idx)
    {
        for (int i = 0; i < SkillStstusInfoStr.Count; i++)
        {
            GUI.Label(new Rect(10, 18 + ((i +1) * 18), 800, 20), SkillStstusInfoStr[i]);
        }
    }


    /// <summary>
    /// The first argument must be a boxed byte, since unboxing to byte fails for any other boxed
    /// type. A value of 0 colours the line yellow; any other value colours it red.
    /// </summary>
    private void UseSkillStatus(object obj, object obj2)
    {
        string str = string.Empty;
        if ((byte)obj == 0)
        {
            str = "<color=yellow>";
        }
        else
        {
            str = "<color=red>";
        }
        str += (string)obj2;
        str += "</color>";
        SkillStstusInfoStr.Add(str);
    }


    void ModelCreate(uint idx)
    {
        // An unknown index only logs and shows a popup, leaving the current unit, grade and skills
        // untouched.
        if (LowDataMgr.GetUnitData(idx) == null)
        {
            Debug.Log("해당 유닛 데이터가 존재하지 않습니다");
            Immortal<UIMgr>.instance.OpenPopup("해당 유닛 데이터가 존재하지 않습니다");
            return;
        }
        // Stored for the grade label drawn in OnGUI.
        this.grade = LowDataMgr.GetUnitData(idx).defaultGrade.ToString();
        SelectUnitIdx = idx;
        if ( null != MainUnit)
        {
            // The old unit is removed immediately so it is gone before the new controller is
            // created in the same frame.
            DestroyImmediate(MainUnit.gameObject);
        }
        SoundHelper.PlaySfxSound(LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeInfo(SelectUnitIdx, 0).resource).seVoiceTag, 5);

        if (null != G_GameInfo.GameInfo)
            G_GameInfo.GameInfo.AllRemovePlayerController();

        NetData.UnitData unitdata = new NetData.UnitData();
        unitdata.pc_gsn = idx;
        unitdata.pc_id = idx;
        unitdata.star_grade = LowDataMgr.GetUnitData(unitdata.pc_id).defaultGrade;

        // Registers the unit in NetData first, because the stat generator below builds stats from
        // NetData for this LowID.
        Immortal<NetData>.instance.AddUnitData(unitdata, true);

        PlayerSyncData playerData = new PlayerSyncData();
        playerData.TeamID = 0;
        playerData.unitSyncDatas = new List<UnitSyncData>();
        playerData.unitSyncDatas.Add(new UnitSyncData());
        playerData.unitSyncDatas[0].LowID = idx;
        playerData.unitSyncDatas[0].TeamID = 0;
        // Grade 6 matches the grade used to fetch SkillGroup below, so the skill menus describe
        // the skills this unit was built with.
        playerData.unitSyncDatas[0].Grade = 6;
        playerData.unitSyncDatas[0].Stats = GK_StatGenerator.GenerateTotalStatsFromNetData(Immortal<NetData>.instance, playerData.unitSyncDatas[0].LowID, 0, false, false);
        playerData.unitSyncDatas[0].SetSkillLevels(new int[] { SkillLevel, SkillLevel, SkillLevel, SkillLevel });

        // AllRemovePlayerController runs first; this then removes and destroys the previous
        // controller's object if it still exists.
        if (null !=syncctr && null != syncctr.gameObject)
        {
            G_GameInfo.GameInfo.RemovePlayerController(syncctr);
            DestroyImmediate(syncctr.gameObject);
        }
        G_GameInfo.GameInfo.GameLive = false;
        syncctr = G_GameInfo.GameInfo.CreatePlayerController(playerData);
        // MainUnit, SkillGroup and SkillNames are rebuilt together here; the menus, key handling
        // and UseSkill assume they belong to the same unit.
        MainUnit = syncctr.Leader.gameObject.GetComponent<Unit>();
        syncctr.Leader.IsLeader = true;
        
        syncctr.Leader.FSM.Enable(true);
        syncctr.Leader.SkillCtlr.UnitId = idx;
        // Adds 100000 to max HP on top of the generated stats.
        syncctr.Leader.CharInfo.Stats[AbilityType.MaxHp].Value = syncctr.Leader.CharInfo.Stats[AbilityType.MaxHp].Value + 100000f;
        Immortal<CameraManager>.instance.Follow(MainUnit.transform, false);
        SkillNames.Clear();
        SkillGroup = LowDataMgr.GetSkillDataGrop(idx, 6);
        if (null != SkillGroup)
        {
            foreach (var item in SkillGroup.ActionDic)
            {
                // SkillNames follows ActionDic enumeration order, which is the order the skill
                // menu uses when indexing it.
                SkillNames.Add(LowDataMgr.GetLocale(item.Value.name).title);
            }
        }


        if (_BuffListPanel != null)
        {
            // Only one buff panel exists at a time, attached to the skill info panel and tracking
            // the current MainUnit.
            DestroyImmediate(_BuffListPanel.gameObject);
        }
        _BuffListPanel = BuffListPanel.CreatePanel(MainUnit, this._SkillInfoPanel.transform, new Vector3(-370, 240, 0), Vector3.one * 0.8f, false, 10, 5);

        // Every team 1 unit is reset to defence 500, moved to (0,0,24) and put in Idle, so each
        // load starts from the same target setup.
        for (int i = 0; i < G_GameInfo.GameInfo.characterMgr.allTeamDic[1].Count; i++)
        {
            G_GameInfo.GameInfo.characterMgr.allTeamDic[1][i].CharInfo.Stats[AbilityType.Defence].Value = 500;
            G_GameInfo.GameInfo.characterMgr.allTeamDic[1][i].transform.position = new Vector3(0f,0f,24f);
            G_GameInfo.GameInfo.characterMgr.allTeamDic[1][i].FSM.Enable(UnitState.Idle);
            G_GameInfo.GameInfo.characterMgr.allTeamDic[1][i].ChangeState(UnitState.Idle);
        }
    }
}
