/*
 * Drives a player's in-battle party HUD. It builds one slot record for the leader, up to three
 * other party units and one friend unit, then refreshes every slot each frame. It handles a click
 * on a slot to swap the leader, a click on the friend slot to summon the friend, and, in world
 * boss mode, an all-spawn button. That button briefly brings every living non-leader unit out
 * around the leader and then hides them again. Leader swaps and all-spawn share two timers,
 * nextChangeableT and AllSpawnCoolTime, which NextCool advances together. Init must run before any
 * button is clicked, because every handler reads Owner.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;


public class PCInfoComponent : MonoBehaviour
{

    /// <summary>
    /// Set by Init; every click handler and spawn step reads its Units, Leader and FriendUnits.
    /// </summary>
    public PlayerController Owner;

    public GameObject AllSpawnButton;
    public UISprite AllSpawnButtonCoolTime;
    /// <summary>
    /// Seconds left before the all-spawn button can fire again. Update counts it down, NextCool
    /// raises it, and it never goes above AllSpawnLimitCoolTime.
    /// </summary>
    private float AllSpawnCoolTime = 0;

    /// <summary>
    /// Full length of the all-spawn cooldown and the divisor for the button's fill ratio; Awake
    /// replaces the 30 with a config value.
    /// </summary>
    private float AllSpawnLimitCoolTime = 30;

    /// <summary>
    /// Seconds a leader swap locks further swaps; also used as each party slot's cooldown length.
    /// </summary>
    private float ChangeDelay;
    /// <summary>
    /// Time.time before which leader swaps and all-spawn are refused.
    /// </summary>
    private float nextChangeableT;
    /// <summary>
    /// Index 0 is always the leader slot because SetupUI adds it first. OnClickChangeLeader indexes
    /// this list with the slot number stored on each button, so number and position match only
    /// while every earlier slot was added.
    /// </summary>
    public List<UnitUIInfo> allUnitUIList = new List<UnitUIInfo>();
    public List<UnitUIInfo> friendUIList = new List<UnitUIInfo>();

    /// <summary>
    /// Holds only the leader slot's panel, which ChangeUnitUI retargets through element 0.
    /// </summary>
    private List<BuffListPanel> _BuffListPanel = new List<BuffListPanel>();

    void Awake()
    {
        // The config value is in milliseconds, so 3000 becomes a 3 second delay.
        ChangeDelay = LowDataMgr.GetConfigValue("Combat_ReSpawnDelayTime") / 1000f;
        // Taken without scaling and used directly as the seconds that Update counts down from.
        AllSpawnLimitCoolTime = LowDataMgr.GetConfigValue("WorldBossPCSummonCoolTime");

        UIEventListener.Get(AllSpawnButton).onClick = (sender) =>
        {
            // In world boss mode the button is refused until the raid is live, and a toast is
            // shown. The cast assumes the game info is a WorldBossGameInfo in that mode.
            if (G_GameInfo.GameMode == GAME_MODE.WORLDBOSS && false == (G_GameInfo._GameInfo as WorldBossGameInfo).RaidGameLive )
            {
                Immortal<UIMgr>.instance.OpenToastPanel("아직 교체할 수 없습니다");
                return;
            }

            // Silently ignored while its own cooldown or the leader swap lock is running.
            if (AllSpawnCoolTime > 0 || GetCoolTimeLive())
            {
                return;
            }

           
            // Set to full before NextCool adds ChangeDelay, so the clamp in NextCool keeps it at
            // the limit: 30 plus 3 gives 33, which is clamped back to 30. NextCool also starts the
            // swap lock and the slot cooldowns.
            AllSpawnCoolTime = AllSpawnLimitCoolTime;
            NextCool();

            // The number of units already placed decides which direction order the next unit gets.
            List<Unit> SpawnedPc = new List<Unit>();
            for (int i = 0; i < Owner.Units.Count; i++)
            {
                // Dead, missing and leader units are not spawned.
                if(null == Owner.Units[i] || true == Owner.Units[i].IsDie)
                {
                    continue;
                }
                if (Owner.Units[i] == Owner.Leader)
                {
                    continue;
                }

                // Ordered candidate directions around the leader, handed to SetUnitSpawnPos. The
                // first unit placed tries forward first, the second tries left, and the third
                // tries right, with the remaining directions rotated after each. From the fourth
                // unit placed on, look stays null and is passed as such.
                Vector3[] look = null;

                if (SpawnedPc.Count == 0)
                    look = new Vector3[]
                    {
                        Owner.Leader.transform.forward,
                        -Owner.Leader.transform.right,
                        Owner.Leader.transform.right,
                        -Owner.Leader.transform.forward,
                    };
                else if (SpawnedPc.Count == 1)
                    look = new Vector3[]
                    {
                        -Owner.Leader.transform.right,
                        Owner.Leader.transform.right,
                        -Owner.Leader.transform.forward,
                        Owner.Leader.transform.forward,
                    };
                else if (SpawnedPc.Count == 2)
                    look = new Vector3[]
                    {
                        Owner.Leader.transform.right,
                        -Owner.Leader.transform.forward,
                        Owner.Leader.transform.forward,
                        -Owner.Leader.transform.right,
                    };

                UnitSpawn(Owner.Units[i], Owner.Leader, look);
                SpawnedPc.Add(Owner.Units[i]);
            }

            // The hide-again coroutine is started only when at least one unit came out.
            if (SpawnedPc.Count > 0)
            {
                StartCoroutine(AllSpawnUnitEndUpdate(SpawnedPc));
            }
        };
        
    }

    /// <summary>
    /// Waits the configured coexist time, converted from milliseconds to seconds, and stops waiting
    /// early if the leader is gone or dead or the game has ended. It then returns each spawned unit
    /// that is still alive and usable to Idle, clears its effects, deactivates it and plays an end
    /// effect at its position. Units that died in the meantime are left untouched.
    /// </summary>
    IEnumerator AllSpawnUnitEndUpdate(List<Unit> units)
    {
        float Delay = LowDataMgr.GetConfigValue("WorldBossPCSummonCoexistTime") / 1000f;

        while ( true )
        {
            // The time is subtracted before the checks, and the loop yields once per frame.
            Delay -= Time.deltaTime;
            if (Delay < 0 )
                break;

            if (Owner.Leader == null || Owner.Leader.IsDie)
                break;

            if (G_GameInfo.GameInfo.isEnd)
                break;

            yield return null;
        }

        for (int i = 0; i < units.Count; i++)
        {
            if (null == units[i] || true == units[i].IsDie || false == units[i].Usable)
                continue;

            units[i].EffectClear(true);
            units[i].ChangeState(UnitState.Idle);
            // The object is deactivated before the effect spawns; the transform still holds the
            // unit's last position for the effect.
            units[i].gameObject.SetActive(false);

            G_GameInfo.SpawnEffect("Fx_Monster_RegenEnd_01", units[i].transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Activates the unit and runs the owner's positioning coroutine on this component. When
    /// placement completes, the callback briefly applies StaticState, plays the regen effect, and
    /// copies the leader's forced attack target if it has one, so the new unit focuses on the same
    /// enemy.
    /// </summary>
    private void UnitSpawn(Unit unit, Unit leader, Vector3[] look)
    {
        unit.gameObject.SetActive(true);

        StartCoroutine(Owner.SetUnitSpawnPos(leader, unit, look, () =>
        {
            unit.StaticState(false, 0.1f);
            unit.SpawnEffect("Fx_Monster_Regen_04", 1f, unit.transform, unit.transform);

            if(leader.ForcedAttackTarget != null )
            {
                unit.ForcedAttackTarget = leader.ForcedAttackTarget;
            }
        }));
    }

    /// <summary>
    /// Owner must be assigned before SetupUI and SetupFriendUI run, because both read its units.
    /// The all-spawn button is shown only in world boss mode.
    /// </summary>
    public void Init(PlayerController _owner)
    {
        Owner = _owner;
        SetupUI();
        SetupFriendUI();

        AllSpawnButton.SetActive(G_GameInfo.GameMode == GAME_MODE.WORLDBOSS);
    }

    /// <summary>
    /// Builds the leader slot from the "Leader" child, then slots Unit1 to Unit3 for Owner.Units[1]
    /// to Owner.Units[3]. Any slot whose number is not below the unit count is deactivated and
    /// destroyed. For example, with three units Unit1 and Unit2 are kept and Unit3 is destroyed.
    /// </summary>
    private void SetupUI()
    {
        Transform leaderRoot = UIBasePanel.Find<Transform>(transform, "Leader");
        UILabel leaderLvLabel = UIBasePanel.Find<UILabel>(leaderRoot, "LevelLabel");
        UISlider leaderHpSlider = UIBasePanel.Find<UISlider>(leaderRoot, "HpSlider");
        UISlider leaderExpSlider = UIBasePanel.Find<UISlider>(leaderRoot, "ExpSlider");
        UISprite leaderIconSpr = UIBasePanel.Find<UISprite>(leaderRoot, "Icon");
        UISprite leaderGradeSpr = UIBasePanel.Find<UISprite>(leaderRoot, "GradeSprite");
        UILabel leaderNameLabel = UIBasePanel.Find<UILabel>(leaderRoot, "NameLabel");
        UISprite  elementIcon = UIBasePanel.Find<UISprite>(leaderRoot.FindChild("Unitcard02").transform, "elementicon");
        UISprite typeIcon = UIBasePanel.Find<UISprite>(leaderRoot.Find("Unitcard02").transform, "typeicon");

        Transform root = UIBasePanel.Find<Transform>(transform, "Leader");

        UIEventListener listner = UIEventListener.Get(root.gameObject);

        // The leader slot gets no cooldown sprite, and Owner.Leader is cast to Pc.
        UnitUIInfo info = new LeaderUIInfo(leaderRoot, leaderIconSpr, leaderGradeSpr, leaderHpSlider, leaderExpSlider,
            leaderLvLabel, leaderNameLabel, elementIcon, typeIcon, Owner.Leader as Pc);

     
        // Offset and scale of the buff panel relative to the leader slot.
        Vector3 buffPanelLocalPos = new Vector3(-25f, -40f, 0);
        Vector3 buffPanelLocalScale = new Vector3(.6f, .6f, .6f);

        BuffListPanel buffPanel =
            BuffListPanel.CreatePanel(Owner.Leader, leaderRoot, buffPanelLocalPos, buffPanelLocalScale, false, 10, 5);
        _BuffListPanel.Add(buffPanel);

        allUnitUIList.Add(info);

        for (int i = 1; i < 4; i++)
        {
            Transform unitRoot = UIBasePanel.Find<Transform>(transform, "Unit" + i);
            if (null == unitRoot)
            {
                continue;
            }


            // The slot is active only if a unit exists at this index; an inactive slot is
            // destroyed on the next line.
            unitRoot.gameObject.SetActive( Owner.Units.Count > i );

            if (false == unitRoot.gameObject.activeSelf)
            {
                Destroy(unitRoot.gameObject);
                continue;
            }
            UISprite unitIconSpr = UIBasePanel.Find<UISprite>(unitRoot, "Icon");
            UISprite unitGradeSpr = UIBasePanel.Find<UISprite>(unitRoot, "GradeSprite");
            UISlider unitHpSlider = UIBasePanel.Find<UISlider>(unitRoot, "HpSlider");
            UISlider unitExpSlider = UIBasePanel.Find<UISlider>(unitRoot, "ExpSlider");
            UILabel unitLvLabel = UIBasePanel.Find<UILabel>(unitRoot, "LevelLabel");
            UILabel unitNameLabel = UIBasePanel.Find<UILabel>(unitRoot, "NameLabel");
            UISprite unitCoolTimeSpr = UIBasePanel.Find<UISprite>(unitRoot, "Cooltime");
            UISprite unitElementIcon = UIBasePanel.Find<UISprite>(unitRoot.FindChild("Unitcard").transform, "elementicon");
            UISprite unitTypeIcon = UIBasePanel.Find<UISprite>(unitRoot.Find("Unitcard").transform, "typeicon");

            // Every member slot shares one click handler, which reads the slot number back from
            // parameter.
            listner = UIEventListener.Get(unitRoot.gameObject);
            listner.onClick = OnClickChangeLeader;
            listner.parameter = i;

            // ChangeDelay is used as this slot's cooldown length, so its fill tracks the leader
            // swap lock.
            UnitUIInfo newUnit =
                new UnitUIInfo(
                    unitRoot, unitIconSpr, unitGradeSpr, unitHpSlider, unitExpSlider, unitLvLabel, unitNameLabel,
                    unitCoolTimeSpr, unitElementIcon, unitTypeIcon,
                    Owner.Units[i], ChangeDelay);

            allUnitUIList.Add(newUnit);
        }
    }

    /// <summary>
    /// The guards run in order: game ended, swap lock running, world boss raid not live, and slot
    /// number beyond the unit count. If the slot's unit is alive, GameInfo.ChangeLeader performs
    /// the swap. The UI swap and cooldown follow only when it returns a unit.
    /// </summary>
    private void OnClickChangeLeader(GameObject sender)
    {
        if (G_GameInfo._GameInfo.isEnd)
            return;

        if (nextChangeableT > Time.time)
            return;

        if(G_GameInfo.GameMode == GAME_MODE.WORLDBOSS && false == (G_GameInfo._GameInfo as WorldBossGameInfo).RaidGameLive)
        {
            Immortal<UIMgr>.instance.OpenToastPanel("아직 교체할 수 없습니다");
            return;
        }

        // The parameter is the boxed int stored in SetupUI.
        int index = (int)sender.GetComponent<UIEventListener>().parameter;
        if (index >= Owner.Units.Count)
            return;

        if (TutorialMgr.TutorialActive)
            Singleton<EventListner>.instance.TriggerEvent("TUTORIAL_CALL", 106);

        Unit prevLeader = Owner.CurLeaderUnit();
        Unit newLeader = allUnitUIList[index].Unit;
        if (newLeader.CharInfo.IsDead == false)
        {
            // A null result means no swap took place, so neither the UI nor the cooldown changes.
            newLeader = G_GameInfo.GameInfo.ChangeLeader(newLeader, true);
            if (null != newLeader)
            {
                ChangeUnitUI(prevLeader, newLeader);
                NextCool();
            }
        }
    }

    /// <summary>
    /// Finds the slot currently showing the new leader and places the previous leader there, then
    /// shows the new leader in slot 0 and retargets its buff panel. For example, with leader A and
    /// slot 2 showing C, clicking slot 2 leaves slot 2 showing A and slot 0 showing C.
    /// </summary>
    public void ChangeUnitUI(Unit prevLeader, Unit newLeader)
    {
        if (null == newLeader || null == prevLeader)
            return;

        int index = allUnitUIList.FindIndex(
            delegate(UnitUIInfo info)
            {
                return info.Unit == newLeader;
            }
        );

        // If the same unit is already leader, only slot 0 is refreshed.
        if (null != prevLeader && prevLeader != newLeader)
        {
            allUnitUIList[index].SetUnit(prevLeader as Pc);
            allUnitUIList[index].Refresh();
        }

        allUnitUIList[0].SetUnit(newLeader as Pc);
        allUnitUIList[0].Refresh();

        _BuffListPanel[0].Setup(newLeader, false, 10, 5);
    }

    /// <summary>
    /// Starts the swap lock both here and in the game-wide ChangeLeaderDelay, adds ChangeDelay to
    /// the all-spawn cooldown with a cap, and restarts every party slot's cooldown display. For
    /// example, with a delay of 3 and 10 seconds remaining, the cooldown becomes 13. The friend
    /// slot is not in allUnitUIList, so it is not touched.
    /// </summary>
    public void NextCool()
    {
        nextChangeableT = Time.time + ChangeDelay;

        AllSpawnCoolTime += ChangeDelay;
        if(AllSpawnCoolTime > AllSpawnLimitCoolTime)
        {
            AllSpawnCoolTime = AllSpawnLimitCoolTime;
        }
        allUnitUIList.ForEach(delegate(UnitUIInfo info)
        {
            info.NextCool();
        }
        );

        G_GameInfo.GameInfo.ChangeLeaderDelay = Time.time + ChangeDelay;
    }

    /// <summary>
    /// True while the leader swap lock is running.
    /// </summary>
    public bool GetCoolTimeLive()
    {
        return nextChangeableT > Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshes every party and friend slot each frame, then runs the all-spawn countdown.
        for (int i = 0; i < allUnitUIList.Count; ++i)
        {
            allUnitUIList[i].Update();
        }

        for (int i = 0; i < friendUIList.Count; ++i)
        {
            friendUIList[i].Update();
        }

        // Counts down only while positive, clamping at 0 so the final fill is 0. For example, 15
        // seconds left of 30 gives a fill of 0.5.
        if (AllSpawnCoolTime > 0)
        {
            AllSpawnCoolTime -= Time.deltaTime;

            if(AllSpawnCoolTime < 0)
            {
                AllSpawnCoolTime = 0;
            }

            float Ratio = AllSpawnCoolTime / AllSpawnLimitCoolTime;
            AllSpawnButtonCoolTime.fillAmount = Ratio;
        }
    }

    /// <summary>
    /// Ignores units with no HP. It finds the party slot showing this unit (the friend slot is not
    /// searched) and parents a level-up effect under that slot's root without changing the effect's
    /// local transform. The effect destroys itself when its TweenScale finishes.
    /// </summary>
    public void LevelUpEff(Pc pc)
    {
        if ( pc.CharInfo.Hp <= 0 )
            return;

        if(GameDefine.TestMode == true)
        {
            UnityEngine.Debug.Log("NonLeader LevelUpEff :" + pc);
        }

        UnitUIInfo uiInfo = allUnitUIList.Find(delegate(UnitUIInfo info)
        {
            return info.Unit == pc;
        });

        if (uiInfo == null)
            return;

        GameObject uiObj = ResourceMgr.InstantiateUI("InGame/Contents/LevelUpEffect");
        TweenScale script = uiObj.GetComponent<TweenScale>();
        script.AddOnFinished(() =>
                             {
                                 DestroyImmediate(uiObj);
                             }
                             );
        uiObj.transform.SetParent(uiInfo.Root, false);
    }

    /// <summary>
    /// Moves both swap timestamps one second into the past so a swap is allowed at once, and zeroes
    /// each party slot's cooldown. The all-spawn cooldown and the friend slot are left as they are.
    /// </summary>
    public void ClearCoolTime()
    {
        G_GameInfo.GameInfo.ChangeLeaderDelay = Time.time - 1;
        nextChangeableT = Time.time - 1;

        for (int i = 0; i < allUnitUIList.Count; ++i)
        {
            allUnitUIList[i].ClearCool();
        }
    }

    /// <summary>
    /// Hides the friend slot when there are no friend units. Otherwise it binds the first friend
    /// unit with the friend recall cooldown, and SetFriendTime turns on the limit countdown for
    /// that slot.
    /// </summary>
    private void SetupFriendUI()
    {
        Transform root = UIBasePanel.Find<Transform>(transform, "FriendUnit1");

        if ( Owner.FriendUnits.Count <= 0 )
        {
            root.gameObject.SetActive(false);
            return;
        }

        UILabel lvLabel = UIBasePanel.Find<UILabel>(root, "LevelLabel");
        UISlider hpSlider = UIBasePanel.Find<UISlider>(root, "HpSlider");
        UISlider expSlider = UIBasePanel.Find<UISlider>(root, "ExpSlider");
        UISprite iconSpr = UIBasePanel.Find<UISprite>(root, "Icon");
        UISprite gradeSpr = UIBasePanel.Find<UISprite>(root, "GradeSprite");
        UISprite coolTimeSpr = UIBasePanel.Find<UISprite>(root, "Cooltime");
        UILabel limitLabel = UIBasePanel.Find<UILabel>(root, "LimitLabel");
        UILabel nameLabel = UIBasePanel.Find<UILabel>(root, "NameLabel");
        UISprite elementIcon = UIBasePanel.Find<UISprite>(root.Find("Unitcard").transform, "elementicon");
        UISprite typeIcon = UIBasePanel.Find<UISprite>(root.Find("Unitcard").transform, "typeicon");

        UIEventListener listener = UIEventListener.Get(root.gameObject);
        listener.onClick = OnClickSummonFriend;

        UnitUIInfo info = new UnitUIInfo(root, iconSpr, gradeSpr, hpSlider, expSlider, lvLabel, nameLabel,
            coolTimeSpr, elementIcon, typeIcon, Owner.FriendUnits[0], Owner.Combat_Friend_UnitRecall_CoolTime);
        info.SetFriendTime(Owner, limitLabel);

        friendUIList.Add(info);
    }

    private void OnClickSummonFriend(GameObject sender)
    {
        if (G_GameInfo._GameInfo.isEnd)
            return;

        // The friend slot's cooldown and limit countdown restart only when SummonFriend reports
        // success.
        bool result = Owner.SummonFriend();

        if (result == false)
            return;

        friendUIList.ForEach(delegate(UnitUIInfo info)
        {
            info.NextCool();
        }
        );
    }


    /// <summary>
    /// Binds one unit to a slot's widgets and polls the unit every frame in Update. nextCoolT
    /// counts down from coolDown, which NextCool sets.
    /// </summary>
    public class UnitUIInfo
    {
        protected Pc unit;
        public Transform Root;

        protected UISprite unitIcon;
        protected UISprite gradeIcon;
        protected UISlider hpSlider;
        protected UISlider expSlider;
        protected UILabel lvLabel;
        protected UISprite coolTimeSpr;
        protected UILabel NameLabel;
        protected UISprite typeIcon;
        protected UISprite elementIcon;
        protected UILabel hpValue;
        protected UISprite MaxLevelMedal;

        /// <summary>
        /// Together with savedExp, this lets the label and slider be rewritten only when the value
        /// changes. savedLv starts at 0, so any level above 0 is drawn on the first Update.
        /// </summary>
        private int savedLv;
        /// <summary>
        /// Starts at 1, so a unit with 0 exp gets its slider set on the first Update.
        /// </summary>
        private uint savedExp = 1;
        private float nextCoolT;
        /// <summary>
        /// The 5 second default stays only for LeaderUIInfo, which never passes a cooldown.
        /// </summary>
        private float coolDown = 5f;
        private UILabel CoolTimeLbl;

        /// <summary>
        /// Remaining seconds of the friend's limit countdown; SaveLimitTime is its full length,
        /// taken from Combat_Friend_Time.
        /// </summary>
        private float LimitTime = 0.0f;
        private float SaveLimitTime = 0.0f;
        private UILabel LimitLabel;

        /// <summary>
        /// Cleared by Deactivate; after that Update does nothing.
        /// </summary>
        private bool enabled = true;

        /// <summary>
        /// Set only for the friend slot. When it is set, the cooldown fill also depends on
        /// owner.SummonableCount().
        /// </summary>
        private PlayerController owner;

        private bool isFriend;

        /// <summary>
        /// Reused and cleared each frame to build the HP text.
        /// </summary>
        protected StringBuilder hpValueBuilder = new StringBuilder(30);


        public Unit Unit
        {
            get { return unit; }
        }

        /// <summary>
        /// Used by LeaderUIInfo, which assigns the fields itself.
        /// </summary>
        public UnitUIInfo()
        {

        }

        /// <summary>
        /// Looks up the optional "CoolTiemLbl" and "MaxLevelMedal" children, then binds the unit
        /// and refreshes so the slot shows it right away. Refresh dereferences lvLabel, typeIcon
        /// and elementIcon without checks, so those must be present.
        /// </summary>
        public UnitUIInfo(Transform _root, UISprite _iconSpr, UISprite _gradeSpr, UISlider _hpSlider, UISlider _expSlider,
            UILabel _lvLabel, UILabel _NameLabel, UISprite _coolTimeSpr, UISprite _elementIcon, UISprite _typeIcon, Pc _unit,
            float _coolDown)
        {
            Root = _root;
            unitIcon = _iconSpr;
            gradeIcon = _gradeSpr;
            hpSlider = _hpSlider;
            expSlider = _expSlider;
            lvLabel = _lvLabel;
            coolTimeSpr = _coolTimeSpr;
            coolDown = _coolDown;
            NameLabel = _NameLabel;
            elementIcon = _elementIcon;
            typeIcon = _typeIcon;

            Transform _Tmp = Root.transform.FindChild("CoolTiemLbl");
            if (null != _Tmp )
            {
                CoolTimeLbl = _Tmp.GetComponent<UILabel>();
            }

            Transform _MaxLevelMedal = Root.transform.FindChild("MaxLevelMedal");
            if (null != _MaxLevelMedal)
            {
                MaxLevelMedal = _MaxLevelMedal.GetComponent<UISprite>();
            }

            SetUnit(_unit);
            Refresh();
        }

        /// <summary>
        /// Marks the slot as a friend slot; its limit label stays hidden until the first NextCool.
        /// </summary>
        public void SetFriendTime(PlayerController _owner, UILabel _LimitLabel)
        {
            isFriend = true;
            LimitLabel = _LimitLabel;
            SaveLimitTime = _owner.Combat_Friend_Time;
            owner = _owner;
            LimitLabel.gameObject.SetActive(false);
        }

        public virtual void SetUnit(Pc _unit)
        {
            unit = _unit;
        }

        public virtual void Update()
        {
            if (!enabled)
                return;

            // The HP ratio is clamped, so 250 of 1000 gives 0.25. The "250/1000" text is written
            // only when hpValue exists, which only LeaderUIInfo sets.
            if (null != hpSlider)
            {
                int hp = unit.CharInfo.Hp;
                hpSlider.value = Mathf.Clamp01(hp / (float)unit.CharInfo.MaxHp);

                if(hpValue != null)
                {
                    hpValueBuilder.Remove(0, hpValueBuilder.Length);
                    hpValueBuilder.Append(hp.ToString());
                    hpValueBuilder.Append("/");
                    hpValueBuilder.Append(unit.CharInfo.MaxHp.ToString());
                    hpValue.text = hpValueBuilder.ToString();
                }
            }



            if (null != expSlider)
            {
                uint exp = unit.CharInfo.Exp;
                if (exp != savedExp)
                {
                    expSlider.value = DataManager.UnitExpToPercent(unit.syncData.Grade, exp);
                }

                savedExp = exp;
            }

            if (null != lvLabel)
            {
                byte lv = (byte)unit.CharInfo.Level;
                if (savedLv != lv)
                {
                    // Any level at or above the grade's maxLevel shows as "Max".
                    if (unit.CharInfo.Level >= unit.comData.gradeInfo.maxLevel)
                    {
                        lvLabel.text = "Max";
                    }
                    else
                    {
                        lvLabel.text = lv.ToString();
                    }

                    if(MaxLevelMedal != null)
                    {
                        // The medal is shown when the user's max-level list has an entry for this
                        // unit's id.
                        if (Immortal<NetData>.instance.user_max_level.Find(data => data.pc_id == unit.comData.dataInfo.id) != null)
                        {
                            MaxLevelMedal.gameObject.SetActive(true);
                        }
                        else
                        {
                            MaxLevelMedal.gameObject.SetActive(false);
                        }
                    }
                }

                savedLv = lv;
            }

            if (null != coolTimeSpr)
            {
                // The cooldown pauses while GameInfoBase.NotTimeUpdate is true.
                if (GameInfoBase.NotTimeUpdate == false)
                {
                    nextCoolT -= Time.deltaTime;
                }
                // A dead unit, or a friend slot with nothing left to summon, shows a full
                // cooldown. Otherwise the fill is the remaining ratio: 1.5 seconds left of 3 gives
                // 0.5, and negative values clamp to 0.
                if (unit.CharInfo.Hp <= 0)
                {
                    coolTimeSpr.fillAmount = 1f;
                }
                else if (owner != null)
                {
                    if (owner.SummonableCount() == 0)
                    {
                        coolTimeSpr.fillAmount = 1f;
                    }
                    else
                    {
                        coolTimeSpr.fillAmount = Mathf.Clamp01(nextCoolT / coolDown);
                    }
                }
                else
                {
                    coolTimeSpr.fillAmount = Mathf.Clamp01(nextCoolT / coolDown);
                }
            }

            // Shows whole seconds, truncated, and hides the label once the countdown reaches 0.
            if (0.0f < LimitTime)
            {
                LimitTime -= Time.deltaTime;
                LimitLabel.text = ((int)LimitTime).ToString();

                if (0.0f >= LimitTime)
                {
                    LimitTime = 0.0f;
                    LimitLabel.gameObject.SetActive(false);
                }
            }

            if(null != CoolTimeLbl)
            {
                // Shows truncated seconds, so 2.7 becomes "2", and shows nothing once the cooldown
                // is at or below 0.
                if(0 < nextCoolT)
                {
                    CoolTimeLbl.text = ((int)nextCoolT).ToString();
                }
                else
                {
                    CoolTimeLbl.text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Sets the icon, the grade sprite at scale 1, the level, the class icon and the element
        /// sprite by property. A property with no branch keeps the previous element sprite. The
        /// name is set only when a label exists.
        /// </summary>
        public virtual void Refresh()
        {
            Immortal<AtlasMgr>.instance
                .SetUnitTex(unitIcon, LowDataMgr.GetUnitResourceData(unit.comData.gradeInfo.resource).icon);
            UIHelper.ChangeGradeSprite(gradeIcon, unit.syncData.Grade, 1f, unit.syncData.AwakenType, unit.syncData.Transcend);

            if (unit.CharInfo.Level >= unit.comData.gradeInfo.maxLevel)
            {
                lvLabel.text = "Max";
            }
            else
            {
                lvLabel.text = unit.CharInfo.Level.ToString();
            }

            typeIcon.spriteName = MathHelper.ClassimgToSring(unit.comData.dataInfo.profession);

            if (unit.CharInfo.Property == eUnitProperty.Fire)
            {
                elementIcon.spriteName = "n_icon_attribute_01";
            }
            else if (unit.CharInfo.Property == eUnitProperty.Ice)
            {
                elementIcon.spriteName = "n_icon_attribute_02";
            }
            else if (unit.CharInfo.Property == eUnitProperty.Metal)
            {
                elementIcon.spriteName = "n_icon_attribute_03";
            }
            else if (unit.CharInfo.Property == eUnitProperty.Nature)
            {
                elementIcon.spriteName = "n_icon_attribute_04";
            }
            else if (unit.CharInfo.Property == eUnitProperty.Poison)
            {
                elementIcon.spriteName = "n_icon_attribute_05";
            }
            else if (unit.CharInfo.Property == eUnitProperty.Holy)
            {
                elementIcon.spriteName = "n_icon_attribute_06";
            }

            if (null != NameLabel)
            {
                NameLabel.text = LowDataMgr.GetLocale(unit.comData.gradeInfo.stringId).title;
            }
        }

        public void ClearCool()
        {
            nextCoolT = 0f;
        }

        /// <summary>
        /// Restarts the cooldown from coolDown. A friend slot also shows its limit countdown,
        /// starting from SaveLimitTime.
        /// </summary>
        public void NextCool()
        {
            nextCoolT = coolDown;
            if (isFriend)
            {
                LimitLabel.gameObject.SetActive(true);
                LimitTime = SaveLimitTime;
                LimitLabel.text = ((int)LimitTime).ToString();
            }
        }

        /// <summary>
        /// Needs coolTimeSpr, so it is not usable on the leader slot.
        /// </summary>
        public void Deactivate()
        {
            enabled = false;
            coolTimeSpr.fillAmount = 1f;
        }
    }

    /// <summary>
    /// Leader slot variant. It has no cooldown sprite, looks for an "hpValue" label under the HP
    /// slider for numeric HP, draws the grade sprite at 0.9 scale, and needs a name label because
    /// Refresh writes it without a check.
    /// </summary>
    public class LeaderUIInfo : UnitUIInfo
    {
        public LeaderUIInfo(Transform _root, UISprite _iconSpr, UISprite _gradeSpr, UISlider _hpSlider, UISlider _expSlider,
            UILabel _lvLabel, UILabel _NameLabel, UISprite _elementIcon, UISprite _typeIcon, Pc _unit)
        {
            Root = _root;
            unitIcon = _iconSpr;
            gradeIcon = _gradeSpr;
            hpSlider = _hpSlider;
            expSlider = _expSlider;
            lvLabel = _lvLabel;
            NameLabel = _NameLabel;
            elementIcon = _elementIcon;
            typeIcon = _typeIcon;

            Transform _Hp = hpSlider.transform.FindChild("hpValue");
            if (null != _Hp )
            {
                hpValue = _Hp.GetComponent<UILabel>();
            }

            Transform _MaxLevelMedal = Root.transform.FindChild("MaxLevelMedal");
            if (null != _MaxLevelMedal)
            {
                MaxLevelMedal = _MaxLevelMedal.GetComponent<UISprite>();
            }

            SetUnit(_unit);
            Refresh();
        }

        public override void SetUnit(Pc _unit)
        {
            base.SetUnit(_unit);
        }

        public override void Refresh()
        {
            Immortal<AtlasMgr>.instance
                .SetUnitTex(unitIcon, LowDataMgr.GetUnitResourceData(unit.comData.gradeInfo.resource).icon);
            UIHelper.ChangeGradeSprite(gradeIcon, unit.syncData.Grade, 0.9f, unit.syncData.AwakenType, unit.syncData.Transcend);
            NameLabel.text = LowDataMgr.GetLocale(unit.comData.gradeInfo.stringId).title;

            if (unit.CharInfo.Level >= unit.comData.gradeInfo.maxLevel)
            {
                lvLabel.text = "Max";
            }
            else
            {
                lvLabel.text = unit.CharInfo.Level.ToString();
            }

            typeIcon.spriteName = MathHelper.ClassimgToSring(unit.comData.dataInfo.profession);

            if (unit.CharInfo.Property == eUnitProperty.Fire)
            {
                elementIcon.spriteName = "n_icon_attribute_01";
            }
            else if (unit.CharInfo.Property == eUnitProperty.Ice)
            {
                elementIcon.spriteName = "n_icon_attribute_02";
            }
            else if (unit.CharInfo.Property == eUnitProperty.Metal)
            {
                elementIcon.spriteName = "n_icon_attribute_03";
            }
            else if (unit.CharInfo.Property == eUnitProperty.Nature)
            {
                elementIcon.spriteName = "n_icon_attribute_04";
            }
            else if (unit.CharInfo.Property == eUnitProperty.Poison)
            {
                elementIcon.spriteName = "n_icon_attribute_05";
            }
            else if (unit.CharInfo.Property == eUnitProperty.Holy)
            {
                elementIcon.spriteName = "n_icon_attribute_06";
            }
        }

        public override void Update()
        {
            base.Update();
        }
    }
}
