/*
 * Popup that shows another guild's name and member list; both of its buttons only close it.
 */
using UnityEngine;

public class GuildMemberInfoPanel : UIBasePanel
{
    public UIButton ConfirmBtn;
    public UIButton CloseBtn;
    public UILabel TilteLbl;

    public GuildMemberInfoList guildmemberinfoList;

    public NetData.GuildData guildData;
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
        // Set before ShowList, which reads it back through parentPanel. A parameter that is not
        // GuildData gives null here, and the next line throws.
        guildData = parameters[0] as NetData.GuildData;

        TilteLbl.text = guildData.guild_name;

        guildmemberinfoList.ShowList(0);
    }
}
