/*
 * Runs the pre-battle screen for a mine fight, where the player puts up to three inventory units
 * into three slots facing up to three enemy units, either as an expedition (eQuarryType.MY) or as
 * a raid. Init wires the buttons and slot clicks; LateInit reads the enemy list, mine info and
 * type from parameters, restores the saved selection from NetData.QuarryDeckList, builds the unit
 * list and both slot rows, and fills the cost and loot labels. The selection is held in three
 * places that the handlers keep in step: SelectGsn (slot index to gsn, mirrored to PlayerPrefs),
 * the bSelected flags in UnitDatas, and the MyRoot slot components. Starting a fight checks the
 * cost, saves the attack deck, sends the start request, plays a cost animation, and only when that
 * animation finishes does StartPvp copy both decks into NetData and switch scenes. For TARGET
 * raids a coroutine counts down the shared start timer and leaves the screen when it runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuarrySettingPanel : UIBasePanel 
{
    /// <summary>
    /// Copy of the last non-empty parameters array, so a later LateInit called with an empty array
    /// can reuse the same enemy list, mine and type.
    /// </summary>
    private object[] SaveParameters;

    /// <summary>
    /// Every descendant transform, inactive ones included, gathered once in Init and searched by
    /// name for all later element lookups.
    /// </summary>
    private Transform[] trn = null;

    /// <summary>
    /// Player slots 0 to 2; index i matches SelectGsn[i] and the GameObject named "MyRoot" plus
    /// i+1.
    /// </summary>
    private List<DeffenseSlot> MyRoot = new List<DeffenseSlot>();
    /// <summary>
    /// Enemy slots; slot i is paired with MyRoot[i] in CheckAttriButeData.
    /// </summary>
    private List<DeffenseSlot> TargetRoot = new List<DeffenseSlot>();

    // 현재 선택된 유닛 gsn
    private List<int> SelectGsn = new List<int>();
    // 유닛 slot data
    private List<NetData.UnitSlotData> UnitDatas = new List<NetData.UnitSlotData>();

    private UILabel StartTime;
    /// <summary>
    /// Locale format string with one placeholder for the seconds left, used by MineTime.
    /// </summary>
    private string strLimiteTime = null;
    /// <summary>
    /// Upper bound for the displayed countdown, read from config in Init.
    /// </summary>
    private float fLimitStartTime;

    private SorttingTab sSorttingTab;
    public UILabel PriceDirect;
    /// <summary>
    /// Set from parameters[2] in LateInit; it picks the expedition or raid branch for the start
    /// button, the cost icon and the PVP type.
    /// </summary>
    private eQuarryType quarryType;
    /// <summary>
    /// Public and static, holding the mine given in parameters[1] by the latest LateInit; its
    /// floor_number goes into the start requests and its production fields drive the loot estimate.
    /// </summary>
    public static NetData.MineInfo SelectMineInfo;

    /// <summary>
    /// Enemy units from parameters[0]; StartPvp copies them into NetData as the fight targets.
    /// </summary>
    private List<NetData.UnitData> enemylist = null;
    /// <summary>
    /// Handle to the running countdown, kept so a repeated LateInit can stop it before starting
    /// another.
    /// </summary>
    private Coroutine timeRoutine = null;

    public override void Init()
    {
        base.Init();
        trn = gameObject.GetComponentsInChildren<Transform>(true);
        StartTime = UIMgr.FindElement(trn, "StartTimeLbl").GetComponent<UILabel>();

        UIEventListener.Get(UIMgr.FindElement(trn, "StartButton")).onClick = (GameObject go) =>
        {
            // 유닛 슬롯 지정이 정상적인지 체크
            List<long> selectUnits = new List<long>();
            // Units sent to the server are taken from the bSelected flags in current list order,
            // which follows the active sort and not slot order.
            for (int i = 0; i < UnitDatas.Count; i++)
            { 
                if (UnitDatas[i].bSelected)
                {
                    selectUnits.Add((long)UnitDatas[i].unitData.pc_gsn);
                }
            }
            // With nothing selected no request is sent and only a popup is shown.
            if (selectUnits.Count == 0)
            {           
                Immortal<UIMgr>.instance.OpenPopup("전투를 시작할 유닛을 선택해주세요.", ()=> { }, null);
                return;
            }

            // 원정
            if (quarryType == eQuarryType.MY)
            {
                // Expedition branch: the player's energy must reach the configured cost before
                // anything is saved or sent.
                if (Immortal<NetData>.instance.Energy < LowDataMgr.GetConfigValue("Build_Mine_Energy_Cost"))
                {
                    Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(50058u).desc, () => { }, null);
                    return;
                }

                // The deck list is rebuilt from SelectGsn in slot order, zeros for empty slots
                // included; for SelectGsn [12, 0, 30] it becomes [12, 0, 30] while selectUnits
                // holds only 12 and 30.
                Immortal<NetData>.instance.QuarryDeckList.Clear();

                for (int i = 0; i < SelectGsn.Count; i++)
                    Immortal<NetData>.instance.QuarryDeckList.Add((uint)SelectGsn[i]);

                // The start request is nested in the save callback, so it is sent only after the
                // deck save answers with ecode "0"; any other code stops the chain.
                Singleton<WebSender>.instance.P_SAVE_ATTACKDECK(1u, Immortal<NetData>.instance.QuarryDeckList, (response) =>
                {
                    if ((string)response["ecode"] != "0")
                    {
                        if (GameDefine.TestMode) Debug.Log("arena deck save error");
                        return;
                    }

                    //광산 시작 신청
                    Singleton<WebSender>.instance.BUILD_MINE_START(SelectMineInfo.floor_number, selectUnits.ToArray(), (json) =>
                    {
                        // Only on success is the energy quest credited and the cost animation
                        // played, and that animation leads into StartPvp; on failure the screen
                        // stays as it is.
                        if ((bool)json["success"])
                        {
                            MissionManager.UseEnergyQuestCheck((uint)LowDataMgr.GetConfigValue("Build_Mine_Energy_Cost"));
                            PriceDirection();
                        }
                    });

                });

                // Ends the handler so the raid branch below never runs for an expedition.
                return;
            }

            // 약탈
            if (Immortal<NetData>.instance.dailyTicketDic[DailyTicketType.Mine].daily_ticket_cnt < LowDataMgr.GetConfigValue  ("Build_Mine_Cost_Count"))
            {
                Immortal<UIMgr>.instance.OpenPopup("약탈 티켓이 부족합니다.", () => { }, null);
                return;
            }

            // Raid branch, reached only when the mine ticket count is at least
            // Build_Mine_Cost_Count; the deck is rebuilt the same way as for an expedition.
            Immortal<NetData>.instance.QuarryDeckList.Clear();

            for (int i = 0; i < SelectGsn.Count; i++)
                Immortal<NetData>.instance.QuarryDeckList.Add((uint)SelectGsn[i]);

            //유닛 배치 저장
            Singleton<WebSender>.instance.P_SAVE_ATTACKDECK(1u, Immortal<NetData>.instance.QuarryDeckList, (response) =>
            {
                if ((string)response["ecode"] != "0")
                {
                    if (GameDefine.TestMode) Debug.Log("arena deck save error");
                    return;
                }
                //광산 시작 신청
                Singleton<WebSender>.instance.BUILD_MINE_MATCHSTART(SelectMineInfo.floor_number, selectUnits.ToArray(), (json) =>
                {
                    // On success the local ticket count drops by one before the animation starts,
                    // and the raid quest is checked after it.
                    if ((bool)json["success"])
                    {
                        Immortal<NetData>.instance.dailyTicketDic[DailyTicketType.Mine].daily_ticket_cnt--;
                        
                        PriceDirection();

                        MissionManager.TargetMinePvpQuestCheck();
                    }
                });

            });
        };

        // 내 유닛 덱
        MyRoot.Add(UIMgr.FindElement(trn, "MyRoot1").GetComponent<DeffenseSlot>());
        // Three player slots are looked up by fixed names; the click handler below parses the
        // digit back out of these names.
        MyRoot.Add(UIMgr.FindElement(trn, "MyRoot2").GetComponent<DeffenseSlot>());
        MyRoot.Add(UIMgr.FindElement(trn, "MyRoot3").GetComponent<DeffenseSlot>());

        //유닛 덱을 누르면 unfocus 하게 됨
        for (int i = 0; i < MyRoot.Count; i++)
        {
            // Clicking a filled player slot removes its unit from the selection.
            UIEventListener.Get(MyRoot[i].gameObject).onClick = (GameObject go) =>
            {
                // Slot index comes from the object name, so "MyRoot2" gives 2 - 1 = 1; renaming
                // the objects breaks this lookup.
                int idx = int.Parse(go.name.Replace("MyRoot", string.Empty)) - 1;
                // An empty slot has unitGsn 0 and clicks on it do nothing.
                if (MyRoot[idx].unitGsn != 0)
                {
                    for (int j = 0; j < UnitDatas.Count; j++)
                    {
                        // If no selected unit has this slot's gsn, nothing is cleared.
                        if (UnitDatas[j].bSelected && UnitDatas[j].unitData.pc_gsn == MyRoot[idx].unitGsn)
                        {
                            UnitDatas[j].bSelected = false;
                            // Clears the slot, re-pairs both rows, then zeroes SelectGsn and the
                            // saved PlayerPrefs entry for this slot.
                            MyRoot[idx].Init(0u);
                            CheckAttriButeData();
                            SaveUnitSlotGsn(idx, 0);
                            SoundHelper.UIClickSound(205);
                            break;
                        }
                    }
                }
            };
        }

        // 적 유닛 덱
        TargetRoot.Add(UIMgr.FindElement(trn, "EnermyRoot1").GetComponent<DeffenseSlot>());
        // Enemy slots use the "EnermyRoot" names as they stand in the scene.
        TargetRoot.Add(UIMgr.FindElement(trn, "EnermyRoot2").GetComponent<DeffenseSlot>());
        TargetRoot.Add(UIMgr.FindElement(trn, "EnermyRoot3").GetComponent<DeffenseSlot>());

        UIMgr.FindElement(trn, "InfoLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(5108u).desc;

        UIEventListener.Get(UIMgr.FindElement(trn, "BackBtn")).onClick = (GameObject go) =>
        {
            Immortal<UIMgr>.instance.Prev(1);
        };

        //스킬 변경 버튼
        UIBasePanel.Find<UILabel>(transform, "ChangeSkillBtn/Lbl").text = LowDataMgr.GetLocale(1511u).title;
        // The skill panel gets the gsns saved in PlayerPrefs, which SaveUnitSlotGsn writes
        // together with SelectGsn; missing keys read as 0 and are skipped.
        UIEventListener.Get(UIMgr.FindElement(trn, "ChangeSkillBtn")).onClick = (GameObject go) =>
        {
            List<int> unitSlotList = new List<int>();
            unitSlotList.Add(PlayerPrefs.GetInt("QuarrySettingSlot0"));
            unitSlotList.Add(PlayerPrefs.GetInt("QuarrySettingSlot1"));
            unitSlotList.Add(PlayerPrefs.GetInt("QuarrySettingSlot2"));

            List<uint> pcGsnList = new List<uint>();
            for (int i = 0; i < unitSlotList.Count; ++i)
            {
                if (unitSlotList[i] != 0)
                {
                    pcGsnList.Add((uint)unitSlotList[i]);
                }
            }

            UIMgr.Open("SkillChange/SkillChangePanel", pcGsnList);
        };

        // 남은시간
        strLimiteTime = LowDataMgr.GetLocale(5119u).title;
        // Config value used as the upper clamp when the countdown is shown.
        fLimitStartTime = LowDataMgr.GetConfigValue("Build_Mine_Start_time");

        // Sort tab placed at a fixed local position; choosing a tab calls SortUnit with its index.
        sSorttingTab = Immortal<UIMgr>.instance.CreateSortTap(this.transform, new Vector3(-560, -310, 0));
        sSorttingTab.Init(SortUnit);
    }

    // 가격 비용 지불
    private void PriceDirection()
    {
        // The UI camera is turned off here and back on a few lines below, within the same call.
        Immortal<UIMgr>.instance.UICamera.enabled = false;

        // Energy icon for an expedition, mineral icon for a raid, the same icons LateInit puts
        // next to the price.
        UISprite priceSprite = PriceDirect.transform.FindChild("SwordIcon").GetComponent<UISprite>();
        if (quarryType == eQuarryType.MY) priceSprite.spriteName = "n_energy";
        else priceSprite.spriteName = "n_icon_mineral_01";
        priceSprite.MakePixelPerfect();
        priceSprite.transform.localScale = Vector3.one * 0.7f;
        
        GameObject price = UIMgr.FindElement(trn, "PriceLbl");
        PriceDirect.gameObject.SetActive(true);
        // Copies the visible cost with a minus sign, so a PriceLbl of "5" shows "-5".
        PriceDirect.text = "-" + price.GetComponent<UILabel>().text;

        // Fades from full to 0.1 alpha over 0.5 s after a 0.3 s delay, ending about 0.8 s after
        // the start.
        TweenAlpha tAlpha = PriceDirect.GetComponent<TweenAlpha>();
        tAlpha.from = 1f;
        tAlpha.to = 0.1f;
        tAlpha.delay = 0.3f;
        tAlpha.duration = 0.5f;
        tAlpha.ResetToBeginning();
        tAlpha.PlayForward();

        // Moves the label up 40 units from PriceLbl's position over 0.5 s.
        TweenPosition tPosition = PriceDirect.GetComponent<TweenPosition>();
        tPosition.from = price.transform.localPosition;
        tPosition.to = new Vector3(price.transform.localPosition.x, price.transform.localPosition.y + 40, price.transform.localPosition.z);
        tPosition.duration = 0.5f;
        tPosition.ResetToBeginning();
        tPosition.PlayForward();

        Immortal<UIMgr>.instance.UICamera.enabled = true;

        // The fight starts when the move tween finishes, about 0.5 s in, while the fade may still
        // be running.
        tPosition.SetOnFinished(StartPvp);
    }

    // 광산 전투를 시작한다.
    private void StartPvp()
    {
        // Expedition maps to ExpeditionPvp; every other quarry type maps to QuarryPvp.
        PVPGameInfo.PvpType = (quarryType == eQuarryType.MY) ? ePVPTYPE.ExpeditionPvp: ePVPTYPE.QuarryPvp;

        // 공격덱 설정
        if (Immortal<NetData>.instance.QuarryDeckList == null)
            Immortal<NetData>.instance.QuarryDeckList = new List<uint>();

        // 블공격 유닛 gsns  list 초기화
        Immortal<NetData>.instance.QuarryDeckList.Clear();
        // Rebuilds the deck from bSelected flags in list order, replacing the slot-ordered list
        // with zeros written by the start handler; SelectGsn [12, 0, 30] ends up as two entries.
        for (int i = 0; i < UnitDatas.Count; i++)
        {
            if (UnitDatas[i].bSelected)
            {
                Immortal<NetData>.instance.QuarryDeckList.Add(UnitDatas[i].unitData.pc_gsn);
            }
        }

        // 타 유저에게 받은 유닛 상세 리스트 초기화.
        Immortal<NetData>.instance.ClearTargetUnitDatas();

        // Target unit data is reset and then filled from enemylist, so no targets from an earlier
        // fight remain.
        for (int i = 0; i < enemylist.Count; i++)
        {
            Immortal<NetData>.instance.AddTargetUnitData(enemylist[i]);
        }

        NetData.PVPDeckInfo DeckInfo = new NetData.PVPDeckInfo();

        // Only the first three enemies are copied into pvp_pc_gsn_1 to 3; any more are ignored,
        // and with fewer the remaining fields keep their defaults.
        for (int i = 0; i < enemylist.Count; i++)
        {
            if (i == 0)
            {
                DeckInfo.pvp_pc_gsn_1 = enemylist[i].pc_gsn;
            }
            else if (i == 1)
            {
                DeckInfo.pvp_pc_gsn_2 = enemylist[i].pc_gsn;
            }
            else if (i == 2)
            {
                DeckInfo.pvp_pc_gsn_3 = enemylist[i].pc_gsn;
            }
        }

        // A new deck info object is created and then filled through Set with the local DeckInfo.
        Immortal<NetData>.instance.pvpTargetDeffenseDeckInfo = new NetData.PVPDeckInfo();
        Immortal<NetData>.instance.pvpTargetDeffenseDeckInfo.Set(DeckInfo);

        // Hands control to the scene manager to load the fight.
        Immortal<SceneManager>.instance.ActionEvent(_ACTION.PLAY_PVP);
    }

    /// <summary>
    /// Paging panel, created on the first list build and later only refreshed through NowCreate.
    /// </summary>
    private ObjectPaging paging;

    public override void LateInit()
    {
        base.LateInit();

        // Hides the town light while this screen is open.
        if (TownState.TownLight != null) TownState.TownLight.SetActive(false);

        // An empty parameters array falls back to the saved copy; a non-empty one replaces the
        // copy element by element.
        if (parameters.Length == 0)
        {
            parameters = SaveParameters;
        }
        else
        {
            // 파라미터 저장
            SaveParameters = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++ )
            {
                SaveParameters[i] = parameters[i];
            }
        }

        BuildingBoardPanel.Instance.AllActive(false, true);

        // Index 2 holds the type as a boxed int, unboxed before the enum cast.
        quarryType = (eQuarryType)(int)parameters[2];

        // SelectGsn always starts as three zeros, then takes the first three entries of
        // QuarryDeckList; further entries are ignored.
        SelectGsn.Clear();
        SelectGsn.Add(0);
        SelectGsn.Add(0);
        SelectGsn.Add(0);

        //광산 덱
        for (int i = 0; i < Immortal<NetData>.instance.QuarryDeckList.Count; i++)
        {
            if (SelectGsn.Count > i)
                SelectGsn[i] = (int)Immortal<NetData>.instance.QuarryDeckList[i];
        }
        //지정된 덱만큼 소환을 해준다.
        CreateUnitList();//인벤에 있는 유닛들
        // Target slots are built after the unit list so CheckAttriButeData below sees both rows
        // filled.
        enemylist = (List<NetData.UnitData>)parameters[0];
        CreateTargetList(enemylist);
       
        CheckAttriButeData();

        // Must be set before the loot estimate below, which reads its timestamps and production
        // values.
        SelectMineInfo = (NetData.MineInfo)parameters[1];

        // Asset and loot panels appear only for raids.
        UIMgr.FindElement(trn, "AssetPanel").SetActive(quarryType != eQuarryType.MY);
        UIMgr.FindElement(trn, "LootItemPanel").SetActive(quarryType != eQuarryType.MY);

        if (quarryType == eQuarryType.MY) // 원정
        {
            // Expeditions show no countdown.
            StartTime.gameObject.SetActive(false);

            UIMgr.FindElement(trn, "StartButtonLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(5106u).title;

            UIMgr.FindElement(trn, "TitleLbl").GetComponent<UILabel>().text = LowDataMgr.GetLocale(5100u).title;
            // This label's text is what PriceDirection later shows with a minus sign.
            UIMgr.FindElement(trn, "PriceLbl").GetComponent<UILabel>().text = LowDataMgr.GetConfigValue("Build_Mine_Energy_Cost").ToString(); ;
            UIMgr.FindElement(trn, "SwordIcon").GetComponent<UISprite>().spriteName = "n_energy";
            UIMgr.FindElement(trn, "SwordIcon").GetComponent<UISprite>().MakePixelPerfect();
            UIMgr.FindElement(trn, "SwordIcon").transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
        else // 약탈
        {
            // Stops any countdown left from an earlier LateInit so two coroutines never lower the
            // timer at once.
            if (timeRoutine != null) StopCoroutine(timeRoutine);
            // Only TARGET raids count down; other non-MY types hide the timer label.
            if (quarryType == eQuarryType.TARGET)
            {
                StartTime.gameObject.SetActive(true);
                // First text is the raw seconds; MineTime applies the locale format from its first
                // frame on.
                StartTime.text = Immortal<NetData>.instance.MineStartTime.ToString("#0");
                timeRoutine = StartCoroutine(MineTime());
            }
            else StartTime.gameObject.SetActive(false);

            UIMgr.FindElement(trn, "StartButtonLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(5107u).title;

            // Title is a locale format filled with the matched opponent's name.
            UIMgr.FindElement(trn, "TitleLbl").GetComponent<UILabel>().text = string.Format(LowDataMgr.GetLocale(5110u).title, Immortal<NetData>.instance.MatchTargetName);
            UIMgr.FindElement(trn, "PriceLbl").GetComponent<UILabel>().text = LowDataMgr.GetConfigValue("Build_Mine_Cost_Count").ToString();
            UIMgr.FindElement(trn, "SwordIcon").GetComponent<UISprite>().spriteName = "n_icon_mineral_01";
            UIMgr.FindElement(trn, "SwordIcon").GetComponent<UISprite>().MakePixelPerfect();
            UIMgr.FindElement(trn, "SwordIcon").transform.localScale = Vector3.one;

            UIMgr.FindElement(trn, "MyNameLabel").GetComponent<UILabel>().text = Immortal<NetData>.instance.Nickname;
            UIMgr.FindElement(trn, "TargetNameLabel").GetComponent<UILabel>().text = Immortal<NetData>.instance.MatchTargetName;

            UIMgr.FindElement(trn, "LootInfoLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(5109u).title;

            // last_harvest_dt is divided by 1000 so both values passed to UnixTimeToDateTime are
            // in the same unit as RealTime.
            System.DateTime lastdate = UIMgr.UnixTimeToDateTime(SelectMineInfo.last_harvest_dt / 1000);
            System.DateTime now = UIMgr.UnixTimeToDateTime((ulong)Immortal<TimeMgr>.instance.RealTime);
            System.TimeSpan time = (now - lastdate);

            BuildLowData.MineInfo mineInfo = LowDataMgr.GetBuildMineInfo(SelectMineInfo.mine_id);;
 
            // The cast truncates the quotient before the x100: 3650 s elapsed with gold_prod_value
            // 60 gives 60, then 6000, then capped at goldMakeMax.
            uint goldtotal   = (uint)(time.TotalSeconds / SelectMineInfo.gold_prod_value) * 100;
            if (goldtotal > mineInfo.goldMakeMax) goldtotal = mineInfo.goldMakeMax;
            UIMgr.FindElement(trn, "LootItemSlot_1", "Label").GetComponent<UILabel>().text = UnitSummonPanel.SetValueComma((int)goldtotal);

            // Ruby, diamond and essence use the same elapsed-time division without x100, each
            // capped by its own maximum; essence is capped by itemMakeMax.
            uint rubytotal   = (uint)(time.TotalSeconds / SelectMineInfo.ruby_prod_value);
            if (rubytotal > mineInfo.rubyMakeMax) rubytotal = mineInfo.rubyMakeMax;
            UIMgr.FindElement(trn, "LootItemSlot_2", "Label").GetComponent<UILabel>().text = UnitSummonPanel.SetValueComma((int)rubytotal);
            
            uint diatotal    = (uint)(time.TotalSeconds / SelectMineInfo.diamond_prod_value);
            if (diatotal > mineInfo.diaMakeMax) diatotal = mineInfo.diaMakeMax;
            UIMgr.FindElement(trn, "LootItemSlot_3", "Label").GetComponent<UILabel>().text =UnitSummonPanel.SetValueComma((int)diatotal);
            
            uint exptotal    = (uint)(time.TotalSeconds / SelectMineInfo.essence_prod_value);
            if (exptotal > mineInfo.itemMakeMax) exptotal = mineInfo.itemMakeMax;
            UIMgr.FindElement(trn, "LootItemSlot_4", "Label").GetComponent<UILabel>().text = UnitSummonPanel.SetValueComma((int)exptotal);
            // Essence icon depends on the mine's essence_id.
            AssetInfoPanel.SetEssenceSprite(UIMgr.FindElement(trn, "LootItemSlot_4", "EssenceSprite").GetComponent<UISprite>(),  SelectMineInfo.essence_id);

            var daily_ticket = Immortal<NetData>.instance.GetDailyTicket(DailyTicketType.Mine);
            // Shows "Error" when no mine ticket entry exists; otherwise shows the count with group
            // separators.
            UIMgr.FindElement(trn, "SwordLabel").GetComponent<UILabel>().text = (daily_ticket == null ? "Error" : daily_ticket.daily_ticket_cnt.ToString("N0"));
        }

        // The cost label stays hidden until a start request succeeds.
        PriceDirect.gameObject.SetActive(false);

        sSorttingTab.LateInit();
    }

    /// <summary>
    /// Fills all three enemy slots; a missing or null entry leaves that slot empty through
    /// Init(0u).
    /// </summary>
    private void CreateTargetList(List<NetData.UnitData> enemy)
    {
        // 설정된 gsn의 유닛을 소환
        for (int i = 0; i < 3; i++)
        {
            if (enemy.Count > i && enemy[i] != null)
            {
                TargetRoot[i].SelectUnitGsn = 0;
                TargetRoot[i].Init(new object[] {enemy[i].pc_gsn, DeffenseSlot.TeamType.EnermyTeam });
            }
            else
                TargetRoot[i].Init(0u);
        }
    }

    private UIScrollView ScrollView;

    /// <summary>
    /// Rebuilds UnitDatas from NetData and restores the selection from SelectGsn.
    /// </summary>
    private void CreateUnitList()
    {
        if (ScrollView == null)
            ScrollView = UIMgr.FindElement(trn, "ScrollView").GetComponent<UIScrollView>();

        // Only units whose position counts as inventory are listed.
        UnitDatas.Clear();

        foreach (var unitInfo in Immortal<NetData>.instance.GetUnitDatas())
        {
            if (DataManager.GetInvenType(unitInfo.Value.pc_position, InvenType.Inven))
            {
                NetData.UnitSlotData unitdata = new NetData.UnitSlotData();
                unitdata.Setup(unitInfo.Value, eInvenType.DeffenseDeck, true, false);
                UnitDatas.Add(unitdata);
            }
        }

        // All player slots are emptied first, so a slot stays filled only when a matching unit is
        // found below.
        for (int i = 0; i < MyRoot.Count; i++)
        {
            MyRoot[i].Init(0u);
        }

        // Each saved gsn marks its unit as selected; a gsn with no matching unit, 0 included,
        // resets that slot and its PlayerPrefs entry.
        for (int i = 0; i < SelectGsn.Count; i++)
        {
            bool bSelect = false;
            for (int j = 0; j < UnitDatas.Count; j++)
            {
                if (UnitDatas[j].unitData.pc_gsn == SelectGsn[i])
                {
                    UnitDatas[j].bSelected = true;
                    bSelect = true; 
                    break;
                }
            }

            if (!bSelect)
            {
                SaveUnitSlotGsn(i, 0);
            }
        }

        // Each selected unit is placed in the slot whose SelectGsn holds its gsn.
        for (int i = 0; i < UnitDatas.Count; i++)
        {
            if (UnitDatas[i].bSelected)
            {
                for (int j = 0; j < SelectGsn.Count; j++)
                {
                    if (SelectGsn[j] == UnitDatas[i].unitData.pc_gsn)
                    {
                        MyRoot[j].Init(new object[] { (uint)UnitDatas[i].unitData.pc_gsn, DeffenseSlot.TeamType.MyTeam});
                        break;
                    }
                }
            }
        }

        // bEnter is false for this first sort, so the repeat flag passed to SorttingStart is
        // false; the flag is true only when the same tab is chosen again later.
        bEnter = false;
        SortUnit(Singleton<SorttingUnit>.instance.SortTabState);
        bEnter = true;

        ScrollView.SetPanelPos(Vector3.zero);
        if (paging == null)
            paging = ObjectPaging.CreatePagingPanel(ScrollView.gameObject, UIMgr.FindElement(trn, "Grid")
            , Resources.Load("UI/UnitkeepInvenContent") as GameObject, 1, 16, UnitDatas.Count, 5.0f, PagingObject, ObjectPaging.eScrollType.Horizontal, UnitDatas.Count < 17);
        else
            paging.NowCreate(UnitDatas.Count);

    }

    private bool bEnter = false;
    private int NowIdx = -1;

    /// <summary>
    /// Indices 0 to 3 pick Get, Grade, Level and Element; any other index sorts nothing but still
    /// records NowIdx and refreshes the list.
    /// </summary>
    public void SortUnit(int idx)
    {
        if (idx == 0)
            Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Get, bEnter && NowIdx == idx);
        else if (idx == 1)
            Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Grade, bEnter && NowIdx == idx);
        else if (idx == 2)
            Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Level, bEnter && NowIdx == idx);
        else if (idx == 3)
            Singleton<SorttingUnit>.instance.SorttingStart(UnitDatas, SorttingUnit.SortState.Element, bEnter && NowIdx == idx);

        NowIdx = idx;

        // Scroll resets to the start so the refreshed list begins at the first unit.
        ScrollView.SetPanelPos(Vector3.zero);

        if (paging == null)
           paging = ObjectPaging.CreatePagingPanel(ScrollView.gameObject, UIMgr.FindElement(trn, "Grid")
            , Resources.Load("UI/UnitkeepInvenContent") as GameObject, 1, 16, UnitDatas.Count, 5.0f, PagingObject, ObjectPaging.eScrollType.Horizontal, UnitDatas.Count < 17);
        else
            paging.NowCreate(UnitDatas.Count);
    }

    /// <summary>
    /// Caches the content component for each pooled item so GetComponent runs once per object.
    /// </summary>
    Dictionary<GameObject, UnitkeepInvenContent> PagingObjDic = new Dictionary<GameObject,UnitkeepInvenContent>();
    /// <summary>
    /// Paging callback for one item; an index beyond UnitDatas leaves the item blank and hidden.
    /// </summary>
    public void PagingObject(int idx, GameObject obj)
    {
        if (!PagingObjDic.ContainsKey(obj))
            PagingObjDic.Add(obj, obj.GetComponent<UnitkeepInvenContent>());

        UnitkeepInvenContent cnt = PagingObjDic[obj];
        if (UnitDatas.Count > idx)
        {
            cnt.Init(UnitDatas[idx]);
            cnt.EquipItemCheck();
            cnt.CallBack = InvenCallBack;
            TouchUnitInfo.SetOnPressInvenSlot(cnt.gameObject, quarryType != eQuarryType.MY);
            
            if (cnt.MaxLevelMedal != null)
            {
                // The max-level medal is shown when user_max_level has an entry for this unit's
                // pc_id.
                NetData.UnitMaxLevelData ldata = Immortal<NetData>.instance.user_max_level.Find(data => data.pc_id == cnt.SlotData.unitData.pc_id);
                if (ldata != null)
                    cnt.MaxLevelMedal.gameObject.SetActive(true);
                else
                    cnt.MaxLevelMedal.gameObject.SetActive(false);
            }

            // 최초 로직 초기화시 저장되어 있는
            bool bSelect = false;
            // bSelected is set again from SelectGsn each time an item is drawn, so SelectGsn
            // decides what shows as selected.
            for (int i = 0; i < SelectGsn.Count; i++)
            {
                if (SelectGsn[i] == cnt.SlotData.unitData.pc_gsn)
                {
                    cnt.SlotData.bSelected = true;
                    bSelect = true;
                    break;
                }
            }
            if (!bSelect)
            {
                if (cnt.SlotData.bSelected)
                    cnt.SlotData.bSelected = false;
            }
        }
        else
        {
            cnt.Init(null);
            cnt.AllActive(false);
        }

        // Each item is drawn at 90% size in x and y.
        obj.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
    }

    //보관소 슬롯 콜백
    private void InvenCallBack(GameObject _obj)
    {
        var cntSc = _obj.GetComponent<UnitkeepInvenContent>();
        var unitData = cntSc.SlotData.unitData;

        // 하급 유닛이라면 제외
        var unitData_low = LowDataMgr.GetUnitData(unitData.pc_id);
        // Only units of low-data type 1 can be used; others show an error naming their grade.
        if (unitData_low.type != 1)
        {
            var gradeData = LowDataMgr.GetUnitGradeData(unitData.pc_id, unitData.star_grade, unitData.pc_awaken_type); ;
            this.StartCoroutine(UIHelper.ErrPopup(string.Format(LowDataMgr.GetLocale(1323u).title, LowDataMgr.GetLocale(gradeData.stringId).title), null));
            return;
        }

        // 선택된 슬롯이라면 빼고 셋팅해준다.
        if (cntSc.SlotData.bSelected == true)
        {
            // Deselecting clears the flag and, if the gsn sits in a slot, clears that slot,
            // re-pairs both rows and zeroes the saved gsn.
            cntSc.SlotData.bSelected = false;
            SoundHelper.UIClickSound(205);
            if (SelectGsn.Contains((int)cntSc.SlotData.unitData.pc_gsn))
            {
                for (int i = 0; i < SelectGsn.Count; i++)
                {
                    if (SelectGsn[i] == (int)cntSc.SlotData.unitData.pc_gsn)
                    {
                        MyRoot[i].Init(0u);

                        CheckAttriButeData();
                        SaveUnitSlotGsn(i, 0);
                        break;
                    }
                }
            }
        }
        else
        {
            //이미 같은 타입이 선택되어 있는가
            for (int i = 0; i < UnitDatas.Count; i++)
            {
                // Only one unit per pc_id may be selected, so a second copy of the same kind is
                // refused.
                if (UnitDatas[i].bSelected && UnitDatas[i].unitData.pc_id == unitData.pc_id)
                {
                    Immortal<UIMgr>.instance.OpenToastPanel("같은 타입의 유닛을 선택할수 없습니다");
                    return;
                }
            }

            //3군데 슬롯 확인
            bool bInvalidSlot = true;
            // The deck counts as full only when all three MyRoot slots have a nonzero unitGsn.
            for (int i = 0; i < MyRoot.Count; i++)
            {
                if (MyRoot[i].unitGsn == 0)
                {
                    bInvalidSlot = false;
                    break;
                }
            }
            if (bInvalidSlot)
            {
                Immortal<UIMgr>.instance.OpenToastPanel("모든 슬롯에 유닛이 배치 되었습니다.");
                return;
            }

            // Takes the first zero in SelectGsn; with SelectGsn [12, 0, 30] the unit goes to slot
            // index 1.
            for (int i = 0; i < SelectGsn.Count; i++)
            {
                if (SelectGsn[i] == 0)
                {
                    cntSc.SlotData.bSelected = true;
                    SaveUnitSlotGsn(i, (int)cntSc.SlotData.unitData.pc_gsn);
                    MyRoot[i].Init(new object[] { cntSc.SlotData.unitData.pc_gsn, DeffenseSlot.TeamType.MyTeam});

                    SoundHelper.UIClickSound(204);
                    CheckAttriButeData();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Keeps SelectGsn and the PlayerPrefs keys QuarrySettingSlot0 to 2 equal; the skill change
    /// button reads those keys.
    /// </summary>
    private void SaveUnitSlotGsn(int slot, int gsn)
    {
        SelectGsn[slot] = gsn;
        PlayerPrefs.SetInt("QuarrySettingSlot" + slot, gsn);
    }

    /// <summary>
    /// Sets the level and grade widgets under RootName, removes an old clone under ModelParent,
    /// then spawns the unit model there.
    /// </summary>
    private void CreateModel(NetData.UnitData unitdata, string RootName, Transform ModelParent)
    {
        var lblLv = UIMgr.FindElement(this.trn, RootName, "LvLbl").GetComponent<UILabel>();
        lblLv.text = "Lv." + DataManager.GetUnitLevel(unitdata.star_grade, unitdata.pc_exp, unitdata.pc_transcend_grade);

        var spGrade = UIMgr.FindElement(this.trn, RootName, "Grade").GetComponent<UISprite>();
        UIHelper.ChangeGradeSprite(spGrade, unitdata.star_grade, 1f, unitdata.pc_awaken_type, (byte)unitdata.pc_transcend_grade);

        // 캐릭터 간이로 생성
        Transform[] trs = ModelParent.GetComponentsInChildren<Transform>(true);
        // Only the first child with "(Clone)" in its name is destroyed before the new model is
        // created.
        for (int i = 0; i < trs.Length; i++)
        {
            if (trs[i].name.Contains("(Clone)"))
            {
                DestroyImmediate(trs[i].gameObject);
                break;
            }
        }

        UIHelper.CreateAndPlacementUnit(unitdata, ModelParent, 0, (go) =>
        {
            // If model creation returns null, a popup is shown and confirming it sends the game
            // back to login.
            if (go == null)
            {
                Immortal<UIMgr>.instance.OpenPopup("네트워크 상태가 원할하지 않습니다.\n게임을 재접속합니다.", () =>
                {
                    Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);
                }, false);
                return;
            }

            // Model is scaled by 100, centred on its parent and moved to layer 8 with all its
            // children.
            go.transform.localScale = new Vector3(100, 100, 100);
            go.transform.localPosition = Vector3.zero;

            NGUITools.SetChildLayer(go.transform, 8);

            // When _UiOpenEvent is set it receives the model; otherwise the rim colour on every
            // material is set to transparent black.
            if (_UiOpenEvent != null)
            {
                _UiOpenEvent.AddUnits(go);
            }
            else
            {
                SkinnedMeshRenderer[] Models = go.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                for (int i = 0; i < Models.Length; i++)
                {
                    for (int j = 0; j < Models[i].materials.Length; j++)
                    {
                        Models[i].materials[j].SetColor("_RimColor", new Color32(0, 0, 0, 0));
                    }
                }

            }
        }, eTeamType.Min, 0u);
    }


    /// <summary>
    /// Each frame subtracts deltaTime from the timer stored in NetData, so the remaining time is
    /// shared outside this panel.
    /// </summary>
    IEnumerator MineTime()
    {
        while (true)
        {
            yield return null;

            Immortal<NetData>.instance.MineStartTime -= Time.deltaTime;

            // Under 10 s the value is shown in red as an absolute value; "#0" rounds, so 9.6 shows
            // as 10.
            if (Immortal<NetData>.instance.MineStartTime < 10f)
            {
                StartTime.text = string.Format(strLimiteTime, "[FF0000]" + Mathf.Abs(Immortal<NetData>.instance.MineStartTime).ToString("#0"));
            }
            else
            {
                // From 10 s up the shown value is clamped between 0 and fLimitStartTime.
                StartTime.text = string.Format(strLimiteTime, Mathf.Clamp(Immortal<NetData>.instance.MineStartTime, 0, fLimitStartTime).ToString("#0"));
            }

            // 0초가 되면 다시 메인페이지로 돌아감
            if (Immortal<NetData>.instance.MineStartTime <= 0.1f)
            {
                // At 0.1 s or less an open unit info panel is hidden and a popup is shown;
                // confirming it closes this panel and QuarryPanel, then shows MineStartPanel, or
                // ChallengedMapPanel if that is not found.
                var pannel = UIMgr.GetUI("UnitInfoPanel");
                if (pannel != null && pannel.activeSelf)
                {
                    pannel.GetComponent<UIBasePanel>().Hide();
                }
                Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(50095u).desc, () =>
                {
			        CloseEvent();
                    var baseUI = UIMgr.GetUI("QuarryPanel");
                    if (baseUI != null)
                        baseUI.GetComponent<UIBasePanel>().CloseEvent();
                    var baseUI1 = UIMgr.GetUI("MineStartPanel");
                    if (baseUI1 != null)
                    {
                        baseUI1.GetComponent<UIBasePanel>().Show();
                    }
                    else
                    {
                        var baseUI2 = UIMgr.GetUI("ChallengedMapPanel");
                        if (baseUI2 != null)
                            baseUI2.GetComponent<UIBasePanel>().Show();
                    }
                }, false);
                // The coroutine ends after the popup opens, so the timer stops being lowered.
                yield break;
            }
        }
    }

    // 사용 스킬 변경하기
    private void CheckAttriButeData()
    {
        MyRoot[0].SetTargetUnit(TargetRoot[0].unitData != null ? TargetRoot[0].unitData.pc_id : 0);
        MyRoot[1].SetTargetUnit(TargetRoot[1].unitData != null ? TargetRoot[1].unitData.pc_id : 0);
        MyRoot[2].SetTargetUnit(TargetRoot[2].unitData != null ? TargetRoot[2].unitData.pc_id : 0);
        TargetRoot[0].SetTargetUnit(MyRoot[0].unitData != null ? MyRoot[0].unitData.pc_id : 0);
        TargetRoot[1].SetTargetUnit(MyRoot[1].unitData != null ? MyRoot[1].unitData.pc_id : 0);
        TargetRoot[2].SetTargetUnit(MyRoot[2].unitData != null ? MyRoot[2].unitData.pc_id : 0);
    }
}
