/*
 * Runs the map selection screen, a horizontally scrolling list of map objects. While the list
 * moves, Update scales, tints and shows effects on each map according to how far it is from the
 * center. When a drag ends, it waits briefly and then glides the list onto the nearest map.
 * Tapping an unlocked map, or the last-stage button, locks every map, slides MainPanel left and
 * opens the stage panel for that index; when the stage panel closes, SetSelectStageMode(false)
 * unlocks the maps and slides the panel back. Progress points on each map are colored from the
 * stage clear list. PlayerPrefs keys prefixed with the nickname store the last map index and the
 * difficulty level, which cycles between 1 and 2.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
public class MapSelectPanel : UIBasePanel
{
    public MapObject[] _MapObjects;
    public GameObject MainPanel;
    public GameObject MapList;  
    public GameObject pointLight;
    public GameObject QuestionBtn;

    public UIGrid grid;
    public UIScrollView scrollView;
    public GameObject BackPanel;
    public GameObject LastStageButton;
    public GameObject StageLevelBtn;
    public UISprite HottimeIcon;

    /// <summary>
    /// Static, so the chosen map index is shared by every instance; it is the index handed to the
    /// stage panel.
    /// </summary>
    public static int ChoiceIdx = 0;
    UIPanel _panel;
    /// <summary>
    /// Last press state reported through SetClick; false means the list is not being held.
    /// </summary>
    private bool Live = false;

    [HideInInspector]
    public bool AutoSetCheck = false;
    /// <summary>
    /// Seconds left after a release before the snap to the nearest map starts; it counts down only
    /// while AutoSetCheck is set.
    /// </summary>
    private float AutoSetDelay = 0f;

    [HideInInspector]
    public bool StageSelectOpen = false;
    MapObject ChoiceObj;

    /// <summary>
    /// Update skips its work while the list x is unchanged, so setting this to -1 forces the next
    /// Update to recompute every map.
    /// </summary>
    private float PrevListPosX = 0;
    /// <summary>
    /// Map nearest the center as found by Update; it is the target of the snap coroutine and keeps
    /// its old value if no map matches.
    /// </summary>
    private int SelectIdx = 0;
    public bool AutoSetPositionUpdateCheck= false;
    public override void Init()
    {
        base.Init();
        _panel = scrollView.GetComponent<UIPanel>();
        // Each map gets this panel as its parent and is set up with its index and the scroll
        // view's UIPanel.
        for (int i = 0; i < _MapObjects.Length; ++i)
        {            
            _MapObjects[i].parent = this;
            _MapObjects[i].Setup(i, _panel);
        }
        UIEventListener.Get(LastStageButton).onClick = delegate(GameObject sender)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so without a saved index the first
            // map opens.
            ChoiceIdx = PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "_LastMapIdx");
            // SetOpenStage works from the static ChoiceIdx, which this handler has just set.
            SetOpenStage(ChoiceIdx);
        };

        UIEventListener.Get(QuestionBtn).onClick = delegate(GameObject sender)
        {
            UIMgr.GoToGameOption(3, 1);
        };
        UIEventListener.Get(StageLevelBtn).onClick = delegate(GameObject sender)
        {
            // The difficulty cycles 1, 2, 1; RefreshMap then recolors the points and updates the
            // button for the new level.
            Immortal<NetData>.instance.SingleStageLevel++;
            if (Immortal<NetData>.instance.SingleStageLevel > 2)
            {
                Immortal<NetData>.instance.SingleStageLevel = 1;                
            }
            RefreshMap();
        };
    }
    void RefreshMap()
    {
        // Clearing this lets the walk over all maps find the first uncleared stage again; map
        // numbers passed on are 1-based.
        bCurStage = false;
        for (int i = 0; i < _MapObjects.Length; ++i)
        {
            _MapObjects[i].Setup(i, _panel);
            ViewMapPoint(_MapObjects[i].transform, i + 1);
        }
        SetSingleLevelBtn();
    }
    void SetSingleLevelBtn()
    {
        // Only levels 1 and 2 change the label and sprite; any other value leaves the button
        // unchanged but is still saved below.
        switch (Immortal<NetData>.instance.SingleStageLevel)
        {
            case 1:
                StageLevelBtn.transform.FindChild("Label").GetComponent<UILabel>().text = LowDataMgr.GetLocale(3301).title;
                StageLevelBtn.GetComponent<UISprite>().spriteName = "n_btn_c_05";
                break;
            case 2:
                StageLevelBtn.transform.FindChild("Label").GetComponent<UILabel>().text = LowDataMgr.GetLocale(3302).title;
                StageLevelBtn.GetComponent<UISprite>().spriteName = "n_btn_c_03";
                break;
        }
        PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "_SingleStageLevel", Immortal<NetData>.instance.SingleStageLevel);
    }
    public void SetOpenStage(int _ChoiceIdx)
    {
        // Passed to the stage panel so that closing it unlocks the maps and slides MainPanel back.
        EventDelegate.Callback call = delegate
        {
            SetSelectStageMode(false);
        };

        // Must be set before MoveUpdate so the tween targets the shifted position rather than
        // zero.
        StageSelectOpen = true;
        SetImmediatelyPos(ChoiceIdx);
        MoveUpdate();
        for (int i = 0; i < _MapObjects.Length; ++i)
        {
            _MapObjects[i].SetLock(true);
        }
        var ui = UIMgr.Open("Stage/SelStagePanel", ChoiceIdx, call, true);
        ui.GetComponent<SelStagePanel>().SingleLevelCallback = RefreshMap;
    }
    public override void LateInit()
    {
        base.LateInit();       
        if (TownState.IsMapLoad)
        {
            AssetInfoPanel _Asset = UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.None).GetComponent<AssetInfoPanel>();
            _Asset.SetTitleName(LowDataMgr.GetLocale(1026).title);

            UIHelper.SetMainCameraActive(false);

        }
        bCurStage = false;
        pointLight.SetActive(false);
        // The button appears only if a last-stage key exists for this nickname.
        LastStageButton.SetActive(PlayerPrefs.HasKey(Immortal<NetData>.instance.Nickname + "_LastStageIdx"));
        // Forcing a full recompute here lays out the scales and colors once before the saved
        // position is applied.
        PrevListPosX = -1;
        MainPanel.transform.localPosition = Vector3.zero;
        Update();

        SetImmediatelyPos(PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "_LastMapIdx"));
        bCurStage = false;
        // Effects stay hidden and frozen while the open animation plays; the callback below turns
        // them back on.
        for (int i = 0; i < _MapObjects.Length; ++i)
        {
            _MapObjects[i].ShowEffect(false, Vector3.one);            
            _MapObjects[i].NotEffectUpdate = true;
            ViewMapPoint(_MapObjects[i].transform, i + 1);
        }
        if (_UiOpenEvent != null)
        {
            // When the open animation ends, effect updates resume with this panel's render order,
            // the layout is recomputed, and scrolling is disabled during the tutorial.
            _UiOpenEvent.EndCallBack = () => 
            {
                for (int i = 0; i < _MapObjects.Length; ++i)
                {
                    _MapObjects[i].NotEffectUpdate = false;
                    _MapObjects[i].EffectSetRenderQ(_panel);

                }
                PrevListPosX = -1;
                Update();

                if(TutorialMgr.TutorialActive)
                {
                    MapList.GetComponent<UIScrollView>().enabled = false;
                }
            };
        }

        if (Immortal<NetData>.instance.hot_time_ver != null && !TutorialMgr.TutorialActive)
            Immortal<NetData>.instance.hot_time_ver.Active(HottimeIcon);
        else
            HottimeIcon.gameObject.SetActive(false);

        // Restores the saved difficulty, defaulting to 1 when nothing is stored.
        Immortal<NetData>.instance.SingleStageLevel = (byte)PlayerPrefs.GetInt(Immortal<NetData>.instance.Nickname + "_SingleStageLevel", 1);
        SetSingleLevelBtn();
    }

    void OnEnable()
    {               
        // Re-enabling the panel while the town map is loaded reopens the asset bar with the same
        // title as LateInit.
        if (TownState.IsMapLoad)
        {
            AssetInfoPanel _Asset = UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.None).GetComponent<AssetInfoPanel>();
            _Asset.SetTitleName(LowDataMgr.GetLocale(1026).title);
        }

    }

    public override PrevReturnType Prev()
    {
        for (int i = 0; i < _MapObjects.Length; ++i)
        {
            _MapObjects[i].ShowEffect(false, Vector3.one);            
        }
        return base.Prev();        
    }
    public override void Hide()
    {
        base.Hide();
        // The UI camera is turned back on in case the panel hides in the middle of a MoveUpdate
        // tween.
        Immortal<UIMgr>.instance.UICamera.enabled = true;
        MainPanel.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Reacts only to a change in press state and is ignored while the stage panel is open. On a
    /// release with no countdown running, it arms a 0.3 s delay that Update counts down, and stops
    /// any snap already running.
    /// </summary>
    public void SetClick(bool type)
    {
        if (StageSelectOpen)
            return;
        if (Live == type)
            return;
        Live = type;

        if (Live == false && AutoSetDelay <= 0f)
        {
            AutoSetCheck = true;
            AutoSetDelay = 0.3f;
            StopAllCoroutines();
            StopCoroutine("AutoSetPositionUpdate");
        }
    }

    public void SetMyClick(MapObject obj)
    {
        if (StageSelectOpen)
            return;
        SoundHelper.PlaySfxSound(201);
        // Locked maps show a toast and open nothing.
        if (obj.Lock)
        {
            Immortal<UIMgr>.instance.OpenToastPanel("아직 오픈되지 않았습니다.");
            return;
        }
        if (TutorialMgr.TutorialActive)
        {            
            Singleton<EventListner>.instance.TriggerEvent("TUTORIAL_CALL", 301);
        }       
        SetSelectStageMode(true, obj);
    }
    /// <summary>
    /// With type true, every map is locked and the stage panel opens for the entry equal to obj; if
    /// obj is null or absent, the maps lock but no panel opens. With type false, the maps unlock,
    /// the snap flag clears and, if the panel is active, it slides back.
    /// </summary>
    public void SetSelectStageMode(bool type, MapObject obj = null)
    {
        StageSelectOpen = type;
        for (int i = 0; i < _MapObjects.Length; ++i)
        {
            _MapObjects[i].SetLock(type);

            if (type && _MapObjects[i] == obj)
            {
                EventDelegate.Callback call = delegate
                {
                    SetSelectStageMode(false);
                };
                ChoiceIdx = i;
                
                SetImmediatelyPos(i);
                MoveUpdate();
                var ui = UIMgr.Open("Stage/SelStagePanel", i, call, false);
                ui.GetComponent<SelStagePanel>().SingleLevelCallback = RefreshMap;
            }
        }
        if (!type)
        {
            AutoSetPositionUpdateCheck = false;
            if (gameObject.activeSelf)
                MoveUpdate();
        }
    }

    void MoveUpdate()
    {
        // Input through the UI camera is off during the slide; MainPanelPosEnd turns it back on
        // and forces a layout recompute.
        Immortal<UIMgr>.instance.UICamera.enabled = false;
        TweenPosition tween = MainPanel.GetComponent<TweenPosition>();
        tween.from = MainPanel.transform.localPosition;
        if(StageSelectOpen)
        {
            tween.to = new Vector3(-320, 0, 0);
        }
        else
        {
            tween.to = new Vector3(0, 0, 0);
        }
        
        tween.ResetToBeginning();
        tween.PlayForward();
        tween.SetOnFinished(MainPanelPosEnd);
    }
    void MainPanelPosEnd()
    {
        Immortal<UIMgr>.instance.UICamera.enabled = true;
        PrevListPosX = -1;
    }

    void Update()
    {
        // Nothing changes while the list is still and no snap is pending.
        if (PrevListPosX == MapList.transform.localPosition.x && AutoSetCheck == false)
            return;
        PrevListPosX = MapList.transform.localPosition.x;

        float CenterX = MapList.transform.localPosition.x;
        // The negated list x is how far the content has been scrolled.
        CenterX *= -1;

        for (int i = 0; i < _MapObjects.Length; ++i)
        {
            // Picks the first map whose x minus one cell width lies in [CenterX - w/2, CenterX +
            // w/2). For example, with w = 400 and list x = -800, CenterX is 800, so a map at local
            // x 1200 gives 800, which is in [600, 1000).
            if (CenterX - grid.cellWidth / 2 <= _MapObjects[i].transform.localPosition.x - grid.cellWidth && CenterX + grid.cellWidth / 2 > _MapObjects[i].transform.localPosition.x - grid.cellWidth)
            {
                SelectIdx = i;
                break;
            }
        }

        // The division truncates toward zero, then the sign is dropped: list x -1000 gives -2,
        // then 2. Effects show only for maps whose index is within 1 of this.
        int paideIdx = (int)(MapList.transform.localPosition.x / 480);
        if (paideIdx < 0)
        {
            paideIdx = paideIdx * -1;
        }

        // After this shift, the check below tests whether the original scroll offset is negative,
        // that is, dragged past the start; in that case map 0 stays at full scale.
        CenterX += grid.cellWidth;

        for (int i = 0; i < _MapObjects.Length; ++i)
        {
            // The world x distance from center is measured against MainPanel's x while it is
            // shifted. It is clamped to 1 and mapped to 1 - 0.3d, so 1.0 at center and 0.7 at
            // distance 1 or more; d = 0.5 gives 0.85.
            float distanceX = _MapObjects[i].transform.position.x;
            if (StageSelectOpen)
            {
                distanceX -= MainPanel.transform.position.x;
            }

            if (distanceX < 0)
                distanceX *= -1;

            if (distanceX > 1f)
                distanceX = 1f;

            distanceX /= 1f;

            distanceX *= 0.3f;
            distanceX -= 1f;

            if (distanceX < 0)
                distanceX *= -1f;

            if (CenterX - grid.cellWidth < 0 && i == 0)
            {
                _MapObjects[i].Center.transform.localScale = Vector3.one;
            }
            else
            {
                _MapObjects[i].Center.transform.localScale = distanceX * Vector3.one;

                if (!_MapObjects[i].Lock)
                {
                    // The same factor darkens unlocked maps: 0.85 gives 216 per channel. Locked
                    // maps are a fixed gray.
                    byte color = (byte)(distanceX * 255f);
                    _MapObjects[i].uiTexture.color = new Color32(color, color, color, 255);
                }
                else
                {
                    _MapObjects[i].uiTexture.color = new Color32(100, 100, 100, 255);
                }
            }

            int rateVale = paideIdx - i;
            if (rateVale < 0)
                rateVale *= -1;
            _MapObjects[i].ShowEffect(rateVale < 2, distanceX * Vector3.one);            
        }

        // Once the release delay runs out, a single snap coroutine toward SelectIdx is started,
        // and any earlier one is stopped first.
        if (!Live && AutoSetCheck == true)
        {
            AutoSetDelay -= Time.deltaTime;
            if (AutoSetDelay <= 0f)
            {
                AutoSetCheck = false;
                StopCoroutine("AutoSetPositionUpdate");
                StartCoroutine("AutoSetPositionUpdate", SelectIdx);
            }
        }
    }
    /// <summary>
    /// Moves the list toward the cell for idx at 500 units per second, about 8.3 units a frame at
    /// 60 fps. The sign comes from whether the center is left of that map. When the remaining
    /// distance is no more than one step, it sets the exact position and ends; it also ends if the
    /// stage panel opens.
    /// </summary>
    IEnumerator AutoSetPositionUpdate(int idx)
    {
        AutoSetPositionUpdateCheck  = true;
        Vector3 TargetPos = new Vector3(idx * grid.cellWidth, 0f, 0f);
        float CenterX = MapList.transform.localPosition.x;
        CenterX *= -1;
        float MoveX = 500f;
        if (CenterX < _MapObjects[idx].transform.localPosition.x - grid.cellWidth)
            MoveX *= -1f;

        while (true)
        {
            if (StageSelectOpen == true)
                break;
            float TargetMoveX = MoveX * Time.deltaTime;
            float NowPos = MapList.transform.localPosition.x * -1f; //스크롤뷰의 중심

            scrollView.MoveRelative(new Vector3(TargetMoveX, 0f, 0f));

            // NowPos is read before this frame's move, so the stop test compares the gap before
            // moving with one step.
            float TargetDist = (TargetPos.x > NowPos) ? TargetPos.x - NowPos : NowPos - TargetPos.x;
            float AbsMoveValue = (TargetMoveX < 0) ? TargetMoveX * -1f : TargetMoveX;

            if (TargetDist <= AbsMoveValue)
            {
                scrollView.mShouldMove = false;
                scrollView.SetPanelPos(TargetPos);
                break;
            }
            yield return null;
        }
        AutoSetPositionUpdateCheck = false;
    }

    /// <summary>
    /// Stops any snap and jumps the list straight to the cell for idx, forcing Update to recompute.
    /// </summary>
    void SetImmediatelyPos(int idx)
    {       
        PrevListPosX = -1;
        AutoSetPositionUpdateCheck = false;
        StopAllCoroutines();
        Vector3 TargetPos = new Vector3(idx * grid.cellWidth, 0f, 0f);
        scrollView.SetPanelPos(TargetPos);
    }
    /// <summary>
    /// Like the indexed overload for ChoiceIdx, but also places MainPanel at the shifted position
    /// at once, without a tween.
    /// </summary>
    public void SetImmediatelyPos()
    {
        SetImmediatelyPos(ChoiceIdx);
        MainPanel.transform.localPosition = new Vector3(-320, 0, 0);
    }

    /// <summary>
    /// Records whether the current-stage point has already been marked during a walk over the maps;
    /// callers clear it before the walk.
    /// </summary>
    bool bCurStage = false;
    void ViewMapPoint(Transform _parent, int _mapNumber)
    {
        if (bCurStage == false)
            pointLight.SetActive(false);
        // On level 2 this is cleared on every call, so each map marks its own first uncleared
        // point in white and the point light is never placed.
        if (Immortal<NetData>.instance.SingleStageLevel == 2)
        {
            bCurStage = false;            
        }

        Transform center = _parent.FindChild("Center");
        if (center != null)
        {
            Transform mapPoint = center.FindChild("mapPoint");
            if (mapPoint != null)
            {
                for (int i = 0; i < mapPoint.transform.childCount; i++)
                {
                    // Stage ids are map number times 100 plus the 1-based point index, plus 30000
                    // on level 2: map 3, point 2 gives 302, or 30302 on level 2.
                    int checkStageId = _mapNumber * 100 + (i + 1);
                    if (Immortal<NetData>.instance.SingleStageLevel == 2)
                        checkStageId += 30000;
                    
                    bool bClear = false;                    
                    for (int idx = 0; idx < Immortal<NetData>.instance.StageClearList.Count; ++idx)
                    {
                        // A stage counts as cleared only with a matching entry whose clear rank is
                        // above zero.
                        if (Immortal<NetData>.instance.StageClearList[idx].stage_id == checkStageId &&
                            Immortal<NetData>.instance.StageClearList[idx].clear_rank > 0)
                        {
                            bClear = true;
                            break;
                        }
                    }
                    if (bClear)
                    {
                        mapPoint.transform.GetChild(i).GetComponent<UISprite>().color = new Color32(255, 174, 0, 255);                   
                    }
                    else
                    {
                        // The first uncleared point found is white and, on level 1, gets the point
                        // light moved onto it; later uncleared points are dark gray.
                        if (bCurStage == false)
                        {
                            bCurStage = true;
                            mapPoint.transform.GetChild(i).GetComponent<UISprite>().color = Color.white;
                            if (Immortal<NetData>.instance.SingleStageLevel == 1)
                            {
                                pointLight.SetActive(true);
                                pointLight.transform.parent = mapPoint.transform.GetChild(i);
                                pointLight.transform.localPosition = Vector3.zero;
                            }
                        }
                        else
                        {
                            mapPoint.transform.GetChild(i).GetComponent<UISprite>().color = new Color32(71 , 71 , 71 , 255);                  
                        }
                    }
                }
            }
        }

    }
}
