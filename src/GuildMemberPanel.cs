/*
 * Guild member popup. LateInit sets the count caption from locale data and asks GuildMemberList to
 * show, which clears its rows; either button closes the panel.
 */
using UnityEngine;

public class GuildMemberPanel : UIBasePanel
{
    public UILabel GuileNameLbl;
    public UILabel GuildCountLbl;
    public UIButton ConfirmBtn;
    public UIButton CloseBtn;

    public GuildMemberList guildMemberList;
    public override void Init()
    {
        base.Init();
        UIEventListener.Get(ConfirmBtn.gameObject).onClick = (GameObject sender) =>
        {
            Close();
        };
        UIEventListener.Get(CloseBtn.gameObject).onClick = (GameObject sender) =>
        {
            Close();
        };
    }

    public override void LateInit()
    {
        base.LateInit();

        GuildCountLbl.text = LowDataMgr.GetLocale(5516).title;
        guildMemberList.ShowList(0);
    }
}
