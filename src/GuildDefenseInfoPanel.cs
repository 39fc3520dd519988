/*
 * Shows a guild war defense entry: LateInit takes a territory id, a camp id, deck data and a
 * start-button flag from the open parameters, then fills the info menu. The start button opens the
 * deck setting panel with the same two ids and closes this panel on the next frame.
 */
using System.Collections;
using UnityEngine;

//길드전 정보보기 판넬
public class GuildDefenseInfoPanel : UIBasePanel
{
    public enum eMenuType
    {
        Info
    }
    public GuildDefenseInfoMenu guildDefenseInfoMenu;
    public NetData.PVPDeckInfo DefenseData;
    public UIButton StartBtn;
    public UIButton CloseBtn;
    public uint terrid = 0;
    public uint campid = 0;
    ListBase<GuildDefenseInfoPanel>[] UIGroup = new ListBase<GuildDefenseInfoPanel>[1];
    public override void Init ()
    {
        base.Init ();
        UIGroup[0] = guildDefenseInfoMenu;
        UIEventListener.Get (StartBtn.gameObject).onClick = (GameObject sender) => {
            UIMgr.Open ("Guild/GuildWarDeckSettingPanel", terrid,campid);
            StartCoroutine (CloseRoutine ());
        };
        UIEventListener.Get (CloseBtn.gameObject).onClick = (GameObject sender) => {
            Close ();
        };
    }

    IEnumerator CloseRoutine()
    {
        yield return null;
        Close ();
    }

    public override void LateInit ()
    {
        base.LateInit ();
        // Unboxing needs the exact types, a uint here and a bool at index 3, or it throws.
        terrid = (uint)parameters [0];
        campid = (uint)parameters [1];
        DefenseData = parameters [2] as NetData.PVPDeckInfo;
        StartBtn.gameObject.SetActive ((bool)parameters [3]);
        guildDefenseInfoMenu.ShowList (0);
    }
}
