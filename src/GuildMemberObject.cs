/*
 * Fills one row of a guild list in one of four layouts, chosen by the view type passed to Init: a
 * guild member with role-dependent action buttons, a member's donation record, a pending join
 * requester, or a recommended guild. Init unpacks its positional arguments into one of three data
 * fields and then calls the matching setup method. The setup methods share the Groups, Labels,
 * Icons and Btns arrays, indexed through the private enums. Buttons are bound through
 * BtnFunctionSetting, and each click handler sends a web request, returns on a nonzero ecode, and
 * on success refreshes the owning GuildPanel or requester popup. Init must run before any click,
 * because every handler reads the data it stored.
 */
using UnityEngine;

public class GuildMemberObject : SlotBase
{
    public enum MemT
    {
        None = 0,
        gMaster,
        gSubMaster,
        gMember,
    }
    /// <summary>
    /// Indexes into Groups, so the inspector array must keep this order.
    /// </summary>
    enum groupT
    {
        center = 0,
        member,
        guild,
        gintro,
        btns,
        donate
    }

    /// <summary>
    /// Indexes into Icons, in the same order as the inspector array.
    /// </summary>
    enum iconT
    {
        portrait = 0,
        memGrade,
        bg,
        FameRankIcon
    }
    /// <summary>
    /// Indexes into Labels. btn_0 to btn_3 must stay at 8 to 11, because BtnFunctionSetting finds a
    /// button's caption by adding 8 to its btnT value.
    /// </summary>
    enum labelT
    {
        mName = 0,
        mLevel,
        gName,
        gLevel,
        gMName,
        gMemCnt,
        gIntro,
        gjoinT,
        btn_0,
        btn_1,
        btn_2,
        btn_3,
        connTs,
        gjoin,
        donateT0,
        donateV0,
        donateT1,
        donateV1
    }
    /// <summary>
    /// Indexes into Btns. btn_0 to btn_3 also select captions through the +8 offset into labelT.
    /// </summary>
    enum btnT
    {
        btn_0 = 0,
        btn_1,
        btn_2,
        btn_3,
        gintro
    }

    /// <summary>
    /// Null when the row belongs to another guild's member list; handlers check it before
    /// refreshing.
    /// </summary>
    GuildPanel guildPanel;
    public GameObject[] Groups;
    public GameObject[] Btns;
    public UILabel[] Labels;
    public UISprite[] Icons;

    NetData.GuildMemberData memberData;
    NetData.GuildStandByData standbyData;
    NetData.GuildData guildData;

    GuildPanel.ViewType curViewType;

    GuildRequesterPopup RequestPopup;

    /// <summary>
    /// Background tint for other members' rows; MybgColor marks the row whose nickname matches the
    /// local player.
    /// </summary>
    Color32 OribgColor = new Color32(131, 99, 81, 255);
    Color32 MybgColor = new Color32(255, 111, 0, 255);

    /// <summary>
    /// isDonateStacklist picks which donation date and caption are shown; otherMemberObject is set
    /// when a member row has no GuildPanel, and it limits that row to a visit button.
    /// </summary>
    bool isDonateStacklist;
    bool otherMemberObject;

    /// <summary>
    /// Shows or hides the whole center group, which holds the row's visible content.
    /// </summary>
    public void SetAllObject(bool _bOn)
    {
        Groups[(int)groupT.center].SetActive(_bOn);
    }

    /// <summary>
    /// Argument layout: [0] the row's data object, [1] a GuildPanel.ViewType, [2] the GuildPanel,
    /// which may be null, and [3] depending on the view, a bool stack-list flag (Donate) or the
    /// GuildRequesterPopup (Requester). Index [1] is unboxed by a direct cast, so it must hold
    /// exactly a ViewType.
    /// </summary>
    public override void Init(params object[] _baseData)
    {
        base.Init(_baseData);
        guildPanel = _baseData[2] as GuildPanel;
        curViewType = (GuildPanel.ViewType)_baseData[1];

        if (curViewType == GuildPanel.ViewType.Donate)
        {
            isDonateStacklist = (bool)_baseData[3];
            memberData = (NetData.GuildMemberData)_baseData[0];
        }
        else if (curViewType == GuildPanel.ViewType.Recommend)
        {
            guildData = (NetData.GuildData)_baseData[0];
        }
        else if (curViewType == GuildPanel.ViewType.Requester)
        {           
            standbyData = (NetData.GuildStandByData)_baseData[0];
            RequestPopup = _baseData[3] as GuildRequesterPopup;
        }
        else
        {
            // Any view other than Donate, Recommend and Requester is read as member data. Only
            // GuildInfo is set up below; other view types store the data but fill nothing.
            memberData = (NetData.GuildMemberData)_baseData[0];
            if (guildPanel == null)
            {
                otherMemberObject = true;
            }
        }

        switch (curViewType)
        {
            case GuildPanel.ViewType.Requester:
                RequesterSetting();
                break;

            case GuildPanel.ViewType.GuildInfo:
                NormalSetting();
                break;

            case GuildPanel.ViewType.Donate:
                DonateListSetting();
                break;

            case GuildPanel.ViewType.Recommend:
                GuildListSetting();
                break;
        }
    }

    void RequesterSetting()
    {
        // Requester rows show level, name, portrait and last connection, with visit, reject and
        // accept buttons and btn_3 hidden.
        Labels[(int)labelT.mLevel].text = "Lv." + DataManager.GetAccountLevel(standbyData.exp);
        Labels[(int)labelT.mName].text = standbyData.nickname;

        BtnFunctionSetting(btnT.btn_0, LowDataMgr.GetLocale(5555).title, visistClick);
        BtnFunctionSetting(btnT.btn_1, LowDataMgr.GetLocale(1812).title, RejectClick);
        BtnFunctionSetting(btnT.btn_2, LowDataMgr.GetLocale(1811).title, AcceptClick);
        BtnFunctionSetting(btnT.btn_3);
        Groups[(int)groupT.member].SetActive(true);
        Groups[(int)groupT.guild].SetActive(false);
        Icons[(int)iconT.memGrade].enabled = false;

        // The portrait comes from the unit's default grade and awaken state: unit data, then grade
        // data, then resource, then icon.
        UnitLowData.DataInfo unitData = LowDataMgr.GetUnitData(standbyData.rep_pc_id);

        Immortal<AtlasMgr>.instance.SetUnitTex(Icons[(int)iconT.portrait], LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeData(standbyData.rep_pc_id, (int)unitData.defaultGrade, (uint)unitData.isAwaken).resource).icon);
        LastConnectSetting(standbyData.LastConnDT);
    }

    /// <summary>
    /// Writes a relative "last connected" text into connTs, using the largest whole unit that
    /// applies. Example: 26.5 hours gives days 1.1 and shows 1 day; 3h20m gives days 0.14 and hours
    /// 3.33, so it shows 3 hours; 45 seconds falls to the last branch and shows 1 minute.
    /// </summary>
    void LastConnectSetting(System.DateTime lastDt)
    {
        var duration = (Immortal<TimeMgr>.instance.GetNowDateTime() - lastDt);
        // The modulo operations never change the result of a branch that is reached: hours is only
        // used when TotalDays < 1, so it is already below 24, and minutes only when hours < 1, so
        // it is already below 60.
        double _minutes = duration.TotalMinutes % 60;
        double _hours = (duration.TotalHours % 24);
        double _days = duration.TotalDays;

        // More than 15 days uses a fixed text with no number. A negative duration, from a
        // connection time later than now, fails every test and shows 1 minute.
        if (_days > 15)
        {
            Labels[(int)labelT.connTs].text = string.Format(LowDataMgr.GetLocale(5905).title, LowDataMgr.GetLocale(5901).title);
        }
        else if (_days >= 1)
        {
            Labels[(int)labelT.connTs].text = string.Format(LowDataMgr.GetLocale(5905).title, string.Format(LowDataMgr.GetLocale(5902).title, (int)_days));
        }
        else if (_hours >= 1)
        {
            Labels[(int)labelT.connTs].text = string.Format(LowDataMgr.GetLocale(5905).title, string.Format(LowDataMgr.GetLocale(5903).title, (int)_hours));
        }
        else if (_minutes >= 1)
        {
            Labels[(int)labelT.connTs].text = string.Format(LowDataMgr.GetLocale(5905).title, string.Format(LowDataMgr.GetLocale(5904).title, (int)_minutes));
        }
        else
        {
            Labels[(int)labelT.connTs].text = string.Format(LowDataMgr.GetLocale(5905).title, string.Format(LowDataMgr.GetLocale(5904).title, 1));
        }
    }

    void NormalSetting()
    {
        Labels[(int)labelT.mLevel].text = "Lv." + DataManager.GetAccountLevel(memberData.exp);
        Labels[(int)labelT.mName].text = memberData.nickname;

        // MySubMaster is also true for the master, so permissions granted to sub-masters include
        // the master.
        bool MyMaster = NetData.MyGuildData.MyGuildMemberPos == GuildMemberPosition.Master;
        bool MySubMaster = MyMaster ? true : NetData.MyGuildData.MyGuildMemberPos == GuildMemberPosition.SubMaster;

        // The local player's own row is recognised by nickname, not by user key.
        bool sameNickName = memberData.nickname == Immortal<NetData>.instance.Nickname;

        // Enabled again before the role switch, because the NormalMember cases below turn it off.
        Icons[(int)iconT.memGrade].enabled = true;
        Labels[(int)labelT.connTs].enabled = !sameNickName;

        LastConnectSetting(memberData.LastConnDT);
        Icons[(int)iconT.bg].color = sameNickName ? MybgColor : OribgColor;

        PvPHonorLowData.HonorTierInfo range = LowDataMgr.getPvpHonorTierInfo((int)memberData.honor_rank);
        // When no tier matches honor_rank, the fame icon keeps whatever sprite it already had.
        if (range != null)
        {
            Icons[(int)iconT.FameRankIcon].spriteName = range.icon;
            Icons[(int)iconT.FameRankIcon].MakePixelPerfect();
            Icons[(int)iconT.FameRankIcon].transform.localScale = Vector3.one * 0.5f; //작게 보이게 조정
        }

        // Button table for other members. Anyone can visit. A master can ban, demote or transfer
        // to a sub-master. A sub-master or master can ban a normal member, and only the master can
        // promote or transfer to one. Master rows get only visit.
        if (!sameNickName)
        {
            switch (memberData.MemberType)
            {
                case GuildMemberPosition.Master:
                    BtnFunctionSetting(btnT.btn_0, LowDataMgr.GetLocale(5555).title, visistClick);
                    BtnFunctionSetting(btnT.btn_1);
                    BtnFunctionSetting(btnT.btn_2);
                    BtnFunctionSetting(btnT.btn_3);
                    Icons[(int)iconT.memGrade].spriteName = "n_icon_guild_manager_01";
                    break;

                case GuildMemberPosition.SubMaster:
                    BtnFunctionSetting(btnT.btn_0, LowDataMgr.GetLocale(5555).title, visistClick);
                    if (MyMaster)
                    {
                        BtnFunctionSetting(btnT.btn_1, LowDataMgr.GetLocale(5556).title, BanClick);
                        BtnFunctionSetting(btnT.btn_2, LowDataMgr.GetLocale(5559).title, AppointClick);
                        BtnFunctionSetting(btnT.btn_3, LowDataMgr.GetLocale(5906).title, transferClick);
                    }
                    else
                    {
                        BtnFunctionSetting(btnT.btn_1);
                        BtnFunctionSetting(btnT.btn_2);
                        BtnFunctionSetting(btnT.btn_3);
                    }
                    Icons[(int)iconT.memGrade].spriteName = "n_icon_guild_master_01";
                    break;

                case GuildMemberPosition.NormalMember:
                    BtnFunctionSetting(btnT.btn_0, LowDataMgr.GetLocale(5555).title, visistClick);
                    if (MySubMaster)
                    {
                        BtnFunctionSetting(btnT.btn_1, LowDataMgr.GetLocale(5556).title, BanClick);
                    }
                    else
                    {
                        BtnFunctionSetting(btnT.btn_1);
                    }
                    if (MyMaster)
                    {
                        BtnFunctionSetting(btnT.btn_2, LowDataMgr.GetLocale(5558).title, AppointClick);
                        BtnFunctionSetting(btnT.btn_3, LowDataMgr.GetLocale(5906).title, transferClick);                        
                    }
                    else
                    {
                        BtnFunctionSetting(btnT.btn_2);
                        BtnFunctionSetting(btnT.btn_3);
                    }
                    Icons[(int)iconT.memGrade].enabled = false;
                    break;
                default:
                    break;
            }
            // Resizes the grade icon to its new sprite; this has no visible effect when the icon
            // is disabled.
            Icons[(int)iconT.memGrade].MakePixelPerfect();
        }
        else
        {
            /*** 같은 닉네임일 경우 버튼 ***/
            BtnFunctionSetting(btnT.btn_0);
            BtnFunctionSetting(btnT.btn_1);
            BtnFunctionSetting(btnT.btn_2);
            BtnFunctionSetting(btnT.btn_3);

            switch (memberData.MemberType)
            {
                case GuildMemberPosition.Master:
                    Icons[(int)iconT.memGrade].spriteName = "n_icon_guild_manager_01";
                    break;

                case GuildMemberPosition.SubMaster:
                    Icons[(int)iconT.memGrade].spriteName = "n_icon_guild_master_01";
                    // A sub-master's own row gets the mandate button while the guild info reports
                    // IsGMNotLogin7Day.
                    if (Immortal<NetData>.instance.MyGuildInfoData.IsGMNotLogin7Day)
                    {
                        BtnFunctionSetting(btnT.btn_0, LowDataMgr.GetLocale(5557).title, madateClick);
                    }
                    break;

                case GuildMemberPosition.NormalMember:
                    Icons[(int)iconT.memGrade].enabled = false;
                    break;

                default:
                    break;
            }
            Icons[(int)iconT.memGrade].MakePixelPerfect();
        }

        UnitLowData.DataInfo unitData = LowDataMgr.GetUnitData(memberData.rep_pc_id);

        Immortal<AtlasMgr>.instance.SetUnitTex(Icons[(int)iconT.portrait], LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeData(memberData.rep_pc_id, (int)unitData.defaultGrade, (uint)unitData.isAwaken).resource).icon);
        Groups[(int)groupT.member].SetActive(true);
        Groups[(int)groupT.guild].SetActive(false);

        // Applied last, so it overrides the buttons chosen above. Rows outside the player's guild
        // offer only a visit, and none on the player's own entry. This block also sets the final
        // visibility of connTs, replacing the value set near the top.
        if (otherMemberObject)
        {
            if (memberData.nickname == Immortal<NetData>.instance.Nickname)
            {
                BtnFunctionSetting(btnT.btn_0);
            }
            else
            {
                BtnFunctionSetting(btnT.btn_0, LowDataMgr.GetLocale(5555).title, visistClick);
            }
            BtnFunctionSetting(btnT.btn_1);
            BtnFunctionSetting(btnT.btn_2);
            BtnFunctionSetting(btnT.btn_3);
            Labels[(int)labelT.connTs].enabled = false;
        }
        else
        {
            Labels[(int)labelT.connTs].enabled = true;
        }
    }

    /// <summary>
    /// Runs the full member setup first and then overrides it for donations. Hiding the btns group
    /// means the buttons bound by NormalSetting stay invisible.
    /// </summary>
    void DonateListSetting()
    {
        Labels[(int)labelT.donateT0].text = LowDataMgr.GetLocale(5960).title;
        Labels[(int)labelT.donateT1].text = isDonateStacklist ? LowDataMgr.GetLocale(5967).title : LowDataMgr.GetLocale(5961).title;

        NormalSetting();

        // The first donation caption is hidden only in the stack list when last_donation_dt is
        // exactly 1000; the plain list always shows it.
        bool lastDt = (isDonateStacklist && memberData.last_donation_dt != 1000) || !isDonateStacklist;

        Labels[(int)labelT.donateT0].gameObject.SetActive(lastDt);

        // The format groups thousands and keeps at least one digit: 1234567 becomes "1,234,567"
        // and 0 becomes "0".
        Labels[(int)labelT.donateV1].text = memberData.donation_amount.ToString("##,##0");
        // The stack list shows DonateLastDT and the plain list shows DonateRegDT, both as
        // year/month/day hours:minutes:seconds.
        Labels[(int)labelT.donateV0].text = isDonateStacklist ? memberData.DonateLastDT.ToString("yyyy/MM/dd HH:mm:ss") : memberData.DonateRegDT.ToString("yyyy/MM/dd HH:mm:ss");

        if (!isDonateStacklist)
        {
            Icons[(int)iconT.memGrade].enabled = false;
        }

        Groups[(int)groupT.donate].SetActive(true);
        Groups[(int)groupT.member].SetActive(true);
        Groups[(int)groupT.guild].SetActive(false);
        Groups[(int)groupT.btns].SetActive(false);
    }

    /// <summary>
    /// Recommended-guild row: name, level, introduction, member count and join conditions, with a
    /// guild info button and a conditional join button.
    /// </summary>
    void GuildListSetting()
    {
        Labels[(int)labelT.gName].text = guildData.guild_name;
        Labels[(int)labelT.gLevel].text = "Lv." + DataManager.GetGuildLevel(guildData.guild_exp);

        Labels[(int)labelT.gMName].text = guildData.guild_introduce;
        // Shows the current count against the configured Guild_JoinLimit, for example "(12/30)".
        Labels[(int)labelT.gMemCnt].text = string.Format("({0}/{1})", guildData.guild_member_cnt,(int)LowDataMgr.GetConfigValue("Guild_JoinLimit"));
        // Combines the localized level requirement, filled with JoinAcceptLevel, and
        // JoinTypeString, separated by a comma.
        Labels[(int)labelT.gjoin].text = string.Format("{0}, {1}", string.Format(LowDataMgr.GetLocale(1538).title, guildData.JoinAcceptLevel), guildData.JoinTypeString);

        Groups[(int)groupT.member].SetActive(false);
        Groups[(int)groupT.guild].SetActive(true);

        BtnFunctionSetting(btnT.btn_0, LowDataMgr.GetLocale(5520).title, GuildInfoClick);
        // The join button is hidden only when EmptyGuild and JoinWaitGuild are both false. When it
        // is shown while JoinWaitGuild is true, SignInGuildClick still rejects the click with a
        // toast.
        if (NetData.EmptyGuild == false && NetData.JoinWaitGuild == false)
        {
            BtnFunctionSetting(btnT.btn_1);
        }
        else
        {
            BtnFunctionSetting(btnT.btn_1, LowDataMgr.GetLocale(5519).title, SignInGuildClick);
        }
        BtnFunctionSetting(btnT.btn_2);
        BtnFunctionSetting(btnT.btn_3);
    }

    /// <summary>
    /// An empty name hides the button and returns without touching its listener or caption.
    /// Otherwise it shows the button, replaces its onClick, and writes the caption to Labels[type +
    /// 8]; for example, btn_2 (2) writes labelT.btn_2 (10).
    /// </summary>
    void BtnFunctionSetting(btnT _btnType, string btnName = "", UIEventListener.VoidDelegate _event = null)
    {
        if (btnName == string.Empty)
        {
            Btns[(int)_btnType].SetActive(false);
            return;
        }
        Btns[(int)_btnType].SetActive(true);
        UIEventListener.Get(Btns[(int)_btnType]).onClick = _event;
        Labels[(int)_btnType + 8].text = btnName;
    }

    void GuildInfoClick(GameObject go)
    {
        // Loads the other guild's member list first; the info popup opens only after a zero ecode
        // and receives this guild's data and the panel.
        Singleton<WebSender>.instance.P_GUILD_OTHER_MEMBER_LIST(guildData.guild_gsn, (res) =>
        {
            if ((string)res["ecode"] != "0")
            {
                return;
            }

            UIMgr.Open("Guild/GuildInfoPopup", new object[] { guildData, guildPanel });
        });
    }

    /// <summary>
    /// Checks run in a fixed order, and each failure shows a message and stops: the player's own
    /// guild state, then a full target guild, then the withdrawal cooldown, then level and join
    /// type.
    /// </summary>
    void SignInGuildClick(GameObject go)
    {
        if (NetData.EmptyGuild == false || NetData.JoinWaitGuild == true)
        {
            Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(5907).desc);
            return;
        }

        if ((float)guildData.guild_member_cnt >= LowDataMgr.GetConfigValue("Guild_JoinLimit"))
        {
            StartCoroutine(UIHelper.ErrPopup("길드원이 가득차 가입신청이 불가능합니다."));
            return;
        }

        // last_guild_withdraw_dt is divided by 1000 before conversion, while GameTimeSec is
        // converted as is. The cooldown ends Guild_Join_ClearTime seconds after the withdrawal.
        System.DateTime NetTime = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
        System.DateTime _cooltime = UIMgr.UnixTimeToDateTime(Immortal<NetData>.instance.userInfo.last_guild_withdraw_dt / 1000);
        _cooltime = _cooltime.AddSeconds(LowDataMgr.GetConfigValue("Guild_Join_ClearTime"));

        if (_cooltime > NetTime)
        {
            System.TimeSpan time = _cooltime.Subtract(NetTime);
            // The remaining time is written as two-digit hours and minutes, for example 2h 7m
            // gives "02:07".
            StartCoroutine(UIHelper.ErrPopup(string.Format(LowDataMgr.GetLocale(5531).desc, time.Hours.ToString("00") + ":" + time.Minutes.ToString("00"))));
            return;
        }

        string _joinT = string.Format(LowDataMgr.GetLocale(5552).title + " : {0}, {1}", string.Format(LowDataMgr.GetLocale(1538).title, guildData.JoinAcceptLevel), guildData.JoinTypeString);
        bool mainLevelCheck = Immortal<NetData>.instance.UserLevel >= guildData.JoinAcceptLevel;
        // Only join_type 0 or 1, with the player's level at or above JoinAcceptLevel, gets a
        // confirm popup that sends a request. Any other case gets an information popup with no
        // request.
        bool checkTypeFlow = guildData.join_type < 2 && mainLevelCheck;

        if (checkTypeFlow)
        {
            // The last argument picks the localized type text: join_type 0 uses one string and 1
            // uses the other.
            string text = string.Format(LowDataMgr.GetLocale(5908).desc, guildData.guild_name, _joinT, guildData.join_type == 0 ? LowDataMgr.GetLocale(5543).title : LowDataMgr.GetLocale(5544).title);

            Immortal<UIMgr>.instance.OpenPopup(
                text,
                () =>
                {
                    // After a successful join, guild info is fetched again before the panel
                    // switches to the GuildInfo view, so the panel reads the new membership.
                    Singleton<WebSender>.instance.P_GUILD_JOIN(guildData.guild_gsn, (response) =>
                    {                   
                        if ((string)response["ecode"] != "0")
                        {
                            return;
                        }

                        Singleton<WebSender>.instance.P_GUILD_INFO((response2) =>
                        {                           
                            if ((string)response2["ecode"] != "0")
                            {
                                return;
                            }

                            if (guildPanel != null)
                            {
                                guildPanel.UpdatePanel(GuildPanel.ViewType.GuildInfo);
                            }
                        });
                    });
                },
                ()=> 
                {
                },
                LowDataMgr.GetLocale(5544).title,
                LowDataMgr.GetLocale(1028).title,
                LowDataMgr.GetLocale(5909).title);
        }
        else
        {
            string text = string.Format(LowDataMgr.GetLocale(5910).desc, guildData.guild_name, _joinT);

            Immortal<UIMgr>.instance.OpenPopup(
                text,
                () => { },
                false);
        }
    }

    void visistClick(GameObject go)
    {
        // In the requester view the key comes from standbyData; in every other view it comes from
        // memberData.
        UIHelper.FriendVisit(curViewType == GuildPanel.ViewType.Requester ? standbyData.userkey : memberData.userkey);        
    }

    void AcceptClick(GameObject go)
    {
        // Approval is blocked on the client once the player's guild reaches Guild_JoinLimit.
        if (Immortal<NetData>.instance.MyGuildInfoData.guild_member_cnt >= (int)LowDataMgr.GetConfigValue("Guild_JoinLimit"))
        {
            StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(5911).title));
            return;
        }
        Singleton<WebSender>.instance.P_GUILD_APPROVE(standbyData.userkey, (res) =>
        {
            if ((string)res["ecode"] != "0")
            {
                return;
            }
            // After approval, the requester list is refreshed, and the member list is refreshed
            // when a panel exists, because the new member now appears there.
            RequestPopup.RequesterListUpdate();
            if (guildPanel != null)
            {
                guildPanel.MemberGroupComp.MemberListUpdate(GuildPanel.ViewType.GuildInfo);
            }
        });
    }

    /// <summary>
    /// A rejection only refreshes the requester list, since membership does not change.
    /// </summary>
    void RejectClick(GameObject go)
    {
        Singleton<WebSender>.instance.P_GUILD_REJECT(standbyData.userkey, (res) =>
        {
            if ((string)res["ecode"] != "0")
            {
                return;
            }
            RequestPopup.RequesterListUpdate();
        });
        
    }

    void BanClick(GameObject go)
    {
        // Asks for confirmation with the member's nickname; the ban request is sent only from the
        // confirm callback, and the panel is refreshed after a zero ecode.
        Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(5639).desc, memberData.nickname),
            () =>
            {
                Singleton<WebSender>.instance.P_GUILD_BAN(memberData.userkey, (res) =>
                {
                    if ((string)res["ecode"] != "0")
                    {
                        return;
                    }
                    if (guildPanel != null)
                    {
                        guildPanel.UpdatePanel(GuildPanel.ViewType.GuildInfo);
                    }
                });
            },
            () => { },
            LowDataMgr.GetLocale(5556).title, LowDataMgr.GetLocale(1028).title,
            string.Format("{0} {1}", LowDataMgr.GetLocale(5534).title, LowDataMgr.GetLocale(5556).title));
    }

    void AttendClick(GameObject go)
    {
    }

    /// <summary>
    /// The confirmation names the current master and the guild. The assign request sends no user
    /// key, and the panel is refreshed after guild info is fetched again.
    /// </summary>
    void madateClick(GameObject go)
    {
        Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(5601).desc, Immortal<NetData>.instance.MyGuildInfoData.guild_master_nickname, Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_name),
            () =>
            {
                Singleton<WebSender>.instance.P_GUILD_MASTER_ASSIGN((res) =>
                {
                    if ((string)res["ecode"] != "0")
                    {
                        return;
                    }
                    Singleton<WebSender>.instance.P_GUILD_INFO((res2) =>
                    {
                        if (guildPanel != null)
                        {
                            guildPanel.UpdatePanel(GuildPanel.ViewType.GuildInfo);
                        }
                    });
                });
            },
            () => { },
            LowDataMgr.GetLocale(5557).title, LowDataMgr.GetLocale(1028).title, LowDataMgr.GetLocale(5601).title);
    }

    void transferClick(GameObject go)
    {
        Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(5912).desc, memberData.nickname),
            () =>
            {
                // E_20235 gets its own failure popup, which refreshes the panel when closed; other
                // nonzero codes return silently. On success, guild info is fetched again before
                // the refresh.
                Singleton<WebSender>.instance.P_GUILD_MASTER_CHANGE(memberData.userkey, (res) =>
                {
                    if ((string)res["ecode"] != "0")
                    {
                        if ((string)res["ecode"] == "E_20235")
                        {
                            Immortal<UIMgr>.instance.OpenPopup("길드 이양에 실패하였습니다.", () =>
                            {
                                guildPanel.UpdatePanel(GuildPanel.ViewType.GuildInfo);
                            }, false);
                        }
                        return;
                    }
                    Singleton<WebSender>.instance.P_GUILD_INFO((res2) =>
                    {
                        if (guildPanel != null)
                        {
                            guildPanel.UpdatePanel(GuildPanel.ViewType.GuildInfo);
                        }
                    });
                });
            },
            () => { },
            LowDataMgr.GetLocale(5906).title, LowDataMgr.GetLocale(1028).title, LowDataMgr.GetLocale(5912).title);
    }

    /// <summary>
    /// The confirmation text depends on the target's current role. A sub-master gets the 5638
    /// texts; a normal member gets the 5637 texts, but only while the manager count is below
    /// Guild_SecondManager_Count. Both roles send the same position-change request with only the
    /// user key.
    /// </summary>
    void AppointClick(GameObject go)
    {
        string _desc = string.Format(LowDataMgr.GetLocale(5637).desc, memberData.nickname);
        string _appointTxt = LowDataMgr.GetLocale(5637).title;

        if (memberData.MemberType == GuildMemberPosition.SubMaster)
        {
            _appointTxt = LowDataMgr.GetLocale(5638).title;
            _desc = string.Format(LowDataMgr.GetLocale(5638).desc, memberData.nickname);
        }
        else if (memberData.MemberType == GuildMemberPosition.NormalMember)
        {
            // Reaching the configured sub-master count shows an error and sends nothing.
            if (Immortal<NetData>.instance.MyGuildInfoData.Guild_Manager_Cnt >= LowDataMgr.GetConfigValue("Guild_SecondManager_Count"))
            {
                StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(5635).desc));
                return;
            }
            _appointTxt = LowDataMgr.GetLocale(5637).title;
            _desc = string.Format(LowDataMgr.GetLocale(5637).desc, memberData.nickname);
        }

        Immortal<UIMgr>.instance.OpenPopup(_desc,
            () =>
            {
                Singleton<WebSender>.instance.P_GUILD_POSITION_CHANGE(memberData.userkey, (res) =>
                {
                    if ((string)res["ecode"] != "0")
                    {
                        return;
                    }

                    if (guildPanel != null)
                    {
                        guildPanel.UpdatePanel(GuildPanel.ViewType.GuildInfo);
                    }
                });
            },
            () => { },
            LowDataMgr.GetLocale(1007).title, LowDataMgr.GetLocale(1028).title, _appointTxt);
    }
}
