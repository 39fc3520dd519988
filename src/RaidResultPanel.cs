/*
 * Shows the outcome of a raid stage and offers what to do next: restart, step to a neighbouring
 * difficulty, go back to a map or town, or let auto mode start the next run by itself. Init wires
 * the buttons once, and LateInit fills the panel for each showing from parameters[0], the win
 * flag. The win flag also picks the unit animations built in CreateModel. While auto mode is on,
 * Update counts AutoStartDelay down and then calls OnClickDirectStart, which checks energy or
 * tickets, may buy more, and hands off to StartRaid for the server request. The curRaidType value
 * on NetData (Main or Secret) decides which data table, cost resource and menu each step uses. A
 * one-second TimeUpdate coroutine, started in OnEnable, keeps the ticket or energy recharge
 * display current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TinyJSON;

public class RaidResultPanel : UIBasePanel
{
    /// <summary>
    /// Highest stage level; at this level or above the Next button is hidden and its handler does
    /// nothing.
    /// </summary>
    private const int LAST_LEVEL = 9;
    public GameObject AutoStartButton;
    public GameObject AutoStartButtonSprite;
    public GameObject EnergyMenu;
    public GameObject EnergyTimePanel;
    public GameObject RaidMenu;
    public UILabel successLbl;
    public UILabel notSuccessLbl;
    /// <summary>
    /// Every child transform, inactive ones included, collected once in Init. Each FindElement
    /// lookup by name searches this cache.
    /// </summary>
    Transform[] trn;
    public GameObject ImmediatelyButton;
    public GameObject prevBtn;

    public GameObject RaidTimePanel;
    public GameObject NextButton;
    public UILabel NowStageLabel;
    public UILabel RaidLabel;
    public UILabel RaidTimeLabel;

    public UILabel EnergyLabel;
    public UILabel EnergyTimeLabel;
    /// <summary>
    /// Set from parameters[0] in LateInit. The Next handler, the victory animation choice and the
    /// reward insertion all read it afterwards.
    /// </summary>
    bool IsWin;

    /// <summary>
    /// Maps each spawned unit model to its idle animation name, so LateInit can replay that clip on
    /// models that still exist when the panel is shown again.
    /// </summary>
    Dictionary<GameObject, string> Models = new Dictionary<GameObject, string>();

    /// <summary>
    /// Seconds left before auto mode starts the next run. It is reset to 5 in LateInit and after
    /// the auto settings close. Update sets it to float.MaxValue to stop a second start.
    /// </summary>
    float AutoStartDelay = 5.0f;

    /// <summary>
    /// Registers the click handlers and sets the fixed button texts. The handlers read
    /// RaidDiffList.SelectRaidID, curRaidType and IsWin when clicked, not when registered, so they
    /// always act on the latest result shown.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // The true argument includes inactive children, so buttons that are hidden at this point
        // can still be found.
        trn = gameObject.GetComponentsInChildren<Transform>(true);

        // Does the same as the back action in Prev.
        UIEventListener.Get(UIMgr.FindElement(trn, "TownButton")).onClick = (go) =>
        {
            Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_NEXT);
        };

        UIEventListener.Get(UIMgr.FindElement(trn, "MapButton")).onClick = (go) =>
        {
            Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_MAP, 0);
        };

        UIEventListener.Get(UIMgr.FindElement(trn, "StageSelectButton")).onClick = (go) =>
        {
            Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.RAID_GAME, _ACTION.GO_MAP, 0);
        };

        UIEventListener.Get(prevBtn).onClick = (go) =>
        {
            Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_MAP, 0);
        };

        UIEventListener.Get(UIMgr.FindElement(trn, "ReStartButton")).onClick = (go) =>
        {
            // If a secret raid is no longer active, a restart is refused. Confirming the popup
            // resets the auto stage data and returns to the map instead of opening the ready
            // panel.
            if ((Immortal<NetData>.instance.curRaidType == eRaidType.Secret) && (!Immortal<NetData>.instance.GetActiveSecretDungeon()))
            {
                Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(1541).title, () =>
                {
                    Immortal<NetData>.instance.AutoStartStageReset();
                    Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_MAP,0);
                });

            }
            else
            {
                // Reopens the ready panel for the same raid ID that was just played.
                UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.Raid,  RaidDiffList.SelectRaidID); 
             
                Hide();
            }
        };

        // Moves one difficulty step: up after a win, down after a loss. The new ID is not stored
        // at once; it is handed to ReadyPanel as raidIdxAddCall, so SelectRaidID changes only if
        // that panel invokes the callback.
        UIEventListener.Get(NextButton).onClick = (go) =>
        {
            if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
            {
                // The popup also switches curRaidType back to Main before leaving, so later
                // screens treat the player as entering through the normal raid menu.
                if (!Immortal<NetData>.instance.GetActiveSecretDungeon())
                {
                    Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale((uint)LocaleText.Raid_Nodungeon).title, () =>
                    {
                        Immortal<NetData>.instance.curRaidType = eRaidType.Main;   // 레이드 메뉴를 통한 진입 변경
                        Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_MAP, 0);
                    });

                    return;
                }

                RaidLowData.SecretDataInfo data = LowDataMgr.GetSecretRaidData(RaidDiffList.SelectRaidID);

                // At LAST_LEVEL or above a click does nothing. LateInit hides the button in that
                // case for secret raids.
                if (data.level < LAST_LEVEL)
                {
                    if (IsWin)
                    {
                        SetAutoMode(false);
                        // After a win the next ID is used, e.g. SelectRaidID 1005 opens the ready
                        // panel for 1006, and SelectRaidID becomes 1006 only through
                        // raidIdxAddCall. Auto mode is switched off first so Update cannot start a
                        // run while the panel is open.
                        GameObject obj = UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.Raid, RaidDiffList.SelectRaidID + 1);

                        obj.GetComponent<ReadyPanel>().raidIdxAddCall = () =>
                        {
                            RaidDiffList.SelectRaidID = RaidDiffList.SelectRaidID + 1;
                        };
                        Hide();
                    }
                    else
                    {
                        // Level 1 has no lower difficulty to fall back to, so a loss here only
                        // shows an error.
                        if (data.level == 1)
                        {
                            StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale((uint)LocaleText.Raid_Nortry).title, () => { }));
                            return;
                        }
                        SetAutoMode(false);
                        // After a loss the previous ID is offered, e.g. 1005 becomes 1004.
                        GameObject obj = UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.Raid, RaidDiffList.SelectRaidID - 1);
                        obj.GetComponent<ReadyPanel>().raidIdxAddCall = () =>
                        {
                            RaidDiffList.SelectRaidID = RaidDiffList.SelectRaidID - 1;
                        };
                        Hide();
                    }
                }
            }
            else if (Immortal<NetData>.instance.curRaidType == eRaidType.Main)
            {
                RaidLowData.DataInfo data = LowDataMgr.GetRaidData(RaidDiffList.SelectRaidID);

                if (data.level < LAST_LEVEL)
                {
                    if (IsWin)
                    {
                        // Main raids also check the user level. The step happens only if the
                        // neighbouring entry exists and its levelLimit is no higher than
                        // UserLevel. If the entry is missing, the click does nothing.
                        RaidLowData.DataInfo nextdata = LowDataMgr.GetRaidData(RaidDiffList.SelectRaidID + 1);
                        if (nextdata != null)
                        {
                            if (nextdata.levelLimit <= Immortal<NetData>.instance.UserLevel)
                            {
                                SetAutoMode(false);
                                GameObject obj = UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.Raid, RaidDiffList.SelectRaidID + 1);
                                obj.GetComponent<ReadyPanel>().raidIdxAddCall = () =>
                                {
                                    RaidDiffList.SelectRaidID = RaidDiffList.SelectRaidID + 1;
                                };
                                Hide();
                            }
                            else
                            {
                                // The required level is formatted into the locale description, so
                                // the player sees which level unlocks the stage.
                                StartCoroutine(UIHelper.ErrPopup(string.Format(LowDataMgr.GetLocale((uint)LocaleText.Raid_Nounlock).desc, (uint)(nextdata.levelLimit)), () => { }));
                            }
                        }
                    }
                    else
                    {
                        if (data.level == 1)
                        {
                            StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale((uint)LocaleText.Raid_Nortry).title, () => { }));
                        }
                        else
                        {
                            RaidLowData.DataInfo nextdata = LowDataMgr.GetRaidData(RaidDiffList.SelectRaidID - 1);
                            if (nextdata != null)
                            {
                                if (nextdata.levelLimit <= Immortal<NetData>.instance.UserLevel)
                                {
                                    SetAutoMode(false);
                                    GameObject obj = UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.Raid, RaidDiffList.SelectRaidID - 1);
                                    obj.GetComponent<ReadyPanel>().raidIdxAddCall = () =>
                                    {
                                        RaidDiffList.SelectRaidID = RaidDiffList.SelectRaidID - 1;
                                    };
                                    Hide();
                                }
                                else
                                {
                                    StartCoroutine(UIHelper.ErrPopup(string.Format(LowDataMgr.GetLocale((uint)LocaleText.Raid_Nounlock).desc, (uint)(nextdata.levelLimit)), () => { }));
                                }
                            }
                        }
                    }
                }
            }
        };

        UIEventListener.Get(AutoStartButton).onClick = (sender) =>
        {
            // The current time scale is saved before the game is paused, so the auto settings
            // callback can restore it.
            float OrgScale = Time.timeScale;

            ((G_GameInfo._GameInfo) as RaidGameInfo)._AutoStagePanel.Show();
            ((G_GameInfo._GameInfo) as RaidGameInfo)._AutoStagePanel.EndCallBack = () =>
            {
                // Copies the auto flag chosen in the settings panel to the button sprite. Turning
                // auto on also restarts the five-second countdown.
                SetAutoMode(RaidGameInfo.AutoStartActive);
                Time.timeScale = OrgScale;

                if (RaidGameInfo.AutoStartActive)
                {
                    AutoStartDelay = 5.0f;
                }
            };
            // Pauses the game. The pause lasts until EndCallBack runs. Update's countdown uses
            // Time.deltaTime, which is scaled by timeScale, so it is frozen too.
            Time.timeScale = 0f;
        };

        UIEventListener.Get(EnergyMenu).onClick = GotoShopEnergy;

        // 텍스트 표시
        UIMgr.FindElement(trn, "ReStartButtonLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(2906).title;
        UIMgr.FindElement(trn, "MapButtonLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(3321).title;
        UIMgr.FindElement(trn, "TownButtonLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(5114).title;
    }

    /// <summary>
    /// Keeps the static RaidGameInfo.AutoStartActive flag and the toggle sprite in step. Every auto
    /// on/off change in this class goes through here.
    /// </summary>
    void SetAutoMode(bool type)
    {
        RaidGameInfo.AutoStartActive = type;
        AutoStartButtonSprite.SetActive(RaidGameInfo.AutoStartActive);
    }

    /// <summary>
    /// Back input leaves through GO_NEXT. Returning Not stops the base panel from doing its own
    /// back handling.
    /// </summary>
    public override PrevReturnType Prev()
    {
        Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_NEXT);
        return PrevReturnType.Not;
    }

    /// <summary>
    /// Runs each time the panel is shown with a result. It first resets shared visuals, then, only
    /// if parameters were passed, fills the unit slots, rewards, labels and Next button for that
    /// result.
    /// </summary>
    public override void LateInit()
    {
        AutoStartButtonSprite.SetActive(RaidGameInfo.AutoStartActive);
        AutoStartDelay = 5.0f;

        // Replays the idle clip on models kept from an earlier showing. Entries whose model was
        // destroyed compare equal to null in Unity and are skipped.
        foreach (var item in Models)
        {
            if (item.Key != null)
            {
                if (item.Key.animation != null)
                {
                    item.Key.animation.Play(item.Value);
                }
            }
        }

        GameObject assetPanel = UIMgr.GetUI("AssetInfoPanel");
        if (assetPanel != null)
        {
            if (assetPanel.activeSelf)
                assetPanel.GetComponent<UIBasePanel>().Hide();
        }

        UIHelper.SetMainCameraActive(true);

        // Without parameters the win flag is unknown, so the slots, rewards and button state are
        // left as they were.
        if (parameters == null || parameters.Length == 0)
            return;

        // parameters[0] must be a boolean; the cast throws for any other type.
        IsWin = (bool)parameters[0];

        List<Pc> grids = G_GameInfo.GameInfo.FindPlayerController(0).Units;

        // Clone and helper units are removed so only the player's own units fill the slots. The
        // i-- keeps the loop from skipping the element that moves into index i after RemoveAt.
        for (int i = 0; i < grids.Count; i++)
        {
            if (grids[i].IsClone || grids[i].IsHelper)
            {
                grids.RemoveAt(i);
                i--;
            }
        }

        // There are always four slots, Slot1 to Slot4. With two real units, Slot1 and Slot2 get
        // models and Slot3 and Slot4 are hidden.
        for (int i = 0; i < 4; i++)
        {
            string rootname = "Slot" + (i + 1).ToString();

            if (grids.Count > i)
            {
                NetData.UnitData userdata = Immortal<NetData>.instance.GetUnitData(grids[i].syncData.Gsn);

                CreateModel(userdata, rootname, UIMgr.FindElement(trn, rootname).transform);
            }
            else
            {
                UIMgr.FindElement(trn, rootname).SetActive(false);
            }
        }

        GameObject go = Resources.Load("UI/Reward/Contents/RewardSlot") as GameObject;
        GameObject grid = UIMgr.FindElement(trn, "ListGrid");

        //레이드 승리시 보상 아이템 임의 추가
        if (IsWin && Immortal<NetData>.instance.curRaidType == eRaidType.Main)
        {
            // The stage's clear item is turned into a reward entry of type Items. It is inserted
            // at index 0, so it is the first slot built below. It is added to NetData.RaidRewards
            // each time this branch runs.
            RaidLowData.DataInfo raidData = LowDataMgr.GetRaidData(RaidDiffList.SelectRaidID);
            NetData.GachaData rewardData = new NetData.GachaData();
            rewardData.reward_type = (int)RewardType.Items;
            rewardData.userMaterial = new NetData.MaterialItemData();
            rewardData.userMaterial.material_id = (int)raidData.clearItem;
            rewardData.userMaterial.cnt = (int)raidData.clearItemValue;

            Immortal<NetData>.instance.RaidRewards.Insert(0, rewardData);
        }

        // One RewardSlot prefab instance is created under ListGrid for each reward. The parent is
        // set before resetting position and scale, so the values are local to the grid.
        for (int i = 0; i < Immortal<NetData>.instance.RaidRewards.Count; i++)
        {
            GameObject data = Instantiate(go) as GameObject;
            data.transform.parent = grid.transform;
            data.transform.localPosition = Vector3.zero;
            data.transform.localScale = Vector3.one;
            data.GetComponent<RewardSlot>().Init(Immortal<NetData>.instance.RaidRewards[i]);
        }

        NextButton.gameObject.SetActive(true);

        if (!IsWin)
        {

            // After a loss, auto mode stays on only if AutoStageFailAndStart allows continuing
            // after failure.
            if (Immortal<NetData>.instance.AutoStageFailAndStart == false)
            {
                SetAutoMode(false);
            }

            successLbl.gameObject.SetActive(false);
            notSuccessLbl.gameObject.SetActive(true);
            NextButton.transform.FindChild("ReStartButtonLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(1544).title;
        }
        else
        {
            successLbl.gameObject.SetActive(true);
            notSuccessLbl.gameObject.SetActive(false);
            NextButton.transform.FindChild("ReStartButtonLabel").GetComponent<UILabel>().text = LowDataMgr.GetLocale(1545).title;
                
        }

        // The blind sprite starts hidden. Only the Main branch below can show it again, when the
        // next stage is still locked.
        NextButton.transform.FindChild("BilndSprite").gameObject.SetActive(false);

        if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
        {
            EnergyMenu.gameObject.SetActive(true);
            RaidMenu.gameObject.SetActive(false);

            RaidLowData.SecretDataInfo data = LowDataMgr.GetSecretRaidData(RaidDiffList.SelectRaidID);
            NowStageLabel.text = LowDataMgr.GetLocale(data.stageString).title;

            // For secret raids the Next button is hidden at the top level, and after a loss at
            // level 1, the two cases where the Next handler would do nothing or only show an
            // error.
            if (data.level >= LAST_LEVEL || (data.level == 1 && !IsWin))
            {
                NextButton.SetActive(false);
            }
        }
        else if (Immortal<NetData>.instance.curRaidType == eRaidType.Main)
        {
            EnergyMenu.gameObject.SetActive(false);
            RaidMenu.gameObject.SetActive(true);

            RaidLowData.DataInfo data = LowDataMgr.GetRaidData(RaidDiffList.SelectRaidID);
            NowStageLabel.text = LowDataMgr.GetLocale(data.stageString).title;

            if (data.level < LAST_LEVEL)
            {
                RaidLowData.DataInfo nextdata = LowDataMgr.GetRaidData(RaidDiffList.SelectRaidID + 1);
                // The blind sprite covers the Next button when the next stage's levelLimit is
                // above UserLevel. The button stays clickable, and its handler shows the unlock
                // message instead.
                NextButton.transform.FindChild("BilndSprite").gameObject.SetActive(nextdata.levelLimit > Immortal<NetData>.instance.UserLevel);

                if (!IsWin && data.level == 1)
                {
                    NextButton.SetActive(false);
                }
            }
            else
            {
                NextButton.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Fills one result slot: level label, grade and property icons, then a 3D unit model. The
    /// model is created through a callback, so the model, its animation and its Models entry appear
    /// only once that callback runs.
    /// </summary>
    void CreateModel(NetData.UnitData unitdata, string RootName, Transform ModelParent)
    {
        UIMgr.FindElement(trn, RootName, "LvLabel").GetComponent<UILabel>().text = ("Lv." + DataManager.GetUnitLevel(unitdata.star_grade, unitdata.pc_exp, unitdata.pc_transcend_grade));
        UIHelper.ChangeGradeSprite(UIMgr.FindElement(trn, RootName, "GradeIcon").GetComponent<UISprite>(), unitdata.star_grade, 1f, unitdata.pc_awaken_type, (byte)unitdata.pc_transcend_grade);

        UIMgr.FindElement(trn, RootName, "PropertyIcon").GetComponent<UISprite>().spriteName = (MathHelper.PropertiToString(LowDataMgr.GetUnitData(unitdata.pc_id).property));


        // Removes an earlier model under this slot so models do not stack when the panel is shown
        // again. Only the first child whose name contains "(Clone)" is destroyed, because of the
        // break.
        Transform[] ts = ModelParent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < ts.Length; i++)
        {
            if (ts[i].name.Contains("(Clone)"))
            {
                DestroyImmediate(ts[i].gameObject);
                break;
            }
        }

        // A null model means creation failed. The popup's confirm action sends the player back to
        // login, and the rest of the setup is skipped.
        UIHelper.CreateAndPlacementUnit(unitdata.pc_gsn, ModelParent, 0,
            (go) =>
            {
                if (go == null)
                {
                    Immortal<UIMgr>.instance.OpenPopup("네트워크 상태가 원할하지 않습니다.\n게임을 재접속합니다.", () => { Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN); }, false);
                    return;
                }

                // The model is scaled and moved into the slot's local space and put on layer 8
                // together with all its children.
                go.transform.localScale = new Vector3(160f, 160f, 160f);
                go.transform.localPosition = new Vector3(0, 30f, 150f);

                NGUITools.SetChildLayer(go.transform, 8);

                // Animation names come from the unit's grade-0 resource entry, through its victory
                // and idle animation IDs.
                var resdata = LowDataMgr.GetUnitResourceData((uint)LowDataMgr.GetUnitGradeInfo(unitdata.pc_id, 0).resource);

                // A win plays the victory clip through Unit.VictoryAniUpdate, which also receives
                // the idle name. A loss only fades to idle.
                if (IsWin)
                {
                    StartCoroutine(Unit.VictoryAniUpdate(go,
                        LowDataMgr.GetAniResourceData((uint)resdata.aniVictory).aniName,
                        LowDataMgr.GetAniResourceData((uint)resdata.aniIdle01).aniName));
                }
                else
                {
                    go.animation.CrossFade(LowDataMgr.GetAniResourceData((uint)resdata.aniIdle01).aniName);
                }

                // AlwaysAnimate keeps the clip playing even when the renderer is considered
                // culled.
                go.animation.cullingType = AnimationCullingType.AlwaysAnimate;

                UIHelper.SetRimShaderColor(go.GetComponentsInChildren<SkinnedMeshRenderer>(true));

                // Stores the idle clip name so LateInit can restart it. The key is the new model,
                // so each successful callback adds one entry.
                Models.Add(go, LowDataMgr.GetAniResourceData((uint)resdata.aniIdle01).aniName);
            }
            );

    }

    /// <summary>
    /// Fills a reward slot by reward_type. One of three sprites is shown: 0 for items and
    /// currencies, 1 for units, 2 for equipment. For currencies and materials the count label shows
    /// the amount with commas. MagicShopInfoPanel.SetViewData runs at the end for every type.
    /// </summary>
    void SetData(NetData.GachaData data, GameObject slotObj)
    {
        // The list order matters: the indexes used in the switch and passed to ItemSpriteActive
        // refer to these three sprites.
        List<UISprite> ItemSprite = new List<UISprite>();

        ItemSprite.Add(UIBasePanel.Find<UISprite>(slotObj.transform, "ItemSprite"));

        ItemSprite.Add(UIBasePanel.Find<UISprite>(slotObj.transform, "UnitSprite"));

        ItemSprite.Add(UIBasePanel.Find<UISprite>(slotObj.transform, "EquipItemSprite"));

        UILabel itemCount = UIBasePanel.Find<UILabel>(slotObj.transform, "ItemCountLabel");

        // The count label starts visible. Unit, equipment and experience rewards hide it again
        // because they have no amount to show.
        itemCount.gameObject.SetActive(true);

        switch (data.reward_type)//아이템 타입별 데이터
        {
            case 1://유닛 타입
                UnitLowData.GradeInfo Unitdata = LowDataMgr.GetUnitGradeInfo(data.userPc.pc_id, 0);
                if (Unitdata != null)
                {
                    // If the unit or equipment data lookup returns null, no sprite is switched,
                    // but the count label is still hidden.
                    ItemSprite[1].spriteName = LowDataMgr.GetUnitResourceData((uint)Unitdata.resource).icon;
                    ItemSpriteActive(1, ItemSprite);
                }
                itemCount.gameObject.SetActive(false);
                break;

            case 2://장비류
                EquipmentLowData.DataInfo EquipmentInfo = LowDataMgr.GetEquipmentData((uint)data.userItem.item_id);
                if (EquipmentInfo != null)
                {
                    ItemSprite[2].spriteName = EquipmentInfo.icon;
                    ItemSpriteActive(2, ItemSprite);
                }
                itemCount.gameObject.SetActive(false);
                break;
            case 3://골드
                ItemSprite[0].spriteName = "n_icon_gold";
                ItemSprite[0].MakePixelPerfect();
                ItemSpriteActive(0, ItemSprite);
                itemCount.text = UnitSummonPanel.SetValueComma((int)data.gold);
                break;
            case 4://경험치
                itemCount.gameObject.SetActive(false);
                break;

            case 5://캐쉬
                ItemSprite[0].spriteName = "n_icon_ruby";
                ItemSprite[0].MakePixelPerfect();
                ItemSpriteActive(0, ItemSprite);
                itemCount.text = UnitSummonPanel.SetValueComma((int)data.cash);
                break;
            case 6://하트(미사용)
                ItemSprite[0].spriteName = "n_redjewel";
                ItemSprite[0].MakePixelPerfect();
                ItemSpriteActive(0, ItemSprite);
                itemCount.text = UnitSummonPanel.SetValueComma((int)data.heart);
                break;
            case 7:
                // Material rewards take their icon from the item table by material_id and show the
                // material count.
                ItemLowData.DataInfo itemInfo = LowDataMgr.GetItemLowdata((uint)data.userMaterial.material_id);
                ItemSprite[0].spriteName = itemInfo.icon;
                ItemSprite[0].MakePixelPerfect();
                ItemSpriteActive(0, ItemSprite);
                itemCount.text = UnitSummonPanel.SetValueComma((int)data.userMaterial.cnt);
                break;
            // Type 0 and any unlisted type change nothing here, but still reach SetViewData below.
            case 0:
            default:
                break;
            case 10:
                ItemSprite[0].spriteName = "n_energy";
                ItemSprite[0].MakePixelPerfect();
                ItemSpriteActive(0, ItemSprite);
                itemCount.text = UnitSummonPanel.SetValueComma((int)data.energy);
                break;
            case 11:
                ItemSprite[0].spriteName = "n_icon_pvp_01";
                ItemSprite[0].MakePixelPerfect();
                ItemSpriteActive(0, ItemSprite);
                itemCount.text = UnitSummonPanel.SetValueComma((int)data.pvp_sword);
                break;
        }

        MagicShopInfoPanel.SetViewData(slotObj.gameObject, data);
    }

    /// <summary> 리스트중 idx에 해당하는 오브젝트만 액티브</summary>
    void ItemSpriteActive(int idx, List<UISprite> ItemSprite)
    {

        // With an idx outside 0 to Count-1, every sprite is hidden.
        for (int i = 0; i < ItemSprite.Count; i++)
        {
            ItemSprite[i].gameObject.SetActive(i == idx);
        }
    }

    /// <summary>
    /// Auto mode countdown. It only runs while auto is on and the current game mode is RAID. Each
    /// frame subtracts the scaled delta time, and at zero it tries to start the next run.
    /// </summary>
    void Update()
    {
        if (RaidGameInfo.AutoStartActive && G_GameInfo._GameInfo != null
            &&G_GameInfo._GameInfo.GameMode == GAME_MODE.RAID)
        {
            AutoStartDelay -= Time.deltaTime;
            if (AutoStartDelay <= 0)
            {
                // The start is postponed by another five seconds whenever this panel is not the
                // front UI, for example while a popup is open on top of it.
                if (Immortal<UIMgr>.instance.GetFirstUI().gameObject != this.gameObject || !(Immortal<UIMgr>.instance.GetFirstUI() is RaidResultPanel))
                {
                    AutoStartDelay = 5.0f;
                    return;

                }

                // When the remaining auto run count is zero, auto mode turns itself off instead of
                // starting.
                if (Immortal<NetData>.instance._AutoStageData.LimitAutoCount == 0)
                {
                    SetAutoMode(false);
                    return;
                }

                // Pushes the delay to float.MaxValue so later frames cannot trigger another start
                // while this one is under way. Only LateInit or the auto settings callback reset
                // it.
                AutoStartDelay = float.MaxValue;
                OnClickDirectStart();
            }
        }
    }

    /// <summary>
    /// Checks the entry cost and starts the same stage again. A secret raid costs energy; otherwise
    /// the cost is raid tickets, which can be replaced by rubies. Every success path ends in
    /// StartRaid, sometimes only inside a popup or shop callback.
    /// </summary>
    void OnClickDirectStart()
    {
        // The full unit and item inventory checks apply only when auto mode is off.
        if (!RaidGameInfo.AutoStartActive)
        {
            if (Immortal<NetData>.instance.InvenSlot >= Immortal<NetData>.instance.pc_slot_cnt)
            {
                Immortal<UIMgr>.instance.OpenPopup("유닛이 가득찼습니다.");
                return;
            }
            if (Immortal<NetData>.instance.ItemInvenSlot >= Immortal<NetData>.instance.item_slot_cnt)
            {
                Immortal<UIMgr>.instance.OpenPopup("아이템이 가득찼습니다.");
                return;
            }
        }

        // The buff chosen for the next run comes from NetData.CheckInGameBuff, not from the ready
        // panel.
        ReadyPanel.SelectBuffIdx = Immortal<NetData>.instance.CheckInGameBuff();

        if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
        {
            if (!Immortal<NetData>.instance.GetActiveSecretDungeon())
            {
                SetAutoMode(false);
                Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(1541).title, () =>
                {
                    Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_MAP, 0);
                });
                return;
            }

            // The stage is read from RaidGameState.stageId, the stage just played, not from
            // RaidDiffList.SelectRaidID.
            RaidLowData.SecretDataInfo raidData = LowDataMgr.GetSecretRaidData(RaidGameState.stageId);

            int costvalue = raidData.useEnergyValue;
            // Energy is short. Auto mode can continue only if automatic energy purchase is enabled
            // and there is enough cash. Every path inside returns, so StartRaid below runs only
            // when energy covers the cost.
            if (costvalue > Immortal<NetData>.instance.Energy)
            {
                // 필요시 에너지 구매
                if (RaidGameInfo.AutoEnergyBuyActive == false)
                {
                    SetAutoMode(false);
                    Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(50058).desc), () =>
                    {
                    });
                }
                else
                {
                    StoreLowData.DataInfo tempdata = LowDataMgr.GetStoreData(2001); // 에너지 구매용 store_id
                    if (tempdata.buyCost <= Immortal<NetData>.instance.Cash)  // 살돈 있으면 구매
                    {
                        // The raid starts inside the purchase response, after the server has
                        // processed the shop request.
                        Singleton<WebSender>.instance.P_SHOP_BUY((int)tempdata.storeId,(json)=>{
                            if (RaidGameInfo.AutoStartActive)
                            {
                                Immortal<NetData>.instance._AutoStageData.AutoActiveCheck();
                            }
                            StartRaid(raidData.unitLimitNum, false, costvalue);
                        });
                        
                    }
                    else // 돈 없으면 알람 창 
                    {
                        // With too little cash, both automatic purchase and auto mode are switched
                        // off, so the countdown does not keep retrying.
                        Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(50058).desc);

                        RaidGameInfo.AutoEnergyBuyActive = false;
                        SetAutoMode(false);
                    }
                }
                return;
            }
            if (RaidGameInfo.AutoStartActive)
            {
                Immortal<NetData>.instance._AutoStageData.AutoActiveCheck();
            }
            StartRaid(raidData.unitLimitNum, false, costvalue);


        }
        else
        {
            // Default values for a curRaidType that matches neither branch. Then the cost is 0 and
            // the ticket check passes.
            byte unitLimitNum = 0;
            int costvalue = 0;

            if (Immortal<NetData>.instance.curRaidType == eRaidType.Main)
            {
                RaidLowData.DataInfo raidData = LowDataMgr.GetRaidData(RaidGameState.stageId);
                costvalue = raidData.useValue;
                unitLimitNum = raidData.unitLimitNum;
            }
            else if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
            {
                RaidLowData.SecretDataInfo raidData = LowDataMgr.GetSecretRaidData(RaidGameState.stageId);
                costvalue = raidData.useEnergyValue;
                unitLimitNum = raidData.unitLimitNum;
            }

            // Tickets are short. The ruby price for one entry comes from config. In manual mode a
            // confirm popup asks first; with automatic purchase the check runs at once. Either way
            // StartRaid receives expend_cash true.
            if (Immortal<NetData>.instance.RaidTicket < (costvalue))
            {
                int price = (int)LowDataMgr.GetConfigValue("EnterPoint_Raid_Enter_Ruby");
                if (RaidGameInfo.AutoEnergyBuyActive == false)
                {
                    Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(1540).desc, price), () =>
                      {
                          // If the price is more than the cash, the go-to-shop popup shows the
                          // difference. For example, a price of 50 with 30 cash gives 20.
                          // Automatic purchase and auto mode are turned off.
                          if (price > Immortal<NetData>.instance.Cash)
                          {
                              UIMgr.Open("Popup/PopupGoShop").GetComponent<PopupGoShop>().SetMessage(string.Format(LowDataMgr.GetLocale(50052).desc, price - Immortal<NetData>.instance.Cash),
                                             () =>
                                             {
                                                 UIMgr.Open("Shop/MiniShopPanel", false);
                                             });
                              RaidGameInfo.AutoEnergyBuyActive = false;
                              SetAutoMode(false);
                              return;
                          }

                          if (RaidGameInfo.AutoStartActive)
                          {
                              Immortal<NetData>.instance._AutoStageData.AutoActiveCheck();
                          }
                          StartRaid(unitLimitNum, true, costvalue);

                      }, () =>
                      {
                      });
                }
                else
                {
                    // In automatic purchase mode a cash shortfall opens the same shop popup, but
                    // leaves the auto flags as they are.
                    if (price > Immortal<NetData>.instance.Cash)
                    {
                        UIMgr.Open("Popup/PopupGoShop").GetComponent<PopupGoShop>().SetMessage(string.Format(LowDataMgr.GetLocale(50052).desc, price - Immortal<NetData>.instance.Cash),
                                       () =>
                                       {
                                           UIMgr.Open("Shop/MiniShopPanel", false);
                                       });
                        return;
                    }

                    if (RaidGameInfo.AutoStartActive)
                    {
                        Immortal<NetData>.instance._AutoStageData.AutoActiveCheck();
                    }
                    StartRaid(unitLimitNum, true, costvalue);
                }
                return;
            }
            if (RaidGameInfo.AutoStartActive)
            {
                Immortal<NetData>.instance._AutoStageData.AutoActiveCheck();
            }
            StartRaid(unitLimitNum, false, costvalue);
        }
    }

    /// <summary>
    /// Sends the start request for RaidGameState.stageId and switches the scene to PLAY_RAID only
    /// on ecode "0". costvalue is used only for the energy quest check after a secret start
    /// succeeds.
    /// </summary>
    void StartRaid(byte unitLimitNum, bool expend_cash, int costvalue)
    {
        // The UI camera is disabled for one frame, so input cannot reach the panel while the unit
        // list is built.
        Immortal<UIMgr>.instance.UICamera.enabled = false;

        TempCoroutine.instance.FrameDelay(1, () =>
        {
            List<uint> gsns = new List<uint>();
            // The four equipped unit slots are collected, skipping empty ones, which hold 0. The
            // server receives only real unit IDs.
            for (int i = 0; i < 4; i++)
            {
                if (DataManager.GetEquipedUnits()[i] != 0)
                {
                    gsns.Add(DataManager.GetEquipedUnits()[i]);
                }
            }

            Immortal<UIMgr>.instance.UICamera.enabled = true;
            // The auto run counter goes up once the frame has passed, before the server replies,
            // so it increases even if the start request fails.
            if (RaidGameInfo.AutoStartActive)
            {
                Immortal<NetData>.instance._AutoStageData.AutoStageCount++;
            }

            if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
            {
                Singleton<WebSender>.instance.P_PLAY_RAID_SECRET_START(RaidGameState.stageId, Immortal<NetData>.instance.InGameBuffs, gsns, (response) =>
                {
                    // Energy quest progress is recorded only when the secret start succeeds. The
                    // stage number is stored in RaidGameState before the scene switch.
                    if ((string)response["ecode"] == "0")
                    {
                        MissionManager.UseEnergyQuestCheck((uint)costvalue);

                        Immortal<SceneManager>.instance.GetState<RaidGameState>().SetRaidStageNum(RaidGameState.stageId);
                        Immortal<SceneManager>.instance.ActionEvent(_ACTION.PLAY_RAID);

                    }
                    else
                    {
                        // E_20139 gets a popup that cannot be dismissed without confirming, and
                        // confirming returns to the map. Other error codes get no handling here.
                        if ((string)response["ecode"] == "E_20139")
                        {
                           
                            Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(1541).title, () => 
                            {
                                Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_MAP, 0);
                            }, false);
                        }
                    }

                });
            }
            else
            {
                // For Main raids, expend_cash tells the server to charge rubies instead of a
                // ticket.
                Singleton<WebSender>.instance.P_PLAY_RAID_START(RaidGameState.stageId, Immortal<NetData>.instance.InGameBuffs, gsns, expend_cash, (response) =>
                {
                    if ((string)response["ecode"] == "0")
                    {

                        Immortal<SceneManager>.instance.GetState<RaidGameState>().SetRaidStageNum(RaidGameState.stageId);
                        Immortal<SceneManager>.instance.ActionEvent(_ACTION.PLAY_RAID);

                    }
                });
            }
        });
    }

    /// <summary>
    /// Refreshes the recharge display once a second for as long as the coroutine runs. Main raids
    /// show tickets and their recharge timer; secret raids show energy and NetData's energy time
    /// text. The timer panel is hidden once the value reaches its maximum.
    /// </summary>
    IEnumerator TimeUpdate()
    {
        // The config value is divided by 1000 to get the recharge interval in seconds.
        double RaidChargeTime = LowDataMgr.GetConfigValue("EnterPoint_Raid_Charge_Time") / 1000.0f;


        while (true)
        {
            if (Immortal<NetData>.instance.curRaidType == eRaidType.Main)
            {
                if (Immortal<NetData>.instance.RaidTicket < Immortal<NetData>.instance.RaidMax)
                {
                    if (RaidTimePanel.activeSelf == false)
                        RaidTimePanel.SetActive(true);
                    double raid_exp = Immortal<NetData>.instance.userInfo.raid_ticket_use_dt / 1000d;

                    // coolTime is the number of whole seconds since the last ticket use, converted
                    // from milliseconds. The time left until the next ticket is the interval minus
                    // coolTime modulo the interval. For example, with a 600-second interval and
                    // 1250 seconds elapsed: 1250 % 600 = 50, so 550 seconds are passed on.
                    ulong coolTime = (ulong)(NetData.GameTimeSec - raid_exp);

                    // This local variable named Time hides UnityEngine.Time inside this block.
                    // Only its minute and second fields are shown, each as two digits.
                    System.DateTime Time = UIMgr.UnixTimeToDateTime((ulong)RaidChargeTime - (coolTime % (ulong)RaidChargeTime));
                    RaidTimeLabel.text = string.Format("{0}:{1}", Time.Minute.ToString("#00"), Time.Second.ToString("#00"));

                    RaidLabel.text = string.Format("{0}/{1}", Immortal<NetData>.instance.RaidTicket, Immortal<NetData>.instance.RaidMax);
                }
                else
                {
                    // The label is refreshed once when the value reaches its maximum, just before
                    // the timer panel is hidden. While the panel stays hidden, the label is not
                    // updated again.
                    if (RaidTimePanel.activeSelf == true)
                    {
                        RaidLabel.text = string.Format("{0}/{1}", Immortal<NetData>.instance.RaidTicket, Immortal<NetData>.instance.RaidMax);
                        RaidTimePanel.SetActive(false);
                    }
                }
            }
            else if (Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
            {
                if (Immortal<NetData>.instance.Energy < Immortal<NetData>.instance.EnergyMax)
                {
                    if (EnergyTimePanel.activeSelf == false)
                        EnergyTimePanel.SetActive(true);

                    // The energy countdown text comes ready-made from NetData.
                    EnergyTimeLabel.text = Immortal<NetData>.instance.EnergyTime;
                    EnergyLabel.text = string.Format("{0}/{1}", Immortal<NetData>.instance.Energy, Immortal<NetData>.instance.EnergyMax);

                }
                else
                {
                    if (EnergyTimePanel.activeSelf == true)
                    {
                        EnergyLabel.text = string.Format("{0}/{1}", Immortal<NetData>.instance.Energy, Immortal<NetData>.instance.EnergyMax);
                        EnergyTimePanel.SetActive(false);
                    }
                }
            }

            // Waits one scaled second. When timeScale is 0, as while the auto settings are open,
            // the display stops updating.
            yield return new WaitForSeconds(1f);
        }
    }


    /// <summary>
    /// Opens the in-game shop on its energy tab. Used as the EnergyMenu click handler.
    /// </summary>
    void GotoShopEnergy(GameObject sender)
    {
        UIMgr.Open("Shop/ShopPanel", ShopType.InGame, ShopCashType.Energy, 0u);
    }

    /// <summary>
    /// During a tutorial the energy menu is hidden and the timer is not started. Otherwise the menu
    /// is shown and TimeUpdate is restarted.
    /// </summary>
    void OnEnable()
    {
        if (TutorialMgr.TutorialActive)
        {
            EnergyMenu.SetActive(false);
            return;
        }
        
        EnergyMenu.SetActive(true);
        // Stopping by name before starting means only one TimeUpdate loop runs, however often the
        // panel is enabled. Stopping by string only affects coroutines started by string, which is
        // why both calls use the name.
        StopCoroutine("TimeUpdate");
        StartCoroutine("TimeUpdate");
    }
}
