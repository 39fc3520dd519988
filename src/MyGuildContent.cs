/*
 * Slots and list logic for the guild screens: a member row with management buttons, a board post
 * row, and the board list that builds those rows. Each slot keeps the data object passed to Init
 * and reads it in FillSlot and in its click handlers. Member actions confirm through a popup and
 * send a WebSender request. Only when the response ecode is "0" do they patch the cached NetData
 * and ask the enclosing MyGuildMemberMenu to rebuild and reposition its grid. The board menu
 * fetches posts, creates one MyGuildBoardContent per cached entry, and opens GuildBoardRwPanel
 * with a refresh callback that re-runs SetList.
 */
using UnityEngine;
using System;

/// <summary>
/// Row for one guild member. Which management buttons appear depends on both the viewer's own
/// guild_position and the row member's position.
/// </summary>
public class MemberMenuContent : SlotBase
{
    public UIButton TransferBtn;   // 양도
    public UIButton EntrustBtn;    // 위임
    public UIButton DeportationBtn; // 추방
    public UIButton VisitBtn;      // 방문
    public UIButton DismissalBtn;  // 해임
    public UISprite Icon;
    public UILabel GuildPositionLbl;
    public UILabel LvLbl;
    public UILabel NickNameLbl;
    public UILabel DateLbl;

    /// <summary>
    /// Source of every label and request key in this row. It is null if Init received something
    /// other than NetData.GuildMemberData.
    /// </summary>
    NetData.GuildMemberData memberData;

    public override void Init(params object[] _baseData)
    {
        // Stored before base.Init is called, so the member is already in place for anything the
        // base call triggers.
        memberData = _baseData[0] as NetData.GuildMemberData;
        base.Init(_baseData);
    }

    protected override void InitControls()
    {
        base.InitControls();
        UIBasePanel.Find<UILabel>(TransferBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5557).title;
        UIBasePanel.Find<UILabel>(DeportationBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5556).title;
        UIBasePanel.Find<UILabel>(VisitBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5555).title;
        UIBasePanel.Find<UILabel>(EntrustBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5558).title;
        UIBasePanel.Find<UILabel>(DismissalBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5559).title;
        UIEventListener.Get(TransferBtn.gameObject).onClick = delegate(GameObject sender)
        {
            // Transfer: on success the row member becomes GUILD_MASTER and the local user's cached
            // position drops to MEMBER, so this viewer sees none of the four management buttons on
            // the next FillSlot. Any ecode other than "0" leaves all cached data unchanged.
            StartCoroutine(UIHelper.ErrPopup(string.Format(LowDataMgr.GetLocale(5636).desc, memberData.nickname),
                                             delegate()
                                             {
                                                 Singleton<WebSender>.instance.P_GUILD_MASTER_CHANGE(memberData.userkey, delegate(TinyJSON.Variant response)
                                                                                                                         {
                                                                                                                             if ((string)response["ecode"] != "0") return;

                                                                                                                             memberData.guild_position = (int)GuildManager_KR.eGuildPosition.GUILD_MASTER;
                                                                                                                             Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position = (int)GuildManager_KR.eGuildPosition.MEMBER;

                                                                                                                             // If this row is not under a MyGuildMemberMenu, the
                                                                                                                             // lookup returns null, the refresh is skipped, and
                                                                                                                             // the row keeps its old buttons.
                                                                                                                             MyGuildMemberMenu menu = NGUITools.FindInParents<MyGuildMemberMenu>(gameObject);

                                                                                                                             if (menu != null)
                                                                                                                             {
                                                                                                                                 menu.SetList();
                                                                                                                                 menu.grid.Reposition();
                                                                                                                             }

                                                                                                                         });
                                             }));
        };

        UIEventListener.Get(DeportationBtn.gameObject).onClick = delegate(GameObject sender)
        {
            StartCoroutine(UIHelper.ErrPopup(string.Format(LowDataMgr.GetLocale(5639).desc, memberData.nickname),
                                             delegate()
                                             {
                                                 Singleton<WebSender>.instance.P_GUILD_BAN(memberData.userkey, delegate(TinyJSON.Variant response)
                                                                                                                         {
                                                                                                                             // On a successful ban only the cached member count
                                                                                                                             // is decremented. The banned member leaves the view
                                                                                                                             // only through the menu's SetList rebuild below.
                                                                                                                             if ((string)response["ecode"] != "0") return;

                                                                                                                             // 길드원 1명 감소
                                                                                                                             Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_member_cnt--;

                                                                                                                             MyGuildMemberMenu menu = NGUITools.FindInParents<MyGuildMemberMenu>(gameObject);

                                                                                                                             if (menu != null)
                                                                                                                             {
                                                                                                                                 menu.SetList();
                                                                                                                                 menu.grid.Reposition();
                                                                                                                             }
                                                                                                                         });
                                             }));
        };

        UIEventListener.Get(VisitBtn.gameObject).onClick = delegate(GameObject sender)
        {
            // Starts the visit for this member, then closes whichever UIBasePanel contains the
            // row.
            UIHelper.FriendVisit(memberData.userkey);
            NGUITools.FindInParents<UIBasePanel>(gameObject).Close();
        };

        UIEventListener.Get(EntrustBtn.gameObject).onClick = delegate(GameObject sender)
        {
            // Entrust is refused before any request once the current sub-master count reaches the
            // configured limit. For example, with Guild_SecondManager_Count at 2 and two
            // sub-masters, the popup shows and its null callback sends nothing; with one
            // sub-master, the confirm popup leads to the request.
            if (Immortal<NetData>.instance.GetSubMasterCount() >= (int)LowDataMgr.GetConfigValue("Guild_SecondManager_Count"))
            {
                StartCoroutine(UIHelper.ErrPopup(string.Format(LowDataMgr.GetLocale(5635).desc, memberData.nickname), null));                
            }
            else
            {
                StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(5637).desc,
                                                delegate()
                                                {
                                                    // Entrust and dismissal send the same
                                                    // P_GUILD_POSITION_CHANGE call carrying only the
                                                    // user key. They differ only in the position written
                                                    // into memberData after success.
                                                    Singleton<WebSender>.instance.P_GUILD_POSITION_CHANGE(memberData.userkey, delegate(TinyJSON.Variant response)
                                                                                                                { 
                                                                                                                    if ((string)response["ecode"] != "0") return;

                                                                                                                    memberData.guild_position = (int)GuildManager_KR.eGuildPosition.SUB_MASTER;

                                                                                                                    MyGuildMemberMenu menu = NGUITools.FindInParents<MyGuildMemberMenu>(gameObject);

                                                                                                                    if (menu != null)
                                                                                                                    {
                                                                                                                        menu.SetList();
                                                                                                                        menu.grid.Reposition();
                                                                                                                    }
                                                                                                                });
                                                   }));

            }
        };

        UIEventListener.Get(DismissalBtn.gameObject).onClick = delegate(GameObject sender)
        {
            StartCoroutine(UIHelper.ErrPopup(string.Format(LowDataMgr.GetLocale(5638).desc, memberData.nickname),
                                             delegate()
                                             {
                                                 Singleton<WebSender>.instance.P_GUILD_POSITION_CHANGE(memberData.userkey, delegate(TinyJSON.Variant response)
                                                                                                             { 
                                                                                                                 if ((string)response["ecode"] != "0") return;

                                                                                                                 // Dismissal writes MEMBER locally, so the refreshed
                                                                                                                 // row shows 길드원 and, for a master viewer, offers
                                                                                                                 // Entrust instead of Dismissal.
                                                                                                                 memberData.guild_position = (int)GuildManager_KR.eGuildPosition.MEMBER;

                                                                                                                 MyGuildMemberMenu menu = NGUITools.FindInParents<MyGuildMemberMenu>(gameObject);

                                                                                                                 if (menu != null)
                                                                                                                 {
                                                                                                                     menu.SetList();
                                                                                                                     menu.grid.Reposition();
                                                                                                                 }
                                                                                                             });
                                             }));

        };
    }

    /// <summary>
    /// Applies the button rules in stages, and each later stage overrides the earlier ones. A
    /// MEMBER viewer sees none of the four buttons, a SUB_MASTER may only deport MEMBER rows, a
    /// GUILD_MASTER gets buttons per target, and the viewer's own row hides all four. Example: a
    /// master viewing a SUB_MASTER sees Transfer, Deportation and Dismissal but not Entrust; a
    /// sub-master viewing a MEMBER sees only Deportation.
    /// </summary>
    public override void FillSlot()
    {
        // Compared with is_me below, so Visit is hidden only on the viewer's own row.
        bool bMe = true;

        base.FillSlot();
        TransferBtn.gameObject.SetActive(Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position != (int)GuildManager_KR.eGuildPosition.MEMBER);
        EntrustBtn.gameObject.SetActive(Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position != (int)GuildManager_KR.eGuildPosition.MEMBER);
        DismissalBtn.gameObject.SetActive(Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position != (int)GuildManager_KR.eGuildPosition.MEMBER);
        DeportationBtn.gameObject.SetActive(Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position != (int)GuildManager_KR.eGuildPosition.MEMBER);

        if (Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position == (int)GuildManager_KR.eGuildPosition.GUILD_MASTER)
        {
            // A guild master may deport MEMBER and SUB_MASTER rows, but not a row holding any
            // other position value.
            DeportationBtn.gameObject.SetActive(memberData.guild_position == (int)GuildManager_KR.eGuildPosition.MEMBER || memberData.guild_position == (int)GuildManager_KR.eGuildPosition.SUB_MASTER);
        }
        if (Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position == (int)GuildManager_KR.eGuildPosition.SUB_MASTER)
        {
            DeportationBtn.gameObject.SetActive(memberData.guild_position == (int)GuildManager_KR.eGuildPosition.MEMBER);

            TransferBtn.gameObject.SetActive(false);
            EntrustBtn.gameObject.SetActive(false);
            DismissalBtn.gameObject.SetActive(false);
        }
        if (Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position == (int)GuildManager_KR.eGuildPosition.GUILD_MASTER)
        {
            // For a master viewer, Transfer shows for SUB_MASTER and MEMBER rows, Entrust only for
            // MEMBER rows, and Dismissal only for SUB_MASTER rows.
            TransferBtn.gameObject.SetActive(memberData.guild_position == (int)GuildManager_KR.eGuildPosition.SUB_MASTER || memberData.guild_position == (int)GuildManager_KR.eGuildPosition.MEMBER);
            EntrustBtn.gameObject.SetActive(memberData.guild_position == (int)GuildManager_KR.eGuildPosition.MEMBER);
            DismissalBtn.gameObject.SetActive(memberData.guild_position == (int)GuildManager_KR.eGuildPosition.SUB_MASTER);
        }

        // Runs last, so the viewer's own row never shows management buttons, whatever the position
        // checks above decided.
        if (memberData.is_me)
        {
            DeportationBtn.gameObject.SetActive(false);
            TransferBtn.gameObject.SetActive(false);
            EntrustBtn.gameObject.SetActive(false);
            DismissalBtn.gameObject.SetActive(false);
        }

        string str = string.Empty;
        // Any position value other than MEMBER or SUB_MASTER falls to the last branch and is
        // labelled 길드장 (guild leader).
        if (memberData.guild_position == (int)GuildManager_KR.eGuildPosition.MEMBER)
        {
            str = "길드원";
        }
        else if (memberData.guild_position == (int)GuildManager_KR.eGuildPosition.SUB_MASTER)
        {
            str = "부길드마스터";
        }
        else
        {
            str = "길드장";
        }
        GuildPositionLbl.text = str;

        // The level is derived from the member's accumulated exp rather than read from a stored
        // level field.
        LvLbl.text = "Lv." + DataManager.GetAccountLevel(memberData.exp).ToString(); ;
        NickNameLbl.text = memberData.nickname;
        VisitBtn.gameObject.SetActive(memberData.is_me == bMe ? false : true);

        // last_conn_dt is divided by 1000 to turn milliseconds into seconds, matching the seconds
        // in NetData.GameTimeSec. Integer division drops the remainder.
        DateTime prev = UIMgr.UnixTimeToDateTime(memberData.last_conn_dt / 1000);
        DateTime last = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
        TimeSpan span = last.Subtract(prev);
        // Picks the largest unit. A span of 1 day 5 hours shows 1 with the day text; 2.5 hours has
        // Days 0 and TotalHours 2.5 and shows span.Hours = 2; 40 minutes shows 40. Because the
        // earlier branch excludes a day or more, span.Hours here equals whole hours elapsed, and
        // the last else-if is always true when reached.
        if (span.Days > 0)
            DateLbl.text = string.Format(LowDataMgr.GetLocale(5584).title, span.Days);
        else if (span.TotalHours >= 1)
            DateLbl.text = string.Format(LowDataMgr.GetLocale(5583).title, span.Hours);
        else if (span.TotalHours < 1)
            DateLbl.text = string.Format(LowDataMgr.GetLocale(5582).title, span.Minutes);

        // The icon comes from the member's rep_pc_id looked up at grade 0, then from that grade's
        // resource entry.
        Immortal<AtlasMgr>.instance.SetUnitTex(Icon, LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeInfo(memberData.rep_pc_id, 0).resource).icon);
    }

}

/// <summary>
/// Row for one board post. Its delete button appears only for a guild-master viewer.
/// </summary>
public class MyGuildBoardContent : SlotBase
{
    public UILabel TitleLbl;
    public UILabel NickNameLbl;
    public UILabel DateLbl;
    public UIButton DeleteBtn;

    /// <summary>
    /// Public so that MyGuildBoardMenu.OnClickBoard can read the post back from the clicked row.
    /// </summary>
    public NetData.UnitBoardInfo BoardData;

    /// <summary>
    /// 초기화 루틴
    /// </summary>
    public override void Init(params object[] _baseData)
    {
        BoardData = _baseData[0] as NetData.UnitBoardInfo;
        base.Init(_baseData);
    }

    protected override void InitControls()
    {
        base.InitControls();
        UIBasePanel.Find<UILabel>(DeleteBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5554).title;

        UIEventListener.Get(DeleteBtn.gameObject).onClick = delegate(GameObject sender)
        {
            // Deletes by board_pc_gsn. On ecode "0" the post is removed from the cached
            // GuildBoardList and the parent menu rebuilds, which also fetches the board again; on
            // failure nothing changes.
            Singleton<WebSender>.instance.P_GUILD_BOARD_DELETE(BoardData.board_pc_gsn
                                                        , delegate(TinyJSON.Variant response)
                                                        {
                                                            if ((string)response["ecode"] != "0") return;

                                                            Immortal<NetData>.instance.GuildBoardList.Remove(BoardData);

                                                            NGUITools.FindInParents<MyGuildBoardMenu>(gameObject)
                                                                     .SetList();
                                                        });
        };
    }

    public override void FillSlot()
    {
        base.FillSlot();

        TitleLbl.text = BoardData.title;
        NickNameLbl.text = BoardData.nickname;

        // write_dt is divided by 1000 like last_conn_dt. The fields are joined without zero
        // padding, so 9:05:03 prints as 9:5:3, with the date on the first line and the time on the
        // second.
        DateTime dt = UIMgr.UnixTimeToDateTime(BoardData.write_dt / 1000);
        DateLbl.text = string.Empty + dt.Year + "-" + dt.Month + "-" + dt.Day +"\n" + dt.Hour + ":" + dt.Minute + ":" + dt.Second;

        DeleteBtn.gameObject.SetActive(Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position == (int)GuildManager_KR.eGuildPosition.GUILD_MASTER);
    }
}

/// <summary>
/// 게시글 메인.
/// </summary>
public class MyGuildBoardMenu : ListBase<MyGuildPanel>
{
    public UIButton WriteBtn;
    /// <summary>
    /// Instantiated once per post by SetList. It must carry a MyGuildBoardContent component for
    /// each row to be initialised.
    /// </summary>
    public GameObject preFab;
    public UIGrid grid;

    protected override void Init()
    {
        base.Init();
        UIBasePanel.Find<UILabel>(WriteBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5580).title;

        UIEventListener.Get(WriteBtn.gameObject).onClick = delegate(GameObject sender)
        {
            // The refresh action is handed to the post panel so this list can be rebuilt
            // afterwards; whether and when it runs is up to that panel.
            Action refresh = delegate
            {
                SetList();
            };
            UIMgr.Open("Guild/GuildBoardRwPanel", GuildBoardRwPanel.eBoardType.Write, refresh);
        };
    }

    /// <summary>
    /// type and args are ignored, so showing the menu always refetches through SetList.
    /// </summary>
    public override void ShowList(int type, params object[] args)
    {
        SetList();
        
    }

    public void SetList()
    {
        // Existing rows are cleared before the request, so the list stays empty if the response
        // carries an ecode other than "0".
        ClearContents();

        Singleton<WebSender>.instance.P_GUILD_BOARD(0,
                                                    delegate(TinyJSON.Variant response)
                                                        {
                                                            if ((string)response["ecode"] != "0") return;

                                                            // Rows are built from the cached
                                                            // NetData.GuildBoardList read inside the callback,
                                                            // not from fields of the response itself.
                                                            var boardList = Immortal<NetData>.instance.GuildBoardList;

                                                            for (int i=0; i<boardList.Count; i++)
                                                            {
                                                                var go = AddContents(preFab, grid.transform);
                                                                var display = go.GetComponent<MyGuildBoardContent>();
                                                                display.Init(boardList[i]);

                                                                // Each row's click goes to OnClickBoard, which reads
                                                                // the post back from the row's MyGuildBoardContent.
                                                                UIEventListener.Get(go).onClick = OnClickBoard;
                                                            }

                                                            // Lays out the grid once, after all rows have been
                                                            // added.
                                                            grid.Reposition();
                                                        });
    }

    /// <summary>
    /// Opens the post panel in Read mode for the clicked row. Rows without a MyGuildBoardContent,
    /// or with a null BoardData, are ignored. The same kind of refresh callback is passed so
    /// changes made in the panel can rebuild this list.
    /// </summary>
    void OnClickBoard(GameObject sender)
    {
        var display = sender.GetComponent<MyGuildBoardContent>();

        if(display != null)
        {
            var data = display.BoardData;
            if (data != null)
            {
                Action refresh = delegate
                {
                    SetList();
                };

                UIMgr.Open("Guild/GuildBoardRwPanel", GuildBoardRwPanel.eBoardType.Read, data, refresh);
            }
        }
    }
}
