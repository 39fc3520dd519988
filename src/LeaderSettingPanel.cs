/*
 * Panel for a single unit that lets the player sell it, make it the leader, or change its lock.
 * LateInit reads the unit serial and an optional callback from parameters. It then sets the leader
 * and lock toggles from the unit's lock state and remembers the lock toggle in bunitLockCheck;
 * SetLockGuide lists the reasons the unit is held. Clicks on LeaderObj and UnitLockObj only flip
 * toggle visibility on the client. ChangeBtn then sends either a leader switch or a lock request,
 * depending on which toggle is shown. Each successful server reply runs the callback and closes
 * the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeaderSettingPanel : UIBasePanel
{
    public GameObject SellBtn;
    public GameObject CloseBtn;
    public GameObject ChangeBtn;
    public UISprite LeaderToggle;
    public UISprite UnitLockToggle;
    public GameObject LeaderObj;
    public GameObject UnitLockObj;
    public UILabel LeaderGuideLbl;
    public UILabel lockGuide;
    /// <summary>
    /// Run after a successful sell, leader switch or lock change, just before Close; null means no
    /// follow-up.
    /// </summary>
    private Action callback;
    private uint unitGsn;
    /// <summary>
    /// Lock toggle visibility as of LateInit or the last successful lock request. ChangeBtn
    /// compares against it to skip a request that would change nothing.
    /// </summary>
    private bool bunitLockCheck;


    public override void Init()
    {
        // Selling is refused with a toast when pc_position is above 1 or the unit has any lock
        // state other than OFF. Otherwise the confirmation text depends on the unit's star grade
        // compared with the Unit_uselimit config value.
        UIEventListener.Get(SellBtn).onClick = (sender) =>
        {
            NetData.UnitData unitData = Immortal<NetData>.instance.GetUnitData(unitGsn);
            uint sellgold = DataManager.GetUnitSellCost(unitData.star_grade, unitData.pc_exp);

            // Default 판매가능     There is Forbidden sell
            if (unitData.pc_position > 1 || unitData.pc_lock_state != NetData.PC_LOCK_TYPE.OFF)
            {
                Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(1452).title);
                return;
            }

            // Units whose star grade is at or above this config value must pass a second
            // confirmation before the sell request is sent.
            byte selllimit = (byte)LowDataMgr.GetConfigValue("Unit_uselimit");
            if (unitData.star_grade >= selllimit)
            {
                // High-grade path: confirming the sell popup opens a further ErrPopup, and only
                // that popup's confirm sends P_UNIT_SELL. Example: with a limit of 4, a 5-star
                // unit goes this way and a 3-star unit takes the single-confirm branch below.
                StartCoroutine(UIHelper.SellPopup(String.Format(LowDataMgr.GetLocale(90137).desc, selllimit), SellPopupbase.PopupType.Unit, unitGsn, sellgold,
                    SellPopupbase.CostType.Gold, () =>
                    {
                        StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(90112).desc, () =>
                        {
                            // The sell request takes a list of serials; only this one unit is put
                            // in it.
                            List<uint> unitGsns = new List<uint>();
                            unitGsns.Add(unitGsn);
                            Singleton<WebSender>.instance.P_UNIT_SELL(unitGsns, (response) =>
                            {
                                // Any ecode other than "0" counts as failure: the panel stays open
                                // and the callback is not run. The log line is written only in
                                // test mode.
                                if ((string)response["ecode"] != "0")
                                {
                                    if (GameDefine.TestMode)
                                    {
                                        Debug.Log("캐릭터 판매 에러");
                                    }
                                    return;
                                }
                                else
                                {

                                    if (callback != null)
                                    {
                                        callback();
                                    }

                                    Close();
                                    return;
                                }


                            });
                        }));

                    }));
            }
            else
            {
                // Lower-grade path: one confirmation, whose text is formatted with the gold the
                // unit sells for.
                StartCoroutine(UIHelper.SellPopup(String.Format(LowDataMgr.GetLocale(90136).desc, sellgold), SellPopupbase.PopupType.Unit, unitGsn, sellgold,
                    SellPopupbase.CostType.Gold, () =>
                    {
                        List<uint> unitGsns = new List<uint>();
                        unitGsns.Add(unitGsn);
                        Singleton<WebSender>.instance.P_UNIT_SELL(unitGsns, (response) =>
                        {
                            if ((string)response["ecode"] != "0")
                            {
                                if (GameDefine.TestMode)
                                {
                                    Debug.Log("캐릭터 판매 에러");
                                }
                                return;
                            }
                            else
                            {

                                if (callback != null)
                                {
                                    callback();
                                }

                                Close();
                                return;
                            }
                        });

                    }));
            }
        };

        UIEventListener.Get(CloseBtn.gameObject).onClick = (sender) =>
        {
            Close();
        };

        // A unit that is already leader gets no request. Otherwise, whether LeaderToggle is
        // visible decides between a leader switch and a lock change.
        UIEventListener.Get(ChangeBtn.gameObject).onClick = (sender) =>
        {
            if (Immortal<NetData>.instance.GetUnitData(unitGsn).pc_lock_state == NetData.PC_LOCK_TYPE.LEADER)
            {
                if (GameDefine.TestMode)
                {
                    Debug.Log("이미 대표 캐릭터");
                }
                return;
            }
            if (LeaderToggle.gameObject.activeSelf)
            {
                uint preLeaderGsn = 0;
                // Finds the current leader's serial by scanning every unit. If none is leader, 0
                // is sent; if several were, the last one enumerated is used.
                foreach (uint key in Immortal<NetData>.instance.GetUnitDatas().Keys)
                {
                    if (Immortal<NetData>.instance.GetUnitDatas()[key].pc_lock_state == NetData.PC_LOCK_TYPE.LEADER)
                    {
                        preLeaderGsn = key;
                    }
                }
                // The old and new leader serials go together in one request.
                Singleton<WebSender>.instance.P_UNIT_LEADER_SWITCH(preLeaderGsn, unitGsn, (response) =>
                {
                    if ((string)response["ecode"] != "0")
                    {
                        if (GameDefine.TestMode)
                        {
                            Debug.Log("리더변경에러");
                        }
                        return;
                    }
                    else
                    {
                        if (callback != null)
                        {
                            callback();
                        }

                        Close();
                        // The success popup opens after Close, and its callback does nothing.
                        Immortal<UIMgr>.instance.OpenPopup(String.Format(LowDataMgr.GetLocale(1453).title, new object[] { }), () =>
                        {
                            return;
                        });
                    }

                });
            }
            else
            {
                // When the lock toggle still matches the state recorded at open or after the last
                // success, the click is ignored.
                if (bunitLockCheck == UnitLockToggle.gameObject.activeSelf)
                {
                    if (GameDefine.TestMode)
                    {
                        Debug.Log("설정을 변경해 주세요");
                    }
                    return;
                }

                // The request carries only the unit serial; the wanted lock state is not passed.
                Singleton<WebSender>.instance.P_UNIT_LOCK(unitGsn, (response) =>
                {
                    if ((string)response["ecode"] != "0")
                    {
                        if (GameDefine.TestMode)
                        {
                            Debug.Log("캐릭터 잠금 에러");
                        }
                        return;
                    }
                    else
                    {
                        // Records the new state, so a repeated click without a toggle change is
                        // skipped.
                        bunitLockCheck = UnitLockToggle.gameObject.activeSelf;

                        if (callback != null)
                        {
                            callback();
                        }

                        Close();
                        Immortal<UIMgr>.instance.OpenPopup(String.Format(LowDataMgr.GetLocale(1453).title, new object[] { }), () =>
                        {
                            return;
                        });
                    }

                });
            }
        };


        // Toggles leader selection on the panel only; nothing is sent until ChangeBtn is pressed.
        UIEventListener.Get(LeaderObj.gameObject).onClick = (sender) =>
        {
            NetData.UnitData unitData = Immortal<NetData>.instance.GetUnitData(unitGsn);
            if (unitData.pc_lock_state == NetData.PC_LOCK_TYPE.LEADER)
            {

                Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(7002).title);
            }
            else
            {
                var isProfessor = LowDataMgr.GetUnitData(unitData.pc_id);
                // Only units whose low data type is 1 may become leader. Any other type gets an
                // error popup naming the unit from its current grade info.
                if (isProfessor.type != 1)
                {
                    var gradeInfo = LowDataMgr.GetUnitGradeData(unitData.pc_id, unitData.star_grade, unitData.pc_awaken_type);
                    StartCoroutine(UIHelper.ErrPopup(String.Format(LowDataMgr.GetLocale(1322).title, LowDataMgr.GetLocale(gradeInfo.stringId).title), () => { return; }));
                    return;
                }
                // Turning leader on also shows the lock toggle. Turning it off hides only the
                // leader toggle and its guide, so the lock toggle stays shown.
                if (LeaderToggle.gameObject.activeSelf)
                {
                    LeaderToggle.gameObject.SetActive(false);
                    LeaderGuideLbl.gameObject.SetActive(false);
                }
                else
                {
                    LeaderToggle.gameObject.SetActive(true);
                    UnitLockToggle.gameObject.SetActive(true);
                    LeaderGuideLbl.gameObject.SetActive(true);

                }
            }
        };

        // Lock toggling is blocked while the unit is leader or while leader selection is on, so
        // the lock toggle that leader selection turned on cannot be cleared here.
        UIEventListener.Get(UnitLockObj.gameObject).onClick = (sender) =>
        {
            if (Immortal<NetData>.instance.GetUnitData(unitGsn).pc_lock_state == NetData.PC_LOCK_TYPE.LEADER)
            {
                return;
            }
            if (LeaderToggle.gameObject.activeSelf)
            {
                return;
            }
            else
            {
                if (UnitLockToggle.gameObject.activeSelf)
                {
                    UnitLockToggle.gameObject.gameObject.SetActive(false);
                }
                else
                {

                    UnitLockToggle.gameObject.gameObject.SetActive(true);
                }
            }
        };
    }

    /// <summary>
    /// Back closes the panel and returns Not.
    /// </summary>
    public override PrevReturnType Prev()
    {
        Close();
        return PrevReturnType.Not;
    }

    public override void LateInit()
    {
        base.LateInit();
        // parameters[0] must be a boxed uint. parameters[1] becomes null when it is not an Action,
        // and every later callback check then skips it.
        unitGsn = (uint)parameters[0];
        callback = parameters[1] as Action;
        NetData.UnitData unitData = Immortal<NetData>.instance.GetUnitData(unitGsn);

        // Default guide text, replaced below only in the leader case.
        LeaderGuideLbl.text = LowDataMgr.GetLocale(1454).title;


        // Three cases: LEADER shows both toggles and the guide; OFF hides all three; any other
        // lock state shows only the lock toggle.
        if (unitData.pc_lock_state == NetData.PC_LOCK_TYPE.LEADER)
        {
            LeaderToggle.gameObject.SetActive(true);
            UnitLockToggle.gameObject.SetActive(true);
            LeaderGuideLbl.gameObject.SetActive(true);

            LeaderGuideLbl.text = LowDataMgr.GetLocale(7002).title;


        }
        else if (unitData.pc_lock_state == NetData. PC_LOCK_TYPE.OFF)
        {
            LeaderToggle.gameObject.SetActive(false);
            UnitLockToggle.gameObject.SetActive(false);
            LeaderGuideLbl.gameObject.SetActive(false);


        }
        else
        {
            LeaderToggle.gameObject.SetActive(false);
            UnitLockToggle.gameObject.SetActive(true);
            LeaderGuideLbl.gameObject.SetActive(false);
        }
        // Baseline for ChangeBtn's lock comparison; it must be set after the toggles above.
        bunitLockCheck = UnitLockToggle.gameObject.activeSelf;

        SetLockGuide();
        Debug.Log("pc_position " + unitData.pc_position);
    }

    /// <summary>
    /// Builds reason lines from the lock state and the unit's pc_position placements, then writes
    /// them into the child labels lockGuide0 to lockGuide5. When there are no lines, lockGuide's
    /// own text shows a fallback message instead.
    /// </summary>
    private void SetLockGuide()
    {
        NetData.UnitData unitData = Immortal<NetData>.instance.GetUnitData(unitGsn);
        // Six slots, one per child label written in the loop below.
        string[] cnttext = new string[6] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        int cnt = 0;
        if (unitData.pc_lock_state == NetData.PC_LOCK_TYPE.LEADER)
        {
            cnttext[cnt++] = "- " + LowDataMgr.GetLocale(50127).title;
        }
        else if (unitData.pc_lock_state == NetData.PC_LOCK_TYPE.SIMPLE)
        {
            cnttext[cnt++] = "- " + LowDataMgr.GetLocale(50128).title;
        }

        // Each GetInvenType call tests pc_position for one placement, and each hit adds one line
        // in this fixed order.
        if (DataManager.GetInvenType(unitData.pc_position, InvenType.Defense))
        {
            cnttext[cnt++] = "- " + LowDataMgr.GetLocale(50129).title;
        }
        if (DataManager.GetInvenType(unitData.pc_position, InvenType.ArenaDefense))
        {
            cnttext[cnt++] = "- " + LowDataMgr.GetLocale(50130).title;
        }
        if (DataManager.GetInvenType(unitData.pc_position, InvenType.Guild))
        {
            cnttext[cnt++] = "- " + LowDataMgr.GetLocale(50131).title;
        }
        if (DataManager.GetInvenType(unitData.pc_position, InvenType.Mine))
        {
            cnttext[cnt++] = "- " + LowDataMgr.GetLocale(50132).title;
        }
        if (DataManager.GetInvenType(unitData.pc_position, InvenType.Keep))
        {
            cnttext[cnt++] = "- " + LowDataMgr.GetLocale(50140).title;
        }
        if (DataManager.GetInvenType(unitData.pc_position, InvenType.Training))
        {
            cnttext[cnt++] = "- " + LowDataMgr.GetLocale(50133).title;
        }
        if (DataManager.GetInvenType(unitData.pc_position, InvenType.HonorDeffense))
        {
            cnttext[cnt++] = "- " + LowDataMgr.GetLocale(50144).title;
        }

        lockGuide.text = string.Empty;

        // Labels past cnt are cleared, so text from an earlier fill does not remain.
        for (int i = 0; i < 6; i++)
        {

            if (i < cnt)
            {
                lockGuide.transform.FindChild("lockGuide" + i).GetComponent<UILabel>().text = cnttext[i];
            }
            else
            {
                lockGuide.transform.FindChild("lockGuide" + i).GetComponent<UILabel>().text = string.Empty;
            }
        }
        // Example: a SIMPLE-locked unit placed in Defense gives cnt 2, two lines and empty parent
        // text. An OFF unit placed nowhere gives cnt 0 and the locale 50134 text.
        if (cnt == 0)
        {
            lockGuide.text = LowDataMgr.GetLocale(50134).title;

        }
        else
        {
            lockGuide.text = string.Empty;
        }
    }
}
