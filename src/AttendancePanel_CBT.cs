/*
 * Fills an attendance panel whose slots count as claimed when the user's monthly reward count
 * exceeds their index. Init sets labels, the close button and slot setup; LateInit reapplies that
 * state as alpha when the open event ends.
 */
using UnityEngine;

public class AttendancePanel_CBT : UIBasePanel {
    public AttendanceObj[] Objs;
    public UILabel TitleLabel;
    public UILabel InfoLabel;
    public GameObject CloseButton;

    public override void Init()
    {
        base.Init();
        UIEventListener.Get(CloseButton).onClick = (GameObject go) =>
        {
            Close();
        };
        
        TitleLabel.text = LowDataMgr.GetLocale(101).title + "_CBT";
        InfoLabel.text = LowDataMgr.GetLocale(102).desc;

        CreateList();        
    }

    public override void LateInit()
    {
        base.LateInit();
        if (_UiOpenEvent != null)
        {
            // Alpha is refreshed only when an open event exists.
            _UiOpenEvent.EndCallBack = () => {

                int rewardCnt = Immortal<NetData>.instance.userBasic.monthly_reward_cnt;
                for (int i = 0; i < Objs.Length; i++)
                {
                    Objs[i].SetAlpha(rewardCnt > i);
                }
            };
        }
    }

    void CreateList()
    {
        int rewardCnt = Immortal<NetData>.instance.userBasic.monthly_reward_cnt;
        for (int i = 0; i < Objs.Length; i++)
        {
            // Slot i shows day i+1; with rewardCnt 3, slots 0–2 are claimed.
            Objs[i].Setup(i + 1, i, rewardCnt > i);
        }
    }
}
