/*
 * Creates, shows and removes the town's building objects from server build records, both for the
 * player's own town and for a friend's town. BuildAll and FriendInfoBuild hide every tracked
 * building, count the records that qualify, then reuse or load one object per qualifying record,
 * and each reuse or finished load reports through CallSuccess. When the reports match the count, a
 * coroutine waits for the map load flag, sets up the camera and panels, and sets IsLoadSuccess.
 * CreateBuildDic, keyed by building id, is the shared record of spawned objects that ReSet,
 * DemolishAll and SetBuildActive act on.
 */
#pragma warning disable 618
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using TinyJSON;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

public class StructureMgr : Singleton<StructureMgr, StructureBase>
{

    /// <summary>
    /// Only the member count of this enum is used here. BuildAll and NewCreateBuild loop from 1 to
    /// count minus one, so with twenty members the names Event_Position_1 through Event_Position_19
    /// are looked up.
    /// </summary>
    public enum NAVEVENTPOSTYPE
    {
        Event_Position_1,
        Event_Position_2,
        Event_Position_003,
        Event_Position_004,
        Event_Position_005,
        Event_Position_006,
        Event_Position_007,
        Event_Position_008,
        Event_Position_009,
        Event_Position_010,
        Event_Position_011,
        Event_Position_012,
        Event_Position_013,
        Event_Position_014,
        Event_Position_015,
        Event_Position_016,
        Event_Position_017,
        Event_Position_018,
        Event_Position_019,
        Event_Position_020,
    }

    /// <summary>
    /// Local positions of scene markers keyed by object name, filled by AddEventNavPos, with each
    /// name stored at most once.
    /// </summary>
    public Dictionary<string, Vector3> EventNavPosDic = new Dictionary<string, Vector3>();

    public Dictionary<string, Transform> EffectDic = new Dictionary<string, Transform>();

    [HideInInspector]
    public Transform[] SummonPosTr = new Transform[4];

    [HideInInspector]
    public SpawnPool UIEffectPool;

    [HideInInspector]
    public Transform SummonPosCenter;

    [HideInInspector]
    public Transform MixCenterPosTr;

    /// <summary>
    /// CameraRectSet clears this after the first town entry. While it is true, SuccessUpdate runs
    /// the camera intro instead of restoring the saved camera pose.
    /// </summary>
    public bool bFriststart = true;

    public GameObject DummyUnitObj;
    /// <summary>
    /// BuildAll sets this to false when it starts, and it becomes true at the end of either
    /// completion coroutine.
    /// </summary>
    public bool IsLoadSuccess;

    #region 타운 내 건물 생성에 관련된 부분

    /// <summary>
    /// Chooses which completion coroutine CallSuccess starts: SuccessUpdate while true,
    /// SuccessUpdate_Friend once the first pass has completed. Only ReSet sets it back to true.
    /// </summary>
    private bool firstLoad = true;

    /// <summary>
    /// Camera pose captured after the first intro in CameraRectSet and restored by SuccessUpdate on
    /// later loads.
    /// </summary>
    private Vector3 CameraFirstPos;
    private Quaternion CameraFirstQua;

    /// <summary>
    /// Spawned buildings keyed by building id. BuildStructure adds an entry only when the id is not
    /// already present.
    /// </summary>
    public Dictionary<uint, BuildData> CreateBuildDic = new Dictionary<uint, BuildData>();

    /// <summary>
    /// Groups a spawned building's object, its StructureBase and its BoxCollider. The collider is
    /// null when the prefab has none.
    /// </summary>
    public class BuildData
    {
        public GameObject obj = null;
        public StructureBase _base = null;
        public BoxCollider collider = null;

        public BuildData()
        {
        }

        public void SetActive(bool type)
        {
            obj.SetActive(type);
        }

        public void SetData(NetData.BuildInfo info, uint subid)
        {
            _base.Init(info, subid);
        }
    }

    /// <summary>
    /// Expected and received completion reports for the current build pass. BuildAll and
    /// FriendInfoBuild reset both to zero before counting.
    /// </summary>
    int totalcount = 0;
    int curcount = 0;

    //총 콜백을 부른 건수 증가
    void CallSuccess()
    {
        // The equality test fires only on the report that makes curcount equal totalcount. With
        // totalcount 3, the third call starts a coroutine and a fourth would not. If nothing
        // qualifies, CallSuccess is never called and no coroutine starts.
        curcount++;

        if (totalcount == curcount)
        {
            if (firstLoad)
            {
                new Task(SuccessUpdate());
                firstLoad = false;
            }
            else
            {
                new Task(SuccessUpdate_Friend());
            }
        }
    }

    public void ReSet()
    {
        // Restoring firstLoad makes the next completed pass take the SuccessUpdate path again.
        // Objects are destroyed immediately rather than at frame end, and the counters are left
        // unchanged.
        firstLoad = true;

        foreach (KeyValuePair<uint, BuildData> pair in CreateBuildDic)
        {
            if (pair.Value == null || pair.Value.obj == null)
                continue;

            DestroyImmediate(pair.Value.obj);
        }

        CreateBuildDic.Clear();
    }

    IEnumerator SuccessUpdate_Friend()
    {
        // Polls each frame until the map load flag is set, then waits half a second before marking
        // the load done. Unlike SuccessUpdate, it does not touch the camera, the town panels or
        // CompleteBuildAll.
        while (true)
        {
            if (TownState.IsMapLoad)
                break;

            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        IsLoadSuccess = true;

        Immortal<SceneManager>.instance.ShowLoadingTipPanel(false);

    }
    /// <summary>
    /// 타운에서 건물을 모두 생성하고 이를 종합하여 타운 설정을 끝냄
    /// 씬을 로드하여 건물을 생성하기 때문에 보통은 처음 한번만 실행됨
    /// </summary>
    /// <returns></returns>
    IEnumerator SuccessUpdate()
    {
        // Polls once per frame until the map load flag is set; nothing below runs before that.
        while (true)
        {
            if (TownState.IsMapLoad)
                break;

            yield return null;
        }

        UIMgr.GetUI("VillagePanel").SetActive(false);
        UIMgr.GetUI("AssetInfoPanel").SetActive(false);

        BuildingBoardPanel.Instance.AllActive(false);

        yield return new WaitForSeconds(1f);

        if (!SceneManager.LobbyActionEventCheck)
        {
            Immortal<SceneManager>.instance.ShowLoadingTipPanel(false);
        }

        // On the first entry, the camera moves toward the Build_Summon_Position object over 1.5
        // seconds, and CameraRectSet runs 0.2 seconds after that, at 1.7 s, to capture the pose
        // and show the panels. On later entries, the pose saved by CameraRectSet is restored
        // directly and the panels are shown here.
        if (bFriststart)
        {
            Immortal<SceneManager>.instance.AddIndicator();

            float time = 1.5f;

            Immortal<CameraManager>.instance.mainCamera.gameObject.GetComponent<CameraScript>()
                .InitCamSet(GameObject.Find("Build_Summon_Position"), Quaternion.Euler(Immortal<CameraManager>.instance.mainCamera.GetComponent<CameraMouseZoom>().ResetSetRot), time);

            new Task(CameraRectSet(time + 0.2f));
        }
        else
        {
            Immortal<CameraManager>.instance.mainCamera.transform.localPosition = CameraFirstPos;
            Immortal<CameraManager>.instance.mainCamera.transform.localRotation = CameraFirstQua;

            UIMgr.GetUI("AssetInfoPanel").SetActive(true);
            UIMgr.GetUI("VillagePanel").SetActive(true);

            BuildingBoardPanel.Instance.AllActive(true);

            // Passing false skips the content-open tutorial check. StartTown runs whatever the
            // result is, and it returns early by itself when a tutorial is active.
            TutorialCheck(false);
            StartTown();
        }

        // Raised on both branches, so on a first entry it fires before the delayed CameraRectSet
        // has shown the panels. IsLoadSuccess also becomes true at that point.
        if (null != CompleteBuildAll)
            CompleteBuildAll();

        IsLoadSuccess = true;
    }

    /// <summary>
    /// 타운에 처음 들어왔을 때 우편 확인과 화면 전체 이펙트 등 기본적으로 띄워줄 패널을 띄움
    /// </summary>
    void StartTown()
    {
        // While a tutorial runs, the shop update, event popups and mail check are all skipped.
        if( TutorialMgr.TutorialActive == true)
        {
            return;
        }

        Immortal<NetData>.instance.SurpriseShopListUpdate();
        EventProductMgr.ShowEventProductSave();
        Immortal<NetData>.instance.bEventPopupCheck = true;
        
        Immortal<UIMgr>.instance.CheckingPopupQueue(true);

        Singleton<EventListner>.instance.TriggerEvent("OnNewMailCheck");
    }

    //첫 시작일 때 초대장에 대한 튜토리얼
    bool TutorialCheck(bool contentCheck = true)
    {
        // Starts the first unfinished tutorial among ids 102, 103 and 104, in that order and one
        // per call. Only when all three are done, the event popup flag is set and contentCheck is
        // true does it defer to the content-open check. Returns whether a tutorial was started or
        // reported.
        bool bTutorial = false;
        if (!TutorialMgr.TutorialCheck(102, false))
        {
            Immortal<TutorialMgr>.instance.StartTutorial(102);
            bTutorial = true;
        }
        else if (!TutorialMgr.TutorialCheck(103, false))
        {
            Immortal<TutorialMgr>.instance.StartTutorial(103);
            bTutorial = true;
        }
        else if (!TutorialMgr.TutorialCheck(104, false))
        {
            Immortal<TutorialMgr>.instance.StartTutorial(104);
            bTutorial = true;
        }
        else if (Immortal<NetData>.instance.bEventPopupCheck
            && contentCheck == true)
        {
            bTutorial = TutorialMgr.ContentOpenTutorialCheck();
        }

        return bTutorial;

    }

    /// <summary>
    /// 어셋 번들로 부터 건물을 만들고 건물의 상태를 설정
    /// </summary>
    /// <param name="assetbundlename"></param>
    /// <param name="idx"></param>
    public void BuildStructure(string assetbundlename, uint idx, bool friend, System.Action<GameObject> callback = null)
    {
        // A null asset still calls CallSuccess before returning, so curcount can still reach
        // totalcount.
        AssetbundleLoader.AssetLoad(assetbundlename, (_asset) =>
        {
            if (_asset == null)
            {
                CallSuccess();
                return;
            }

            // The bundle name also locates the placement marker: its first two
            // underscore-separated parts plus _Position. A name A_B_C is therefore placed at the
            // object A_B_Position, copying that marker's position and rotation.
            Transform civilization_ProductionFacility_Position = GameObject.Find(assetbundlename.Split('_')[0] + "_" + assetbundlename.Split('_')[1] + "_Position").transform;
            if (civilization_ProductionFacility_Position == null)
                return;

            Vector3 vTmp = civilization_ProductionFacility_Position.position;
            GameObject newCreate = Instantiate(_asset) as GameObject;

            newCreate.transform.position = vTmp;
            newCreate.transform.rotation = civilization_ProductionFacility_Position.rotation;

            BuildLowData.DataInfo DataInfo = LowDataMgr.GetBuildData(idx);
            StructureBase structureScript = newCreate.GetComponent<StructureBase>();

            if (null == structureScript)
            {
                structureScript = newCreate.AddComponent<StructureBase>();
            }

            // Own-town buildings take their record from NetData by table id. Friend buildings take
            // the entry in the friend's build list whose building_id equals idx.
            if (friend == false)
            {
                structureScript.Init(Immortal<NetData>.instance.GetBuildData(DataInfo.id));
            }
            else
            {
                structureScript.Init(Immortal<NetData>.instance.friendVisitInfo.buildDataList
                    .Find(u => u.building_id == idx));
            }


            // When idx is already tracked, the new instance is still created and reported but is
            // not recorded here. The collider is enabled only for the own town and is switched off
            // during friend visits.
            if (false == CreateBuildDic.ContainsKey(idx))
            {
                BuildData addbuilddata = new BuildData();


                addbuilddata.obj = newCreate;
                addbuilddata._base = structureScript;

                addbuilddata.collider = newCreate.GetComponent<BoxCollider>();
                CreateBuildDic.Add(idx, addbuilddata);

                if (null != addbuilddata.collider)
                {
                    addbuilddata.collider.enabled = !friend;
                }
                else
                {
                    if (GameDefine.TestMode)
                        Debug.LogWarning("건물에 BoxCollider 비어있음 " + newCreate.name);
                }
            }

            // Completion is reported before the caller's callback runs, so the completion
            // coroutine may already have started when the callback runs.
            CallSuccess();

            if (null != callback)
                callback(newCreate);
        });
    }

    /// <summary>
    /// Saving the camera pose here is what later loads restore, and clearing bFriststart ends the
    /// intro path. It then shows the town panels, runs StartTown only when no tutorial started, and
    /// asks the native side for unfinished purchases.
    /// </summary>
    IEnumerator CameraRectSet(float time)
    {
        yield return new WaitForSeconds(time);

        if (bFriststart)
        {
            CameraFirstPos = Immortal<CameraManager>.instance.mainCamera.transform.localPosition;
            CameraFirstQua = Immortal<CameraManager>.instance.mainCamera.transform.localRotation;
        }

        Immortal<SceneManager>.instance.RemoveIndicator();

        Immortal<CameraManager>.instance.mainCamera.GetComponent<CameraMouseZoom>().MoveRectReset();

        bFriststart = false;

        UIMgr.GetUI("VillagePanel").SetActive(true);
        UIMgr.GetUI("AssetInfoPanel").SetActive(true);
        BuildingBoardPanel.Instance.AllActive(true);

        if (TutorialCheck() == false)
            StartTown();

        // 앱 종료 후 재시작시 미지급건이 있는지 검사 한후 미지급 아이템 획득시키기
        Immortal<MinNativeMgr>.instance.GetGoogleConsumeList((data) =>
        {
            Debug.Log("GetGoogleConsumeList " + data.CallName);

            if (data.CallName != "GoogleBilling_ConsumeList")
                return;

            // The purchase info is star-separated into order info, item id and purchase token, and
            // fewer than three parts are ignored. For a*b*c the three fields are a, b and c.
            string[] temps = data.InfoStr.Split('*');

            if (temps.Length == 0 || temps.Length < 3)
                return;

            string orderQueryInfo = temps[0];
            string damulID = temps[1];
            string purchaseToken = temps[2];

            Singleton<WebSender>.instance.P_CASHBUY_END(orderQueryInfo, damulID, (json2) =>
            {
                string str = (string)json2["ecode"];

                // Every server reply consumes the purchase token. Codes E_20210 and E_30007 do so
                // silently. Any other nonzero code shows the failure popup first. Code 0 shows the
                // success popup and triggers the new-mail check.
                if (str != "0")
                {
                    if (str == "E_20210" || str == "E_30007")
                    {
                        Immortal<MinNativeMgr>.instance.GoogleBillingConsume(purchaseToken);
                    }
                    else
                    {
                        Immortal<UIMgr>.instance.OpenPopup("결제 미지급 아이템 복구에 실패하였습니다.\n고객센터로 문의해주세요.");
                        Immortal<MinNativeMgr>.instance.GoogleBillingConsume(purchaseToken);
                    }
                    return;
                }

                Immortal<UIMgr>.instance.OpenPopup("결제 미지급 아이템 복구에 성공하였습니다.\n메일함을 확인해주세요.");
                Immortal<MinNativeMgr>.instance.GoogleBillingConsume(purchaseToken);
                Singleton<EventListner>.instance.TriggerEvent("OnNewMailCheck");
            });
        });


        AssetChatViewPanel.CreatePanel();
    }

    #endregion

    #region 타운 내 포인트 관련 정보

    /// <summary>
    /// 몹 소환하는 포인트 정보 ( 몹 소환 할 때 사용 )
    /// </summary>
    public void AddEventNavPos(string keyname)
    {
        // Stores the object's local position, not its world position. Names with no matching scene
        // object, or names already stored, are ignored.
        if (GameObject.Find(keyname) && !EventNavPosDic.ContainsKey(keyname))
        {
            EventNavPosDic.Add(keyname, GameObject.Find(keyname).transform.localPosition);
        }
    }
    #endregion

    public void SetBuildActive(bool type)
    {
        // Hiding affects every tracked object. Showing walks the server records instead: entries
        // with no table data are skipped, those above the player's level are hidden, and the rest
        // are shown only if already spawned, so nothing is created here.
        if (!type)
        {
            foreach (KeyValuePair<uint, BuildData> pair in CreateBuildDic)
            {
                if (pair.Value.obj != null)
                    pair.Value.obj.SetActive(type);
            }
        }
        else
        {
            byte nUserInfoLevel = (byte)Immortal<NetData>.instance.UserLevel;

            foreach (NetData.BuildInfo itr in Immortal<NetData>.instance.GetBuildDatas().Values)
            {
                if (LowDataMgr.GetBuildData(itr.building_id) == null)
                    continue;

                if (LowDataMgr.GetBuildData(itr.building_id).requireUserLevel > nUserInfoLevel)
                {
                    if (CreateBuildDic.ContainsKey(itr.building_id))
                    {
                        CreateBuildDic[itr.building_id].SetActive(false);
                    }
                    continue;
                }

                if (CreateBuildDic.ContainsKey(itr.building_id))
                {
                    CreateBuildDic[itr.building_id].obj.SetActive(true);
                }
            }
        }
    }

    static StructureBase SelectedStructure = null;
    static GameObject SelectFx = null;

    public void ShowSelectFx(StructureBase structure)
    {
        // Reselecting the current structure, or selecting one with no netData, does nothing.
        // SelectedStructure and SelectFx are static and shared across all instances.
        if (SelectedStructure == structure)
            return;

        if (structure.netData == null)
            return;

        SelectedStructure = structure;

        Vector2 radiusAndHeight = structure.GetRadiusAndHeight();

        Vector3 center = structure.GetComponent<BoxCollider>().center;
        center.y = 0f;

        // The effect is requested only when none exists. The positioning below runs only if
        // SelectFx exists at that point, which depends on whether the load callback has already
        // run.
        if (null == SelectFx)
        {
            AssetbundleLoader.GetEffect("DrawRotateAround", (effect) =>
            {
                if (effect == null)
                    return;

                SelectFx = Instantiate(effect) as GameObject;
            });
        }

        if (null != SelectFx)
        {
            SelectFx.transform.position = structure.transform.position;
            // Scale is the diameter on X and Z, with Y kept at 1. A radius of 3 gives (6, 1, 6).
            SelectFx.transform.localScale = new Vector3(radiusAndHeight.x * 2.0f, 1f, radiusAndHeight.x * 2.0f);
        }
    }

    public void BuildAll()
    {
        // Filled only while the dictionary is empty, so markers found on an earlier call are not
        // read again.
        if (Singleton<StructureMgr, StructureBase>.instance.EventNavPosDic.Count == 0)
        {
            int navCount = System.Enum.GetValues(typeof(NAVEVENTPOSTYPE)).Length;

            for (int i = 1; i < navCount; i++)
            {
                Singleton<StructureMgr, StructureBase>.instance.AddEventNavPos("Event_Position_" + i);
            }
        }

        IsLoadSuccess = false;

        // Every tracked building and its board are hidden first; the qualifying ones are shown
        // again below.
        foreach (KeyValuePair<uint, BuildData> pair in CreateBuildDic)
        {
            pair.Value.obj.SetActive(false);
            BuildingBoardPanel.Instance.SetActive(false, pair.Key);
        }

        // The first loop fixes totalcount before the second loop runs, because reused buildings
        // call CallSuccess synchronously and would otherwise match a partial count. Both loops
        // must apply the same filters (no table data, id 3001, level above the player's), since
        // each qualifying record yields exactly one CallSuccess.
        curcount = totalcount = 0;
        byte nUserInfoLevel = (byte)Immortal<NetData>.instance.UserLevel;

        foreach (NetData.BuildInfo itr in Immortal<NetData>.instance.GetBuildDatas().Values)
        {
            if (LowDataMgr.GetBuildData(itr.building_id) == null)
                continue;

            if (itr.building_id == 3001)
                continue;
            if (LowDataMgr.GetBuildData(itr.building_id).requireUserLevel > nUserInfoLevel)
                continue;

            totalcount++;
        }

        foreach (NetData.BuildInfo itr in Immortal<NetData>.instance.GetBuildDatas().Values)
        {
            if (LowDataMgr.GetBuildData(itr.building_id) == null)
                continue;

            if (itr.building_id == 3001)
                continue;
            if (LowDataMgr.GetBuildData(itr.building_id).requireUserLevel > nUserInfoLevel)
            {
                if (CreateBuildDic.ContainsKey(itr.building_id))
                {
                    CreateBuildDic[itr.building_id].SetActive(false);
                }
                continue;
            }

            // Id 1001 is always destroyed and rebuilt, with its asset chosen by the player's level
            // instead of its building level. Other tracked ids are reused: re-initialized, shown
            // with their board, and given an enabled collider.
            if (itr.building_id == 1001)
            {
                if (CreateBuildDic.ContainsKey(itr.building_id))
                {
                    BuildingBoardPanel.Instance.RemoveNameMark(CreateBuildDic[itr.building_id]._base);
                    DestroyImmediate(CreateBuildDic[itr.building_id].obj);
                    CreateBuildDic.Remove(itr.building_id);
                }
                BuildStructure(AssetbundleLoader.CreateSuffixForPlatform(LowDataMgr.GetBuildAssetData(Immortal<NetData>.instance.UserLevel)), itr.building_id, false);
            }
            else if (CreateBuildDic.ContainsKey(itr.building_id))
            {
                CreateBuildDic[itr.building_id].obj.SetActive(true);
                CreateBuildDic[itr.building_id]._base.Init(Immortal<NetData>.instance.GetBuildData(itr.building_id));
                BuildingBoardPanel.Instance.SetActive(true, itr.building_id);
                if (null != CreateBuildDic[itr.building_id].collider)
                    CreateBuildDic[itr.building_id].collider.enabled = true;
                CallSuccess();
            }
            else
            {
                // Untracked ids load the asset for their building level, and their CallSuccess
                // comes from the load callback.
                string assetName = AssetbundleLoader.CreateSuffixForPlatform(LowDataMgr.GetBuildUpgradeData(itr.building_id, itr.building_level).asset);
                BuildStructure(assetName, itr.building_id, false);
            }
        }
    }

    /// <summary>
    /// Adds only buildings not yet tracked and hides those above the player's level. It does not
    /// reset the counters, so its load reports add to curcount from the last pass.
    /// </summary>
    public void NewCreateBuild()
    {
        if (Singleton<StructureMgr, StructureBase>.instance.EventNavPosDic.Count == 0)
        {
            int navCount = System.Enum.GetValues(typeof(NAVEVENTPOSTYPE)).Length;

            for (int i = 1; i < navCount; i++)
            {
                Singleton<StructureMgr, StructureBase>.instance.AddEventNavPos("Event_Position_" + i);
            }
        }

        byte nUserInfoLevel = (byte)Immortal<NetData>.instance.UserLevel;

        foreach (NetData.BuildInfo itr in Immortal<NetData>.instance.GetBuildDatas().Values)
        {
            if (LowDataMgr.GetBuildData(itr.building_id) == null)
                continue;

            if (itr.building_id == 3001)
                continue;
            if (LowDataMgr.GetBuildData(itr.building_id).requireUserLevel > nUserInfoLevel)
            {
                if (CreateBuildDic.ContainsKey(itr.building_id))
                {
                    CreateBuildDic[itr.building_id].SetActive(false);
                }
                continue;
            }


            if (!CreateBuildDic.ContainsKey(itr.building_id))
            {
                string assetName = AssetbundleLoader.CreateSuffixForPlatform(LowDataMgr.GetBuildUpgradeData(itr.building_id, itr.building_level).asset);
                BuildStructure(assetName, itr.building_id, false);
            }
        }
    }


    /// <summary>
    /// Mirrors BuildAll for a friend visit. The level comes from the friend's exp and the records
    /// from friendVisitInfo, reused buildings get their collider disabled, and id 1001 uses the
    /// asset for the friend's level.
    /// </summary>
    public void FriendInfoBuild(uint exp)
    {
        byte nUserInfoLevel = DataManager.GetAccountLevel(exp);

        foreach (KeyValuePair<uint, BuildData> pair in CreateBuildDic)
        {
            pair.Value.obj.SetActive(false);
            BuildingBoardPanel.Instance.SetActive(false, pair.Key);
        }

        curcount = totalcount = 0;
        List<NetData.BuildInfo> list = Immortal<NetData>.instance.friendVisitInfo.buildDataList;

        foreach (NetData.BuildInfo itr in list)
        {
            NetData.BuildInfo data = itr;

            if (LowDataMgr.GetBuildData(data.building_id) == null)
                continue;

            if (data.building_id == 3001)
                continue;
            if (LowDataMgr.GetBuildData(data.building_id).requireUserLevel > nUserInfoLevel)
                continue;

            totalcount++;
        }

        foreach (NetData.BuildInfo itr in list)
        {
            NetData.BuildInfo data = itr;

            if (LowDataMgr.GetBuildData(data.building_id) == null)
                continue;

            if (data.building_id == 3001)
                continue;
            if (LowDataMgr.GetBuildData(data.building_id).requireUserLevel > nUserInfoLevel)
            {
                if (CreateBuildDic.ContainsKey(data.building_id))
                {
                    CreateBuildDic[data.building_id].SetActive(false);
                }
                continue;
            }

            if (data.building_id == 1001)
            {
                if (CreateBuildDic.ContainsKey(data.building_id))
                {
                    BuildingBoardPanel.Instance.RemoveNameMark(CreateBuildDic[data.building_id]._base);
                    DestroyImmediate(CreateBuildDic[data.building_id].obj);
                    CreateBuildDic.Remove(data.building_id);
                }
                BuildStructure(AssetbundleLoader.CreateSuffixForPlatform(LowDataMgr.GetBuildAssetData(nUserInfoLevel)), data.building_id, true);
            }
            else if (CreateBuildDic.ContainsKey(data.building_id))
            {
                CreateBuildDic[data.building_id].obj.SetActive(true);
                CreateBuildDic[data.building_id]._base.Init(Immortal<NetData>.instance.friendVisitInfo.buildDataList.Find(u => u.building_id == data.building_id));
                BuildingBoardPanel.Instance.SetActive(true, data.building_id);
                if (null != CreateBuildDic[data.building_id].collider)
                    CreateBuildDic[data.building_id].collider.enabled = false;
                CallSuccess();
            }
            else
            {
                string assetName = AssetbundleLoader.CreateSuffixForPlatform(LowDataMgr.GetBuildUpgradeData(data.building_id, data.building_level).asset);
                BuildStructure(assetName, data.building_id, true);
            }
        }
    }

    /// <summary>
    /// Unlike ReSet, it uses deferred Destroy, also resets the counters, and leaves firstLoad
    /// unchanged.
    /// </summary>
    public void DemolishAll()
    {
        foreach (KeyValuePair<uint, BuildData> pair in CreateBuildDic)
        {
            if (null != pair.Value.obj)
            {
                UnityEngine.Object.Destroy(pair.Value.obj);
            }
        }

        CreateBuildDic.Clear();

        totalcount = 0;
        curcount = 0;
    }

    /// <summary>
    /// Clears the static selection so that the next ShowSelectFx call proceeds for any structure.
    /// </summary>
    public void DestroySelectFx()
    {
        if (null != SelectFx)
        {
            Object.Destroy(SelectFx);
            SelectFx = null;
        }

        SelectedStructure = null;
    }

    /// <summary>
    /// Raised only at the end of SuccessUpdate; the friend completion path does not raise it.
    /// </summary>
    public event System.Action CompleteBuildAll;
}
