/*
 * Lists guilds the player can join, or the player's own guild if already in one. Rows come from
 * the shared LatelyGuildList filled by P_GUILD_LATELY. A drag that finishes past the scroll edge
 * asks for more, using the last guild's gsn as the starting point, and AddList appends the rows.
 * Update then counts three seconds after each such drag.
 */
using UnityEngine;
using TinyJSON;

public class GuildJoinMenu : ListBase<GuildPanel>
{
    public UILabel LvLbl;
    public UILabel GuildNameLbl;
    public UILabel IntroduceLbl;
    public UILabel GuildCountLbl;
    public UILabel JoinLimiteLbl;
    public UILabel RequestLbl;
    public GameObject preFab;
    public UIGrid grid;
    public UIScrollView scrollview;
    private float sTime;
    private bool ischeck = true;

    protected override void Init()
    {
        base.Init();
        LvLbl.text = LowDataMgr.GetLocale(5513).title;
        GuildNameLbl.text = LowDataMgr.GetLocale(5514).title;
        IntroduceLbl.text = LowDataMgr.GetLocale(5551).title;
        GuildCountLbl.text = LowDataMgr.GetLocale(5516).title;
        JoinLimiteLbl.text = LowDataMgr.GetLocale(5552).title;
        RequestLbl.text = LowDataMgr.GetLocale(5518).title;
        // Fires when a drag ends, but only a drag past the content edge that began as a smooth
        // drag loads more. With 20 guilds listed, the request passes the 20th guild's gsn; with
        // none listed, no request is made.
        scrollview.onDragFinished = delegate
        {

            if(scrollview.isOver)
                if (scrollview.smoothDragStart)
                {
                    // Starts the timer in Update, which sets ischeck back to true once more than 3
                    // seconds have passed.
                    ischeck = false;
                    sTime = 0;
                    var count = Immortal<NetData>.instance.LatelyGuildList.Count;
                    if (count > 0)
                        Singleton<WebSender>.instance.P_GUILD_LATELY(Immortal<NetData>.instance.LatelyGuildList[count - 1].guild_gsn, delegate (Variant response)
                            {
                                if ((string)response["ecode"] != "0")
                                    return;

                                AddList();
                            });
                }
        };
    }

    public override void ShowList(int type, params object[] args)
    {
        SetList();
    }

    public void SetList()
    {
        // A non-empty cached list is only laid out again; it is not fetched or rebuilt.
        if (Immortal<NetData>.instance.LatelyGuildList.Count > 0)
        {
            grid.Reposition();
            scrollview.ResetPosition();
            return;
        }

        ClearContents();

        // A join_guild_gsn of 0 means no guild, so the list is requested with 0. Otherwise a
        // single row shows the player's own guild.
        if (Immortal<NetData>.instance.userInfo.join_guild_gsn == 0)
        {
            UIBasePanel.Find<UILabel>(parentPanel.Toggles[1].transform, "Lbl").text = LowDataMgr.GetLocale(5503).title;
            Singleton<WebSender>.instance.P_GUILD_LATELY(0, delegate (Variant response)
            {
                if ((string)response["ecode"] != "0")
                    return;
                for (int i = 0; i < Immortal<NetData>.instance.LatelyGuildList.Count; i++)
                {
                    var guid = AddContents(preFab, grid.transform);
                    JoinMenuContent _content = guid.GetComponent<JoinMenuContent>();
                    _content.Init(Immortal<NetData>.instance.LatelyGuildList[i]);
                }
                grid.Reposition();
                scrollview.ResetPosition();
            });
        }
        else
        {
            UIBasePanel.Find<UILabel>(parentPanel.Toggles[1].transform, "Lbl").text = LowDataMgr.GetLocale(5595).title;
            var guid = AddContents(preFab, grid.transform);
            JoinMenuContent _content = guid.GetComponent<JoinMenuContent>();
            _content.Init(Immortal<NetData>.instance.MyGuildInfoData.guildData);
            grid.Reposition();
        }
    }

    /// <summary>
    /// Adds a row for every entry now in LatelyGuildList without clearing the existing rows, then
    /// lays out the grid again.
    /// </summary>
    void AddList()
    {
        for (int i = 0; i < Immortal<NetData>.instance.LatelyGuildList.Count; i++)
        {
            var guid = AddContents(preFab, grid.transform);
            JoinMenuContent _content = guid.GetComponent<JoinMenuContent>();
            _content.Init(Immortal<NetData>.instance.LatelyGuildList[i]);
        }
        grid.Reposition();
    }

    void OnClickRequest(GameObject sender)
    {

    }

    void OnClickInfo(GameObject sender)
    {

    }

    /// <summary>
    /// While ischeck is false, frame time is added to sTime. On the first frame after sTime passes
    /// 3, ischeck is set back to true.
    /// </summary>
    void Update()
    {
        if (sTime > 3)
            ischeck = true;
       
        if (!ischeck)
        {
            sTime += Time.deltaTime;
            return;
        }
    }
}
