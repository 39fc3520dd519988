/*
 * Guild shop popup whose LateInit has GuildShopList build its rows; the close button closes the
 * panel.
 */
using UnityEngine;

public class GuildShopPanel : UIBasePanel
{
    public UIButton CloseBtn;
    public GuildShopList guildShopList;

    public override void Init()
    {
        base.Init();

        UIEventListener.Get(CloseBtn.gameObject).onClick = (GameObject sender) =>
        {
            Close();
        };
    }

    public override void LateInit()
    {
        base.LateInit();
        guildShopList.ShowList(0);
    }
}
