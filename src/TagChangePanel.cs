/*
 * Lets the player pick an automatic tag threshold. A button click selects an index, shows only
 * that index's check sprite, saves the index to PlayerPrefs and GameDefine, and updates the bottom
 * label. LateInit restores the saved index, which reads 0 if nothing was saved.
 */
using UnityEngine;
using System;

public class TagChangePanel : UIBasePanel
{
    public Action EndCB;

    public GameObject CloseButton;
    public GameObject[] CheckSpriteBtn;
    public GameObject[] CheckSprite;
    public UILabel BottomInfoLabel;

    int NowSelectIdx = -1;

    public override void Init()
    {
        base.Init();

        UIEventListener.Get(CloseButton).onClick = sender =>
        {
            Hide();
            if (EndCB != null)
                EndCB();
            EndCB = null;
        };

        for (int i =0; i < CheckSpriteBtn.Length; i++)
        {
            UIEventListener.Get(CheckSpriteBtn[i]).onClick = sender =>
            {
                // The index is the clicked object's name without the "CheckSprite_" prefix, so
                // each button name must end in the number of its CheckSprite slot.
                SetData(int.Parse( sender.name.Replace("CheckSprite_", "")));
            };
        }
    }

    void SetData(int idx)
    {
        NowSelectIdx = idx;

        for (int i =0; i < CheckSprite.Length; i++)
        {
            CheckSprite[i].gameObject.SetActive(idx == i);
        }
        PlayerPrefs.SetInt("PlayerTagHP", NowSelectIdx);
        PlayerPrefs.Save();
        GameDefine.PlayerTageHP = NowSelectIdx;

        // Index 0 turns the feature off. Any other index is a tenth of health, so index 3 reads as
        // 30%.
        if (NowSelectIdx == 0)
        {
            BottomInfoLabel.text = "자동 태그 기능을 사용하지 않습니다.";
        }
        else
        {
            BottomInfoLabel.text = string.Format("영웅의 남은 체력이 {0}% 이하일 때 태그됩니다.", NowSelectIdx * 10);
        }
    }

    public override void LateInit()
    {
        base.LateInit();

        SetData(PlayerPrefs.GetInt("PlayerTagHP"));
    }
}
