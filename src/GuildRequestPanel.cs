/*
 * Guild request popup whose close and confirm buttons both only close it; LateInit adds nothing to
 * the base setup.
 */
using UnityEngine;

public class GuildRequestPanel : UIBasePanel
{
    public UIButton CloseBtn;
    public UIButton ConfirmBtn;

    public override void Init()
    {
        base.Init();
        UIEventListener.Get(CloseBtn.gameObject).onClick = (GameObject sender) =>
        {
            Close();
        };

        UIEventListener.Get(ConfirmBtn.gameObject).onClick = (GameObject sender) =>
        {
            Close();
        };
    }

    public override void LateInit()
    {
        base.LateInit();
    }
}
