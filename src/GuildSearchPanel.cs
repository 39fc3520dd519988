/*
 * Search popup whose LateInit shows GuildSearchList, which clears its rows and resets the scroll
 * position. The confirm and close buttons both only close the panel.
 */
using UnityEngine;

public class GuildSearchPanel : UIBasePanel
{
    public UIButton ConfirmBtn;
    public UIButton CloseBtn;
    public UILabel TilteLbl;

    public GuildSearchList guildSearchList;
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
        
        guildSearchList.ShowList(0);
    }
}
