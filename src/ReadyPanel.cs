/*
 * Runs the pre-battle ready screen for single stages, raids, the infinite tower and the world
 * boss. LateInit runs again on every OnEnable. It reads the mode, stage id and tower difficulty
 * from the panel parameters, then sets up buff slots, price icons, title, ticket cost and the deck
 * list for that mode. A start button runs the GameStartCheck coroutine, which gathers selected
 * buffs, waits on inventory popups and checks energy, tickets or entry time. It then either starts
 * directly or plays the PriceDirection cost animation, whose finish calls StartGame, and each
 * start path saves the attack deck before requesting the start from the server. The static stageid
 * and SelectBuffIdx outlive a single panel instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TinyJSON;

public class ReadyPanel : UIBasePanel
{
    #region inspector property
    /// <summary>
    /// Both start buttons run OnClickStartBtn. LateInit shows SingleStartBtn only in Single mode
    /// with the map loaded, and StartBtn otherwise.
    /// </summary>
    public GameObject StartBtn;
    public GameObject SingleStartBtn;
    public GameObject ShopBtn;
    public GameObject DropInfoBtn;
    public GameObject elementGuideBtn;
    public GameObject elementBack;
    public GameObject elementGuideCloseBtn;
    public GameObject elementGuideOkBtn;
    public GameObject MissionBtn;
    /// <summary>
    /// Mirrors SingleGameInfo.AutoStartActive in Single mode and RaidGameInfo.AutoStartActive in
    /// Raid mode. Every other mode hides it.
    /// </summary>
    public GameObject AutoModeFxSprite;
    /// <summary>
    /// LateInit hides it by default. In Single mode, hot_time_ver.Active shows it when hot time
    /// data exists and no tutorial is running.
    /// </summary>
    public UISprite HottimeIcon;
    public UISprite BuffOpIcon;
    /// <summary>
    /// Found by path in Init rather than set in the inspector. In a Secret raid, Update rewrites it
    /// every frame with a countdown.
    /// </summary>
    UILabel TitleLbl;               // 스테이지 제목
    UILabel BuyBuffContentLbl;  // 어떤 버프를 파는지
    /// <summary>
    /// Holds the entry cost. PriceDirection copies its text with a leading minus and starts the
    /// floating label from its position.
    /// </summary>
    public UILabel TicketLbl;       // 입장권 갯수
    public UILabel BuffOpValue;
    
    /// <summary>
    /// Hidden in LateInit and shown only during PriceDirection.
    /// </summary>
    public UILabel PriceDirect;     // 가격 표시해줄려고
    /// <summary>
    /// LateInit keeps one of PriceIcon, RaidPriceIcon and WorldBossPriceIcon active. PriceIcon is
    /// used for Secret raids and non-raid modes, RaidPriceIcon for other raids, WorldBossPriceIcon
    /// for the world boss.
    /// </summary>
    public GameObject PriceIcon;
    public GameObject RaidPriceIcon;
    public GameObject elementGuidePanel; // 속성가이드
    /// <summary>
    /// Visible only while MissionBtn is held down. SetStageStarRewardPanel fills it in every mode
    /// except WorldBoss.
    /// </summary>
    public GameObject StageStarRewardPanel;
    #endregion
    
    /// <summary>
    /// At the end of LateInit it receives curState and stageid through ShowList, and its
    /// RefreshList is handed to unitMiniInfoPanel.
    /// </summary>
    public MyUnitList myunitlist;
    public UnitMiniInfoPanel unitMiniInfoPanel;
    UISprite ElementIcon;           // 특성 이미지
    public GameObject WorldBossPriceIcon;
    /// <summary>
    /// Overwritten from parameters[0] in LateInit. With null or empty parameters it keeps whatever
    /// value it had before.
    /// </summary>
    public eReadyState curState = eReadyState.Single;
    /// <summary>
    /// Read only when building the tower title and choosing the PlayerPrefs last-stage key.
    /// </summary>
    public InfiniteTopPanel.InfiniteLevelType eInfinitetopLevel;
    /// <summary>
    /// Static, so it keeps the last stage across panel instances, and parameters[1] replaces it
    /// only when present. Every low-data lookup in this class uses it as the key for the current
    /// mode's table.
    /// </summary>
    public static uint stageid = 0;
    /// <summary>
    /// Shown only in Single mode, where it is initialised with stageid.
    /// </summary>
    public StageMissionContent stageMissionContetn;
    /// <summary>
    /// Invoked once after a raid start succeeds and then cleared. Prev also clears it in Raid mode,
    /// so backing out never runs it.
    /// </summary>
    public System.Action raidIdxAddCall = null;
    public uint buffprice = 0;
    /// <summary>
    /// Rebuilt at the start of each GameStartCheck from the selected non-free buffs. It is passed
    /// to the infinite tower start, the world boss start and the friend selection panel.
    /// </summary>
    public static List<uint> SelectBuffIdx = new List<uint>();

    #region WorldBoss 일때 기존 버프 내용물을 변경 한다.
    public GameObject buffGroup;
    public UISprite buffBackSprite;     //! 월드보스 버프창 보일때 크기를 늘림
    /// <summary>
    /// LateInit resets the buff group to the origin position and width on every open, and then
    /// applies the wider values only for WorldBoss. This keeps the world boss layout from carrying
    /// over into other modes.
    /// </summary>
    public Vector3 vBuffGroup_OriginPos = new Vector3(-1223, -218, 0);
    public Vector3 vBuffGroup_WorldBossPos = new Vector3(-1433, -218, 0);
    public int nBuffGroupBackSprite_OriginWidth = 500;
    public int nBuffGroupBackSprite_WorldBossWidth = 710;
    #endregion

    /// <summary>
    /// StoryDungeon = Single gives value 0 two names, so the two compare equal and a cast from 0
    /// matches both.
    /// </summary>
    public enum eReadyState
    {
        Single,
        InfiniteTop,
        Raid,
        WorldBoss,
        // MyUnitList's name for the single stage's deck.
        StoryDungeon = Single,
    }

    /// <summary>
    /// Lets the Secret raid expiry popup in Update fire only once. The Secret branch of LateInit
    /// sets it back to true.
    /// </summary>
    bool evtCheck = true;
    /// <summary>
    /// LateInit and GameStartCheck dereference every element, so all four slots must hold a
    /// component before the panel opens.
    /// </summary>
    public BuffItemContent[] buffItemContent = new BuffItemContent[4];
    /// <summary>
    /// Base title of a Secret raid, set only in that branch of LateInit. Update appends the
    /// remaining time to it.
    /// </summary>
    string TitleName = string.Empty;
    /// <summary>
    /// Seconds read from the "SecretDungeon_Time" config. Update adds it to the open time to get
    /// the expiry, and passes it divided by 60 to GetCoolTime_UnStr.
    /// </summary>
    float secretAliveTime = 0f;

    /// <summary>
    /// One-time setup: finds labels, wires button handlers and localises fixed captions. Everything
    /// that depends on mode or stage lives in LateInit.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // Both lookups are relative to this panel and need the "Skin" child to exist.
        TitleLbl = Find<UILabel>("Skin/TitleLbl");
        ElementIcon = Find<UISprite>("Skin/ElementIcon");

        // 스타트 버튼
        UIEventListener.Get(StartBtn).onClick = OnClickStartBtn;
        UIEventListener.Get(SingleStartBtn).onClick = OnClickStartBtn;

        // 상점 버튼
        UIEventListener.Get(ShopBtn).onClick = delegate(GameObject go)
        {
            // 반복 모드 세팅 ( UI )
            if (curState == eReadyState.InfiniteTop)
            {
                // Auto mode is refused for the infinite tower before any panel is opened.
                Immortal<UIMgr>.instance.OpenToastPanel("도전의탑은 반복모드를 사용할수 없습니다");
                return;
            }
            AutoStagePanel autopanel = null;

            GameObject AutoPanel = UIMgr.GetUI("AutoStagePanel");
            if (AutoPanel != null)
            {
                autopanel = AutoPanel.GetComponent<AutoStagePanel>();
                autopanel._GAMEMODE = curState == eReadyState.Single ? GAME_MODE.AUTO : GAME_MODE.AUTO_RAID;
            }

            // Whatever panel Open returns gets AUTO for Single and AUTO_RAID for any other state
            // that reaches this point.
            autopanel = UIMgr.Open("AutoStagePanel").GetComponent<AutoStagePanel>();
            autopanel._GAMEMODE = curState == eReadyState.Single ? GAME_MODE.AUTO : GAME_MODE.AUTO_RAID;
            // Runs when the auto panel ends, because the user may have switched auto start on or
            // off and the fx sprite must follow.
            autopanel.EndCallBack = delegate ()
            {
                // 반복모드 켜진것일수 있으니 꺼짐 체크
                if (curState == eReadyState.Single)
                    AutoModeFxSprite.SetActive(SingleGameInfo.AutoStartActive);
                else if (curState == eReadyState.Raid)
                    AutoModeFxSprite.SetActive(RaidGameInfo.AutoStartActive);
            };
        };

        // 드랍 정보 버튼
        UIEventListener.Get(DropInfoBtn).onClick = delegate(GameObject go)
        {
            // WorldBoss has no branch here, so the button does nothing in that mode. LateInit also
            // hides it there when the map is loaded.
            if (curState == eReadyState.Single) 
            UIMgr.Open("DropListPanel", DropListPanel.DropListType.SingleGame, stageid);
            else if (curState == eReadyState.Raid) 
            UIMgr.Open("DropListPanel", DropListPanel.DropListType.Raid, stageid);
            else if (curState == eReadyState.InfiniteTop) 
            UIMgr.Open("DropListPanel", DropListPanel.DropListType.InfiniteTop, stageid);
        };

        // The guide panel is closed by the background, close and OK buttons through
        // ElementGuideOff, and LateInit closes it on every open.
        UIEventListener.Get(elementGuideBtn).onClick = (go) =>
        {
            elementGuidePanel.SetActive(true);
        };

        UIEventListener.Get(elementBack).onClick = ElementGuideOff;
        UIEventListener.Get(elementGuideCloseBtn).onClick = ElementGuideOff;
        UIEventListener.Get(elementGuideOkBtn).onClick = ElementGuideOff;
        // onPress passes true on press and false on release, so the reward panel shows only while
        // the button is held.
        UIEventListener.Get(MissionBtn).onPress = delegate(GameObject sender, bool bPress)
        {
            StageStarRewardPanel.SetActive(bPress);
        };

        // Captions come from the locale table by fixed id, and each path must exist under this
        // panel's transform.
        UIBasePanel.Find<UILabel>(transform, "UnitSettingMenu/LeaderLbl").text = LowDataMgr.GetLocale(1502).title;
        UIBasePanel.Find<UILabel>(transform, "UnitSettingMenu/BossLbl").text = LowDataMgr.GetLocale(1503).title;
        UIBasePanel.Find<UILabel>(transform, "CharList/TabGroup/Get/Label").text = LowDataMgr.GetLocale(1506).title;
        UIBasePanel.Find<UILabel>(transform, "CharList/TabGroup/Grade/Label").text = LowDataMgr.GetLocale(1507).title;
        UIBasePanel.Find<UILabel>(transform, "CharList/TabGroup/Level/Label").text = LowDataMgr.GetLocale(1508).title;
        UIBasePanel.Find<UILabel>(transform, "CharList/TabGroup/Element/Label").text = LowDataMgr.GetLocale(1509).title;
        UIBasePanel.Find<UILabel>(transform, "CharList/BuyBuff/BuyBuffLbl").text = LowDataMgr.GetLocale(1510).title;
        UIBasePanel.Find<UILabel>(transform, "StartBtn/Lbl").text = LowDataMgr.GetLocale(1512).title;
        // The single-start caption is looked up through the button's own child rather than through
        // a panel path.
        SingleStartBtn.transform.FindChild("Lbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(1501).title;
    }

    void ElementGuideOff(GameObject sender)
    {
        elementGuidePanel.SetActive(false);
    }

    /// <summary>
    /// Configures the panel for the mode given in parameters. Buff slots, price icons, default
    /// buttons and the buff layout are reset every time, and titles, tickets and decks are filled
    /// only when the town map is loaded.
    /// </summary>
    public override void LateInit()
    {
        base.LateInit();
        // With null parameters nothing below runs, so the previous contents stay on screen.
        if (parameters == null)
            return;

        if (parameters.Length > 0) 
        {
            // parameters[0] must be a boxed eReadyState or int, and parameters[1] a boxed uint,
            // because unboxing to any other type throws InvalidCastException.
            curState = (eReadyState)parameters[0];
            if (parameters.Length > 1) stageid = (uint)parameters[1];
            if (parameters.Length > 2) eInfinitetopLevel = (InfiniteTopPanel.InfiniteLevelType)parameters[2];
            
            // 동료자동판매
            if (curState == eReadyState.Raid || curState == eReadyState.Single)
                Immortal<NetData>.instance._AutoStageData.AutoSellCheck((curState == eReadyState.Single) ? DropListPanel.DropListType.SingleGame : DropListPanel.DropListType.Raid, stageid);
        }

        // 반복모드 버튼 상태
        if (curState == eReadyState.Single)
            AutoModeFxSprite.SetActive(SingleGameInfo.AutoStartActive);
        else if (curState == eReadyState.Raid)
            AutoModeFxSprite.SetActive(RaidGameInfo.AutoStartActive);
        else
            AutoModeFxSprite.SetActive(false);
        // 버프 셋팅
        List<StageLowData.BuffInfo> buffList = LowDataMgr.GetStageBuffList();
        // Per slot with buff data: Raid, InfiniteTop and WorldBoss show only item 4004. Single
        // stages whose id ends in 16 show 4004 or 4002, and other single stages show everything
        // but 5000. Every other slot gets the parameterless Init. Example with two buffs: slots 0
        // and 1 are filled, slot 2 gets Init() and the loop breaks, leaving slot 3 untouched.
        for (int i = 0; i < buffItemContent.Length; ++i)
        {
            // The back-reference is set before Init so the slot can report to this panel.
            buffItemContent[i].parentPanel = this;
            if (i < buffList.Count)
            {
                if (curState == eReadyState.Raid|| curState == eReadyState.InfiniteTop)
                {
                    if (buffList[i].itemId == 4004 )
                    {
                        buffItemContent[i].gameObject.SetActive(true);
                        buffItemContent[i].Init(buffList[i], false, curState);
                    }
                    else
                    {
                        buffItemContent[i].Init();
                    }
                }
                else if (curState == eReadyState.WorldBoss)
                {
                    if (buffList[i].itemId == 4004)
                    {
                        buffItemContent[i].gameObject.SetActive(true);
                        buffItemContent[i].Init(buffList[i], false, curState);
                    }
                    else
                    {
                        buffItemContent[i].Init();
                    }
                }
                else
                {
                    // stageid % 100 keeps the last two digits, so stage 1216 matches and 1215 does
                    // not. The same test selects special handling in GameStartCheck and
                    // ViewStarReward.
                    if( stageid % 100 == 16 )
                    {
                        if (buffList[i].itemId == 4004 || buffList[i].itemId == 4002)
                        {
                            buffItemContent[i].gameObject.SetActive(true);
                            buffItemContent[i].Init(buffList[i], false, curState);
                        }
                        else
                        {
                            buffItemContent[i].Init();
                        }
                    }
                    else if (buffList[i].itemId != 5000)
                    {
                        buffItemContent[i].gameObject.SetActive(true);
                        buffItemContent[i].Init(buffList[i], false, curState);
                    }
                    else
                        buffItemContent[i].Init();
                }
            }
            else
            {
                buffItemContent[i].Init();
                break;
            }

            // Hides the floating cost label from an earlier PriceDirection. It runs once for each
            // slot that had buff data.
            PriceDirect.gameObject.SetActive(false);
        }

        // Slot visibility just changed, so the grid is asked to lay out its children again.
        UIBasePanel.Find<UIGrid>(transform, "CharList/BuyBuff/BuffList").repositionNow = true;

        BuffOpValue.text = string.Empty;
        BuffOpIcon.gameObject.SetActive(false);
        // The buff option label shows the name of the first slot that is still selected, or stays
        // empty if none is.
        for (int i = 0; i < buffItemContent.Length; ++i )
        {
            if (buffItemContent[i].bselected)
            { 
                BuffOpIcon.gameObject.SetActive(true);
                BuffOpValue.text = LowDataMgr.GetLocale(buffItemContent[i].buffInfo.stringId).title; // 힘,  체력, 보스 맷집
                break;
            }
        }

        // Selects which currency icon sits beside the ticket count for the current mode and raid
        // type.
        if (curState == eReadyState.Raid)
        {
            if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
            {
                PriceIcon.SetActive(true);
                RaidPriceIcon.SetActive(false);
            }
            else
            {
                PriceIcon.SetActive(false);
                RaidPriceIcon.SetActive(true);
            }
            WorldBossPriceIcon.SetActive(false);
        }
        else if (curState == eReadyState.WorldBoss)
        {
            PriceIcon.SetActive(false);
            RaidPriceIcon.SetActive(false);
            WorldBossPriceIcon.SetActive(true);
        }
        else
        {
            PriceIcon.SetActive(true);
            RaidPriceIcon.SetActive(false);
            WorldBossPriceIcon.SetActive(false);
        }
       
        // Buttons and the buff layout go back to their defaults first, because the same panel is
        // reused across modes and the branches below only override what differs.
        SingleStartBtn.SetActive(false);
        StartBtn.SetActive(true);
        HottimeIcon.gameObject.SetActive(false);
        DropInfoBtn.SetActive(true);
        ShopBtn.gameObject.SetActive(true);
        // 버프창 기본 위치
        buffGroup.transform.localPosition = vBuffGroup_OriginPos;
        buffBackSprite.width = nBuffGroupBackSprite_OriginWidth;
        
        // If the town map is not loaded, the title, ticket, element icon and deck loading below
        // are skipped, but the unit list is still refreshed.
        if (TownState.IsMapLoad)
        {
            GameObject assetInfoObj = null;
            if (curState == eReadyState.WorldBoss)
                assetInfoObj = UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.WorldBoss);
            else
                assetInfoObj = UIMgr.Open("AssetInfoPanel", AssetInfoPanel.eAssetInfo.Other);

            if (curState == eReadyState.Single)
            {
                SingleStartBtn.SetActive(true);
                StartBtn.SetActive(false);

                {
                    // Loads the deck for this mode before myunitlist.ShowList runs at the end of
                    // LateInit.
                    DataManager.LoadEquipedUnit(GAME_MODE.SINGLE);

                    StageLowData.DataInfo stageData = LowDataMgr.GetStage(stageid);
                    TitleLbl.text = LowDataMgr.GetLocale(stageData.stringId).title;
                    ElementIcon.gameObject.SetActive(true);
                    // The stage property is narrowed to a byte to pick the element sprite name.
                    ElementIcon.spriteName = MathHelper.PropertiToString((byte)stageData.property);
                    TicketLbl.text = stageData.useValue.ToString();
                    assetInfoObj.GetComponent<AssetInfoPanel>().SetTitleName(LowDataMgr.GetLocale(stageData.AreaName).title);

                    stageMissionContetn.gameObject.SetActive(true);
                    stageMissionContetn.Init(stageid);

                    if (Immortal<NetData>.instance.hot_time_ver != null && TutorialMgr.TutorialActive == false)
                        Immortal<NetData>.instance.hot_time_ver.Active(HottimeIcon);
                    else
                        HottimeIcon.gameObject.SetActive(false);
                }
            }
            else if (curState == eReadyState.Raid)
            {
                stageMissionContetn.gameObject.SetActive(false);
                ElementIcon.gameObject.SetActive(true);
                DataManager.LoadEquipedUnit(GAME_MODE.RAID);
                // Only Shield and Secret raid types fill the title, ticket and element icon. Any
                // other raid type leaves the previous text in place.
                if (Immortal<NetData>.instance.curRaidType == eRaidType.Shield)
                {
                    assetInfoObj.GetComponent<AssetInfoPanel>().SetTitleName(LowDataMgr.GetLocale(5000017).title);
                    TitleLbl.text = LowDataMgr.GetLocale(LowDataMgr.GetRaidData(stageid).stageString).title;
                    TicketLbl.text = LowDataMgr.GetRaidData(stageid).useValue.ToString();
                    ElementIcon.spriteName = MathHelper.PropertiToString((byte)LowDataMgr.GetRaidData(stageid).property);
                }
                else if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
                {
                    assetInfoObj.GetComponent<AssetInfoPanel>().SetTitleName(LowDataMgr.GetLocale(5000019).title);
                    secretAliveTime = LowDataMgr.GetConfigValue("SecretDungeon_Time");
                    // The chained assignment stores the base title in TitleName so that Update can
                    // append the countdown to it.
                    TitleLbl.text = TitleName = LowDataMgr.GetLocale(LowDataMgr.GetSecretRaidData(stageid).stageString).title;
                    TicketLbl.text = LowDataMgr.GetSecretRaidData(stageid).useEnergyValue.ToString();
                    ElementIcon.spriteName = MathHelper.PropertiToString((byte)LowDataMgr.GetSecretRaidData(stageid).property);
                    // Re-arms the one-shot expiry popup for this visit.
                    evtCheck = true;
                }
            }
            else if (curState == eReadyState.InfiniteTop)
            {
                stageMissionContetn.gameObject.SetActive(false);

                DataManager.LoadEquipedUnit(GAME_MODE.INFINITE);

                // Builds the title from the tower name, the formatted level and a difficulty
                // suffix in parentheses. Hard and Hell get their own suffix, and Normal or any
                // other value gets the third one.
                TitleLbl.text = LowDataMgr.GetLocale(5000018).title + " " + string.Format(LowDataMgr.GetLocale(3315).title, LowDataMgr.GetInfiniteStageData(stageid).level);
                if (eInfinitetopLevel == InfiniteTopPanel.InfiniteLevelType.Hard)
                    TitleLbl.text += string.Format("({0})", LowDataMgr.GetLocale(3302).title);
                else if (eInfinitetopLevel == InfiniteTopPanel.InfiniteLevelType.Hell)
                    TitleLbl.text += string.Format("({0})", LowDataMgr.GetLocale(3303).title);
                else
                    TitleLbl.text += string.Format("({0})", LowDataMgr.GetLocale(3301).title);

                ElementIcon.gameObject.SetActive(true);
                ElementIcon.spriteName = MathHelper.PropertiToString((byte)LowDataMgr.GetInfiniteStageData(stageid).property);
                // The asset bar reuses the fully built title, difficulty suffix included.
                assetInfoObj.GetComponent<AssetInfoPanel>().SetTitleName(TitleLbl.text );
                TicketLbl.text = LowDataMgr.GetInfiniteStageData(stageid).useEnerge.ToString();
            }
            else if (curState == eReadyState.WorldBoss)
            {
                WorldBossLowData.DataInfo worldBossData = LowDataMgr.GetWorldBossData(stageid);
                assetInfoObj.GetComponent<AssetInfoPanel>().SetTitleName(LowDataMgr.GetLocale(24601).title);
                // The world boss has no drop list or auto shop, so both buttons are hidden.
                DropInfoBtn.gameObject.SetActive(false);
                ShopBtn.gameObject.SetActive(false);
                stageMissionContetn.gameObject.SetActive(false);
                // worldboss일때 버프창 왼쪽으로 이동
                buffGroup.transform.localPosition = vBuffGroup_WorldBossPos;
                buffBackSprite.width = nBuffGroupBackSprite_WorldBossWidth;

                // The world boss entry cost always shows as 1, and PriceDirection later floats
                // "-1".
                TicketLbl.text = "1";
                DataManager.LoadEquipedUnit(GAME_MODE.WORLDBOSS);
                TitleLbl.text = LowDataMgr.GetLocale(worldBossData.stageString).title; 
                ElementIcon.gameObject.SetActive(true);
                ElementIcon.spriteName = MathHelper.PropertiToString((byte)worldBossData.property);
            }
        }

		// 정보 갱신
		myunitlist.ShowList(0, new object[]{ curState, stageid });

        // Closes the element guide on every open, so it never reappears from a previous visit.
        elementGuidePanel.SetActive(false);

        // unitMiniInfoPanel is optional. When present, its data changes refresh the unit list.
        if (unitMiniInfoPanel != null)
            unitMiniInfoPanel.SetDataCall = myunitlist.RefreshList;

        StageStarRewardPanel.SetActive(false);
        // Skipped for WorldBoss because ViewStarReward reads the single-stage table by stageid.
        if(curState != eReadyState.WorldBoss)
            SetStageStarRewardPanel();
}

	/// <summary>
	/// Reruns the whole setup each time the panel becomes active, including on first activation.
	/// </summary>
	void OnEnable()
{
    LateInit();
}

/// <summary>
/// Each click starts its own GameStartCheck run.
/// </summary>
void OnClickStartBtn(GameObject sender)
{
    StartCoroutine(GameStartCheck());
}

// 인벤토리 용량, 에너지 용량, 버프 구매, 버프 갯수 체크
IEnumerator GameStartCheck()
{
    // 선택된 버프 정리
    SelectBuffIdx.Clear();
    // Both buff lists are rebuilt on each start attempt: InGameBuffs gets every kept selected
    // buff, and SelectBuffIdx only the paid ones.
    Immortal<NetData>.instance.InGameBuffs.Clear();
    for (int i = 0; i < buffItemContent.Length; ++i)
    {
        if (buffItemContent[i].bselected)
        {
            // If a selected free buff fails its time check, a toast is shown, LateInit refreshes
            // the slots and the attempt ends with the lists partly filled.
            if (buffItemContent[i].freeitem && !buffItemContent[i].FreeItemTimeCheck())
            {
                Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(1561).desc);
                LateInit();
                yield break;
            }

            // Raid and InfiniteTop keep only item 4004. All other modes keep everything except
            // 5000.
            if ((curState == eReadyState.Raid || curState == eReadyState.InfiniteTop) && buffItemContent[i].buffInfo.itemId != 4004)
                continue;
            else if (curState != eReadyState.Raid && curState != eReadyState.InfiniteTop && buffItemContent[i].buffInfo.itemId == 5000)
                continue;

            if (buffItemContent[i].freeitem == false)
            {
                SelectBuffIdx.Add(buffItemContent[i].buffInfo.itemId);
            }

            Immortal<NetData>.instance.InGameBuffs.Add(buffItemContent[i].buffInfo.itemId);
        }
    }

    // 인벤토리 체크
    bool NextCheck = true;
    // A full unit inventory opens a popup. Confirm sets NextCheck so the coroutine continues,
    // while cancel opens the inventory and hides this panel.
    if (Immortal<NetData>.instance.InvenSlot >= Immortal<NetData>.instance.pc_slot_cnt)
    {
        System.Action BtnConfirmHandler = delegate()
        {
            NextCheck = true;
        };
        System.Action BtnCancelHandler = delegate()
        {
            UIMgr.GoToInventory();
            Hide();
        };
        UIMgr.Open("Popup/PopupInventory", LowDataMgr.GetLocale(50082).desc, BtnConfirmHandler, BtnCancelHandler);
        NextCheck = false;
    }

    // Polled once per frame, and it ends only when the confirm handler sets NextCheck.
    while ( NextCheck == false )
    {
        yield return null;
    }

    // Same gate for the item inventory; cancel opens the inventory on tab 1.
    if (Immortal<NetData>.instance.ItemInvenSlot >= Immortal<NetData>.instance.item_slot_cnt)
    {
        System.Action BtnConfirmHandler = delegate()
        {
            NextCheck = true;
        };
        System.Action BtnCancelHandler = delegate()
        {
            GameObject go = UIMgr.Open("Inventory/InventoryPanel");
            go.GetComponent<InventoryPanel>().SetItemTab(1); 
            Hide();
        };
        UIMgr.Open("Popup/PopupInventory", LowDataMgr.GetLocale(50083).desc, BtnConfirmHandler, BtnCancelHandler);
        NextCheck = false;
    }

    while (NextCheck == false)
    {
        yield return null;
    }

    // 큐브 &에너지 체크
    if (curState == eReadyState.Raid)
    {
        // A Secret raid spends energy and starts directly through StartRaid without cash and
        // without the PriceDirection animation.
        if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
        {
            RaidLowData.SecretDataInfo inData = LowDataMgr.GetSecretRaidData(stageid);
            int costvalue = inData.useEnergyValue;
            if (costvalue > Immortal<NetData>.instance.Energy)
            {
                Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(50058).desc, delegate ()
                {
                }
                , null);
                yield break;
            }

            StartRaid(inData.unitLimitNum, false, costvalue);
        }
        else
        {
            RaidLowData.DataInfo inData = LowDataMgr.GetRaidData(stageid);
            int costvalue = inData.useValue;
            // Too few raid tickets: the popup offers entry for a ruby price read from config. If
            // Cash is short, the shortfall is shown, e.g. price 50 with 30 cash gives 20.
            // Otherwise StartRaid runs with expend_cash true.
            if (Immortal<NetData>.instance.RaidTicket < costvalue)
            {
                int price = (int)LowDataMgr.GetConfigValue("EnterPoint_Raid_Enter_Ruby");
                Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(1540).desc, price), delegate ()
                {
                    if (price > Immortal<NetData>.instance.Cash)
                        UIMgr.Open("Popup/PopupGoShop").GetComponent<PopupGoShop>().SetMessage(string.Format(LowDataMgr.GetLocale(50052).desc, price - Immortal<NetData>.instance.Cash), delegate ()
                        {
                            UIMgr.Open("Shop/MiniShopPanel", false);
                        });
                    else
                        StartRaid(inData.unitLimitNum, true, costvalue);
                }, delegate { }, LowDataMgr.GetLocale(50119).title, LowDataMgr.GetLocale(50120).title, LowDataMgr.GetLocale(50121).title);
                yield break;
            }
            else
            {
                // With enough tickets the cost animation plays, and its finish calls StartGame,
                // which starts the raid with expend_cash false.
                PriceDirection();
            }
        }
       
    }
    else if ( curState == eReadyState.InfiniteTop )
    {
        // The tower stage must be unlocked for its level and map level before energy is checked.
        if (Immortal<NetData>.instance.CheckInfiniteClearStage((ushort)LowDataMgr.GetInfiniteStageData(stageid).level, LowDataMgr.GetInfiniteStageData(stageid).mapLevel) == false)
        {
            Immortal<UIMgr>.instance.OpenPopup("잠겨 있습니다.", delegate () { return; }, null);
            yield break;
        }

        int nUseCost = LowDataMgr.GetInfiniteStageData(stageid).useEnerge;
        if (Immortal<NetData>.instance.Energy < nUseCost)
        {
            Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(50058).desc, delegate () 
            {
            }
            , null);
            yield break;
        }

        // 출전 유닛 리스트
        List<uint> gsnList = new List<uint>();
        // Only the first three equipped slots count for the tower, and empty slots (0) are
        // skipped.
        for (int i = 0; i < 3; ++i)
        {
            if (DataManager.GetEquipedUnits()[i] != 0)
                gsnList.Add(DataManager.GetEquipedUnits()[i]);
        }
        if (gsnList.Count == 0)
        {
            StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(1517).desc));
            yield break;
        }
        SoundHelper.UIClickSound(203); // 게임시작

		// 넘어갈 때 자동으로 다시 true 되니까 처리

		Immortal<UIMgr>.instance.UICamera.enabled = false;
        // The UI camera has just been disabled to block input. The deck save and the start request
        // then run from the FrameDelay callback.
        TempCoroutine.instance.FrameDelay(1.0f, () => // 씬 로딩 연산 처리
        {
            // If the deck save fails, the camera is turned back on and the start request is never
            // sent.
            Singleton<WebSender>.instance.P_SAVE_ATTACKDECK((int)ProtocoleDeckType.DECK_INFINITETOP, Immortal<NetData>.instance.InfinitetopDeckList, delegate (Variant response2)
            {
                if ((string)response2["ecode"] != "0")
                {
                    if (GameDefine.TestMode)
                        Debug.Log("infinitetop deck save error");
                    Immortal<UIMgr>.instance.UICamera.enabled = true;
                    return;
                }

                Singleton<WebSender>.instance.P_INFINITE_START(stageid, gsnList, SelectBuffIdx,
                delegate (Variant response)
                {
                    // Stores stageid under the nickname plus a difficulty key, e.g. nickname +
                    // "Infinite_LastStage_Hard" for Hard. Normal and any other level use the
                    // Normal key.
                    if (eInfinitetopLevel == InfiniteTopPanel.InfiniteLevelType.Hard)
                        PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "Infinite_LastStage_Hard", (int)stageid);
                    else if (eInfinitetopLevel == InfiniteTopPanel.InfiniteLevelType.Hell)
                        PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "Infinite_LastStage_Hell", (int)stageid);
                    else
                        PlayerPrefs.SetInt(Immortal<NetData>.instance.Nickname + "Infinite_LastStage_Normal", (int)stageid);
                    PlayerPrefs.Save();

                    // The camera comes back on so an error leaves the UI usable. On success it is
                    // disabled again before the cost animation leads to PLAY_INFINITE.
                    Immortal<UIMgr>.instance.UICamera.enabled = true;
                    if ((string)response["ecode"] != "0")
                    {
                        return;
                    }

                    Immortal<UIMgr>.instance.UICamera.enabled = false;

                    // Counts the spent energy toward energy missions before the scene change.
                    MissionManager.UseEnergyQuestCheck((uint)nUseCost);
                    PriceDirection();
                });
            });
        });
    }
    else if (curState == eReadyState.WorldBoss)
    {
        WorldBossLowData.DataInfo inData = LowDataMgr.GetWorldBossData(stageid);

        // Outside the world boss join window, a toast is shown and nothing is sent.
        bool bJoinAble = UIMgr.CheckJoinTime(inData);
        if (bJoinAble == false)
        {
            Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(24951).title);
            yield break;
        }
        // FREE plays the cost animation, and StartGame then calls StartWorldBoss without cash.
        // PAID asks for cash first. Any other state only shows a toast.
        NetData.WorldBossPaidType PaidType = Immortal<NetData>.instance.getWorldBossTicketState(inData.worldbossStageId);
        if (PaidType == NetData.WorldBossPaidType.FREE)
		{
            PriceDirection();
        }  
        else if ( PaidType == NetData.WorldBossPaidType.PAID )
        {
            int njoinCnt = NetData.getWorldBossJoinCount();
            // Example: addEnterCost 100, enterCount 2, join count 3 and addEnterCostValue 50 give
            // 100 + (3 - 2) * 50 = 150.
            int price = (int)((int)inData.addEnterCost + (njoinCnt - (int)inData.enterCount) * (int)inData.addEnterCostValue);
            Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(24652).desc, price), delegate ()
            {
                if (price > Immortal<NetData>.instance.Cash)
                    UIMgr.Open("Popup/PopupGoShop").GetComponent<PopupGoShop>().SetMessage(string.Format(LowDataMgr.GetLocale(50052).desc, price - Immortal<NetData>.instance.Cash), delegate ()
                    {
                        UIMgr.Open("Shop/MiniShopPanel", false);
                    });
                else
                    StartWorldBoss(true);
            }, null);
            yield break;
        }
        else
        {
            Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(24652).title);   
            yield break;
        }
    }
    else
    {
        StageLowData.DataInfo inData = LowDataMgr.GetStage(stageid);
        // Stages whose id ends in 16 with a delayTime are on cooldown after a clear.
        // last_challenge_dt is in milliseconds, hence the division by 1000.
        if (stageid % 100 == 16 && inData.delayTime > 0)
        {
            if (Immortal<NetData>.instance.StageClearList.Find(data => data.stage_id == stageid) != null)
            {
                var curTime = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
                var StartTime = UIMgr.UnixTimeToDateTime((ulong)Immortal<NetData>.instance.StageClearList.Find(data => data.stage_id == stageid).last_challenge_dt / 1000);

                // Two seconds of slack are taken off the elapsed time. Example: delayTime 60 and
                // 30 seconds elapsed give 28 < 60, so the toast shows 60 - 28 = 32.
                if ((curTime - StartTime).TotalSeconds - 2 < (double)inData.delayTime)
                {
                    Immortal<UIMgr>.instance.OpenToastPanel(string.Format("{0}초 후에 입장이 가능합니다", ((double)inData.delayTime - ((curTime - StartTime).TotalSeconds - 2)).ToString("##")));
                    yield break;
                }
            }
        }

        // An energy shortfall popup offers to open the in-game energy shop, and the attempt ends.
        if (Immortal<NetData>.instance.Energy < inData.useValue)
        {
            Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(50058).desc, delegate()
            {
                UIMgr.GoToShop(ShopType.InGame, ShopCashType.Energy, 0);
            }, delegate() { }, LowDataMgr.GetLocale(50112).title, LowDataMgr.GetLocale(1028).title, LowDataMgr.GetLocale(50000).title);
            yield break;
        }
        List<uint> pcSnList = new List<uint>();
        {
            // GetEquipedUnits must have at least unitLimitNum entries; empty slots are skipped.
            for (int i = 0; i < inData.unitLimitNum; ++i)
            {
                if (DataManager.GetEquipedUnits()[i] != 0)
                    pcSnList.Add(DataManager.GetEquipedUnits()[i]);
            }
        }
        if (pcSnList.Count == 0)
        {
            StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(1517).desc));
            yield break;
        }
        // During the tutorial, no friend data is requested: event 304 fires and the game starts
        // with an empty friend value.
        if (TutorialMgr.TutorialActive == true)
        { // 튜토리얼 한정 친구데이터 요청 안함.
            Singleton<EventListner>.instance.TriggerEvent("TUTORIAL_CALL", 304);
            FriendTakePanel.StartGame(curState, stageid, string.Empty, SelectBuffIdx);
        }
        else
        {
            if (stageid % 100 == 16)
            {
                // Checks every earlier stage in the same hundred. Example: stage 1216 gives
                // AreaIdx 1200, and stages 1201 to 1215 must all be cleared with clear_rank 3.
                int AreaIdx = (int)(stageid / 100) * 100;
                for (int idx = 1; idx < 16; ++idx)
                {
                    if (Immortal<NetData>.instance.StageClearList.Find(data => data.stage_id == AreaIdx + idx) == null
                        || Immortal<NetData>.instance.StageClearList.Find(data => data.stage_id == AreaIdx + idx).clear_rank != 3)
                    {
                        Immortal<UIMgr>.instance.OpenPopup("환영던전은 이전 스테이지를 \n전부 별 3개로 완료해야 합니다.");
                        yield break;
                    }
                }
            }
                // In Single mode the start is handed to the friend selection panel with mode,
                // stage and paid buffs, and no cost animation is played.
                UIMgr.Open("Friend/FriendTakePanel", curState, stageid, SelectBuffIdx);
        }
    }



    yield return null;
}

/// <summary>
/// Blocks UI input and floats the cost above the ticket label, e.g. "5" becomes "-5". The label
/// fades from 1 to 0.1 after a 0.3s delay over 0.5s while rising 40 units over 0.5s.
/// </summary>
void PriceDirection()
{
    Immortal<UIMgr>.instance.UICamera.enabled = false;

    PriceDirect.gameObject.SetActive(true);
    PriceDirect.text = "-" + TicketLbl.text;
    // All three currency children are hidden first so only the one for the current mode ends up
    // visible.
    PriceDirect.transform.FindChild("shield").gameObject.SetActive(false);
    PriceDirect.transform.FindChild("energy").gameObject.SetActive(false);
    PriceDirect.transform.FindChild("world").gameObject.SetActive(false);

    if (curState == eReadyState.Raid)
        PriceDirect.transform.FindChild("shield").gameObject.SetActive(true);
    else if (curState == eReadyState.InfiniteTop)
        PriceDirect.transform.FindChild("energy").gameObject.SetActive(true);
    else if (curState == eReadyState.WorldBoss)
        PriceDirect.transform.FindChild("world").gameObject.SetActive(true);
    else
        PriceDirect.transform.FindChild("energy").gameObject.SetActive(true);

    TweenAlpha tAlpha = PriceDirect.GetComponent<TweenAlpha>();
    tAlpha.from = 1; tAlpha.to = 0.1f;
    tAlpha.delay = 0.3f;
    tAlpha.duration = 0.5f;
    tAlpha.ResetToBeginning();
    tAlpha.PlayForward();

    TweenPosition tPos = PriceDirect.GetComponent<TweenPosition>();
    tPos.from = TicketLbl.transform.localPosition;
    tPos.to = new Vector3(TicketLbl.transform.localPosition.x, TicketLbl.transform.localPosition.y + 40, TicketLbl.transform.localPosition.z);
    tPos.duration = 0.5f;
    tPos.ResetToBeginning();
    tPos.PlayForward();

    // StartGame is chained to the end of the position tween. The alpha tween ends later because of
    // its delay, and nothing waits for it.
    tPos.SetOnFinished(StartGame);

}

/// <summary>
/// Runs when the cost animation ends. Raid reaches this point only with enough tickets, so it
/// starts without cash.
/// </summary>
void StartGame()
{
    if (curState == eReadyState.Raid)
    {
        RaidLowData.DataInfo inData = LowDataMgr.GetRaidData(stageid);
        StartRaid(inData.unitLimitNum, false, inData.useValue);
    }
    else if (curState == eReadyState.InfiniteTop)
    {
        Immortal<SceneManager>.instance.GetState<InfiniteGameState>().SetInfiniteStageNum(stageid);
        Immortal<SceneManager>.instance.ActionEvent(_ACTION.PLAY_INFINITE);
    }
    else if (curState == eReadyState.WorldBoss)
    {
        StartWorldBoss();
    }
}

/// <summary>
/// Builds the deck from the first unitLimitNum equipped units, saves the deck list for the raid
/// type, then asks the server to start. On success it switches to the raid scene, fires
/// raidIdxAddCall once and resets auto-stage data.
/// </summary>
void StartRaid(byte unitLimitNum, bool expend_cash, int costvalue)
{
    List<uint> pcSnList = new List<uint>();
    for (int i = 0; i < unitLimitNum; ++i)
    {
        if (DataManager.GetEquipedUnits()[i] != 0)
            pcSnList.Add(DataManager.GetEquipedUnits()[i]);
    }
    // With no units equipped, an error popup is shown before any input is blocked or any request
    // is sent.
    if (pcSnList.Count == 0)
    {
        StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(1517).desc));
        return;
    }
    SoundHelper.UIClickSound(203); // 게임시작

    // 넘어갈 때 자동으로 다시 true 되니까 처리
    Immortal<UIMgr>.instance.UICamera.enabled = false;
    TempCoroutine.instance.FrameDelay(1.0f, () => // 씬 로딩 연산 처리
    {

        // Secret raids save the secret deck list and use their own start request. That request
        // does not pass expend_cash.
        if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
        {
            Singleton<WebSender>.instance.P_SAVE_ATTACKDECK((int)ProtocoleDeckType.DECK_SECRET, Immortal<NetData>.instance.SecretDeckList, delegate (Variant response2)
            {
                if ((string)response2["ecode"] != "0")
                {
                    if (GameDefine.TestMode)
                        Debug.Log("secret deck save error");
                    Immortal<UIMgr>.instance.UICamera.enabled = true;
                    return;
                }

                Singleton<WebSender>.instance.P_PLAY_RAID_SECRET_START(stageid, Immortal<NetData>.instance.InGameBuffs, pcSnList, delegate (Variant response)
                {
                    Immortal<UIMgr>.instance.UICamera.enabled = true;
                    if ((string)response["ecode"] != "0")
                    {
                        return;
                    }

                    Immortal<UIMgr>.instance.UICamera.enabled = false;

                    // Only the Secret path counts spent energy toward missions here.
                    MissionManager.UseEnergyQuestCheck((uint)costvalue);
                    Immortal<SceneManager>.instance.GetState<RaidGameState>().SetRaidStageNum(stageid);
                    Immortal<SceneManager>.instance.ActionEvent(_ACTION.PLAY_RAID);

                    if (raidIdxAddCall != null)
                    {
                        raidIdxAddCall();
                        raidIdxAddCall = null;
                    }
                    // Auto-stage data is reset on every successful start and re-armed only when
                    // raid auto start is on.
                    if (Immortal<NetData>.instance._AutoStageData != null)
                        Immortal<NetData>.instance._AutoStageData.AllReset();
                    if (RaidGameInfo.AutoStartActive && Immortal<NetData>.instance._AutoStageData != null)
                    {
                        Immortal<NetData>.instance._AutoStageData.AutoActiveCheck();
                    }
                });
            });

        }
        else
        {
            Singleton<WebSender>.instance.P_SAVE_ATTACKDECK((int)ProtocoleDeckType.DECK_RAID, Immortal<NetData>.instance.RaidDeckList, delegate (Variant response2)
            {
                if ((string)response2["ecode"] != "0")
                {
                    if (GameDefine.TestMode)
                        Debug.Log("raid deck save error");
                    Immortal<UIMgr>.instance.UICamera.enabled = true;
                    return;
                }

                // expend_cash tells the server whether this entry is paid in cash instead of
                // tickets.
                Singleton<WebSender>.instance.P_PLAY_RAID_START(stageid, Immortal<NetData>.instance.InGameBuffs, pcSnList, expend_cash,
                delegate (Variant response)
                {
                    // 넘어갈 때 자동으로 다시 true 되니까 처리
                    Immortal<UIMgr>.instance.UICamera.enabled = true;
                    if ((string)response["ecode"] != "0")
                    {
                        return;
                    }
                    Immortal<UIMgr>.instance.UICamera.enabled = false;

                    Immortal<SceneManager>.instance.GetState<RaidGameState>().SetRaidStageNum(stageid);
                    Immortal<SceneManager>.instance.ActionEvent(_ACTION.PLAY_RAID);

                    if (raidIdxAddCall != null)
                    {
                        raidIdxAddCall();
                        raidIdxAddCall = null;
                    }
                    if (Immortal<NetData>.instance._AutoStageData != null)
                        Immortal<NetData>.instance._AutoStageData.AllReset();
                    if (RaidGameInfo.AutoStartActive && Immortal<NetData>.instance._AutoStageData != null)
                    {
                        Immortal<NetData>.instance._AutoStageData.AutoActiveCheck();
                    }
                });
            });
        }
    });
}

/// <summary>
/// Sets the world boss stage and builds the deck from the first unitLimitNum equipped units. The
/// deck is saved as this list before the start request. It does not disable the UI camera itself,
/// though its error paths turn it on.
/// </summary>
public void StartWorldBoss(bool bUsecash = false )
{
    Immortal<SceneManager>.instance.GetState<WorldBossGameState>().SetWorldBossStageNum(stageid);
    WorldBossLowData.DataInfo inData = LowDataMgr.GetWorldBossData(stageid);

    List<uint> pcSnList = new List<uint>();

    for (int i = 0; i < inData.unitLimitNum; ++i)
    {
        if (DataManager.GetEquipedUnits()[i] != 0)
            pcSnList.Add(DataManager.GetEquipedUnits()[i]);
    }
    if (pcSnList.Count == 0)
    {
        StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(1517).desc));
        return;
    }

    TempCoroutine.instance.FrameDelay(1.0f, () => // 씬 로딩 연산 처리
    {
        Singleton<WebSender>.instance.P_SAVE_ATTACKDECK((int)ProtocoleDeckType.DECK_WORLDBOSS, pcSnList, delegate (Variant response2)
        {
            if ((string)response2["ecode"] != "0")
            {
                if (GameDefine.TestMode)
                    Debug.Log("WorldBoss deck save error");
                Immortal<UIMgr>.instance.UICamera.enabled = true;
                return;
            }
            Singleton<WebSender>.instance.P_WORLDBOSS_START(stageid, pcSnList, SelectBuffIdx, bUsecash,
                (response) =>
                {
                    if ((string)response["ecode"] != "0")
                    {
                        if (GameDefine.TestMode)
                            Debug.Log("P_WORLDBOSS_START error");
                        Immortal<UIMgr>.instance.UICamera.enabled = true;

                        // Known error codes map to popups. Any other code only turns the camera
                        // back on.
                        switch (response["ecode"].ToString())
                        {
                            case "E_20247": Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(24652).title, () => { return; }, false); break; // "도전권이 필요합니다.
                            case "E_20248": Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(24951).title, () => { return; }, false); break; // "지금은 활성화된 월드보스가 없습니다.
                            case "E_20225": Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(24648).title, inData.requireMinLevel), () => { return; }, false); break; // "[US 15]레벨이 필요합니다. 
                            case "E_20249": Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(24952).title, () => { return; }, false); break; // "오늘은 당신의 참가 차례가 아닙니다.
                        }
                    
                      return;
                    }


                    // Scene change happens only after a success code.
                    Immortal<SceneManager>.instance.ActionEvent(_ACTION.PLAY_WORLDBOSS);
                });
        });
    });
}

/// <summary>
/// Updates the buff option label for the toggled slot. Selecting shows that slot's name, and
/// deselecting any slot clears the label even if another slot is still selected.
/// </summary>
public void OnClickBuyBuff(BuffItemContent obj)
{
    if ( obj.bselected )
    {
        BuffOpIcon.gameObject.SetActive(true);
        BuffOpValue.text = LowDataMgr.GetLocale(obj.buffInfo.stringId).title;
    }
    else
    {
        BuffOpIcon.gameObject.SetActive(false);
        BuffOpValue.text = string.Empty;
    }
}


/// <summary>
/// Only in a Secret raid: each frame, the expiry is the open time (milliseconds / 1000) plus
/// secretAliveTime. Example: opened at 1000s with 600s alive gives an expiry of 1600s, so at 1700s
/// the span is -100 and the one-shot popup sends the user back.
/// </summary>
void Update()
{
    if (curState == eReadyState.Raid && Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
    {
        var getServertime = UIMgr.UnixTimeToDateTime((ulong)(Immortal<NetData>.instance.userInfo.last_ancient_open_dt / 1000));
        getServertime = getServertime.AddSeconds(secretAliveTime);
        var curTime = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
        System.TimeSpan spanTime = getServertime.Subtract(curTime);
        TitleLbl.text = TitleName + "(" + UIMgr.GetCoolTime_UnStr((ulong)Immortal<NetData>.instance.userInfo.last_ancient_open_dt, secretAliveTime / 60) + ")";

        if (spanTime.TotalSeconds < 0 && evtCheck == true)
        {
            Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(5000032).title, delegate () {
                Immortal<UIMgr>.instance.Prev(1);
            }, false);
            evtCheck = false;
        }
    }
}

/// <summary>
/// Clears the pending raid callback on back navigation so it can run only after a successful start.
/// </summary>
public override PrevReturnType Prev()
{
    if (curState == eReadyState.Raid)
        if (raidIdxAddCall != null) raidIdxAddCall = null;

    return base.Prev();
}

/// <summary>
/// Fills the four reward icons reward1 to reward4 with reward types 0 to 3.
/// </summary>
void SetStageStarRewardPanel()
{
    GameObject center = StageStarRewardPanel.transform.FindChild("Center").gameObject;
    if (center != null)
    {
        UISprite stage_reward_icon = center.transform.FindChild("reward1").GetComponent<UISprite>();
        ViewStarReward(stage_reward_icon, 0);
        UISprite stage_reward_icon2 = center.transform.FindChild("reward2").GetComponent<UISprite>();
        ViewStarReward(stage_reward_icon2, 1);
        UISprite stage_reward_icon3 = center.transform.FindChild("reward3").GetComponent<UISprite>();
        ViewStarReward(stage_reward_icon3, 2);
        UISprite stage_reward_icon4 = center.transform.FindChild("reward4").GetComponent<UISprite>();
        ViewStarReward(stage_reward_icon4, 3);
    }
}

/// <summary>
/// Looks up the stage and does nothing if it is missing. Stages whose id ends in 16 show rewardItem
/// on all four icons. Otherwise type 0 is energy, 1 is an item, 2 is ruby, and any other type reads
/// rewardGold.
/// </summary>
void ViewStarReward(UISprite icon, int rewardType)
{
    StageLowData.DataInfo inData = LowDataMgr.GetStage(stageid);

    if (inData != null)
    {
        if (inData.stageId % 100 == 16)
        {
            MailLowData.DataInfo info = LowDataMgr.GetMailData((ushort)inData.rewardItem);
            icon.spriteName = LowDataMgr.GetItemLowdata(info.itemLink).icon;
            // The count uses N0 grouping, e.g. 12000 becomes "12,000" in cultures that use commas.
            icon.transform.FindChild("cnt").GetComponent<UILabel>().text = string.Format(LowDataMgr.GetLocale(3014).title, info.value.ToString("N0"));
            icon.MakePixelPerfect();
            // MakePixelPerfect resizes the sprite to its native size, so the 0.9 scale is applied
            // after it.
            icon.transform.localScale = Vector3.one * 0.9f;
        }
        else
        switch(rewardType)
        {
            case 0:
                {
                    MailLowData.DataInfo info = LowDataMgr.GetMailData((ushort)inData.rewardEnergy);
                    icon.spriteName = "n_energy";
                    icon.transform.FindChild("cnt").GetComponent<UILabel>().text = string.Format(LowDataMgr.GetLocale(3014).title, info.value.ToString("N0"));
                    icon.MakePixelPerfect();
                    icon.transform.localScale = Vector3.one * 0.9f;
                }
                break;
            case 1:
                {
                    MailLowData.DataInfo info = LowDataMgr.GetMailData((ushort)inData.rewardItem);
                    icon.spriteName = LowDataMgr.GetItemLowdata(info.itemLink).icon;
                    icon.transform.FindChild("cnt").GetComponent<UILabel>().text = string.Format(LowDataMgr.GetLocale(3014).title, info.value.ToString("N0"));
                    icon.MakePixelPerfect();
                    icon.transform.localScale = Vector3.one * 0.9f;
                }
                break;
            case 2:
                {
                    MailLowData.DataInfo info = LowDataMgr.GetMailData((ushort)inData.rewardRuby);
                    icon.spriteName = "n_icon_ruby";
                    icon.transform.FindChild("cnt").GetComponent<UILabel>().text = string.Format(LowDataMgr.GetLocale(3014).title, info.value.ToString("N0"));
                    icon.MakePixelPerfect();
                    icon.transform.localScale = Vector3.one * 0.9f;
                }
                break;
            default:
                {
                    MailLowData.DataInfo info = LowDataMgr.GetMailData((ushort)inData.rewardGold);
                    icon.spriteName = "n_icon_ruby";
                    icon.transform.FindChild("cnt").GetComponent<UILabel>().text = string.Format(LowDataMgr.GetLocale(3014).title, info.value.ToString("N0"));
                    icon.MakePixelPerfect();
                    icon.transform.localScale = Vector3.one * 0.9f;
                }
                break;
        }
    }
}
}
