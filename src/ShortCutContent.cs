/*
 * A shortcut slot that leads to a stage, a summon gacha, a raid or a secret raid. Init stores the
 * id, an optional callback and the link type. FillSlot fills the label and icon for that type and
 * decides bclear, which shows or hides the lock. A click, when unlocked, runs a coroutine that
 * closes or hides panels over several frames, opens the destination, and then runs the callback
 * once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ShortCutContent : SlotBase
{

    #region Variables

    public GameObject Center;
    private UILabel StageLbl;
    private UISprite Icon;
    private UISprite lockSprite;
    /// <summary>
    /// Meaning depends on type: a stage id, a summonType to match, or a raid or secret raid id.
    /// </summary>
    public uint stageId;

    private System.Action callback;

    /// <summary>
    /// Set by FillSlot; OnClickContent opens the shortcut only when it is true and otherwise shows
    /// a toast.
    /// </summary>
    public bool bclear;

    /// <summary>
    /// Defaults to 0, the plain-stage case, when Init gets fewer than three arguments.
    /// </summary>
    private ItemLinkType type;
    #endregion

    #region Default Method
    public override void Init(params object[] _baseData)
    {
        // With no data the content is hidden and base.Init is skipped entirely.
        if (_baseData == null || _baseData.Length == 0)
        {
            Center.SetActive(false);
        }
        else
        {
            Center.SetActive(true);
            if(_baseData.Length > 0)
            {
                // Unboxing requires a boxed uint here; a boxed int throws InvalidCastException.
                this.stageId = (uint)_baseData[0];
            }

            if(_baseData.Length > 1)
            {
                if(_baseData[1] != null)
                {
                    this.callback = _baseData[1] as System.Action;
                }
            }

            if(_baseData.Length > 2)
            {
                // Unboxed as int first, then cast to the enum, so the caller must pass an int.
                this.type = (ItemLinkType)(int)_baseData[2];
            }
            base.Init(_baseData);
        }

       
    }

    protected override void InitControls()
    {
        base.InitControls();

        // The children "Lbl", "Icon" and "lockSprite" must exist under Center.
        StageLbl = Center.transform.FindChild("Lbl").GetComponent<UILabel>();
        Icon = Center.transform.FindChild("Icon").GetComponent<UISprite>();
        lockSprite = Center.transform.FindChild("lockSprite").GetComponent<UISprite>();

        // The whole slot object takes the click, not only Center.
        UIEventListener.Get(gameObject).onClick = OnClickContent;
    }

    public override void FillSlot()
    {
        base.FillSlot();

        // Type 0 is a plain stage. It is locked only when the stage has a requireStageId and that
        // required stage has no record with a nonzero clear_rank.
        if (type == 0)
        {
            StageLowData.DataInfo _data = LowDataMgr.GetStage(this.stageId);
            if (_data == null)
            {
                // A missing table row hides the slot rather than showing empty text.
                gameObject.SetActive(false);
                return;
            }

            StageLbl.text = LowDataMgr.GetLocale(_data.stringId).title;
            Icon.spriteName = MathHelper.PropertiToString((byte)_data.property);

            NetData.StageData clear = Immortal<NetData>.instance.StageClearList.Find(stage => stage.stage_id == _data.requireStageId && stage.clear_rank != 0);

            if (_data.requireStageId != 0 && clear == null)
            {
                bclear = false;
                lockSprite.gameObject.SetActive(true);
            }
            else
            {
                bclear = true;
                lockSprite.gameObject.SetActive(false);
            }
        }
        else if (type == ItemLinkType.SummonGacha)
        {
            // Uses the first summon entry whose summonType equals stageId. If none matches, the
            // label and icon are left unchanged and bclear is not set here.
            List<BuildLowData.SummonInfo> summonList = LowDataMgr.GetSummonData();
            for (int i = 0; i < summonList.Count; i++)
            {
                if (summonList[i].summonType == stageId)
                {
                    Icon.spriteName = summonList[i].icon;
                    Icon.MakePixelPerfect();
                    StageLbl.text = LowDataMgr.GetLocale(summonList[i].stringId).title;

                    switch (summonList[i].costType)
                    {
                        case 2:
                        case 4:
                        case 7:
                            // Summons with cost types 2, 4 and 7 have their icon shrunk to 0.7
                            // after the pixel-perfect resize.
                            Icon.transform.localScale = Vector3.one * 0.7f;
                            break;
                    }

                    bclear = true;
                    lockSprite.gameObject.SetActive(false);
                    break;
                }
            }
        }
        else if (type == ItemLinkType.RaidGame)
        {
            // An id of 0 leaves the slot unchanged, with bclear at its previous value.
            if (stageId == 0)
                return;

            RaidLowData.DataInfo raidData = LowDataMgr.GetRaidData(stageId);
            if (raidData == null)
            {
                gameObject.SetActive(false);
                return;
            }

            StageLbl.text = LowDataMgr.GetLocale(raidData.stageString).title;
            Icon.spriteName = MathHelper.PropertiToString((byte)raidData.property);

            // A raid unlocks only when its raidId is nonzero and the player's level has reached
            // levelLimit.
            if (raidData.raidId != 0 && raidData.levelLimit <= Immortal<NetData>.instance.UserLevel)
            {
                bclear = true;
                lockSprite.gameObject.SetActive(false);
            }
            else
            {
                bclear = false;
                lockSprite.gameObject.SetActive(true);
            }
        }
        else if (type == ItemLinkType.SecretGame)
        {
            if (stageId == 0)
                return;

            RaidLowData.SecretDataInfo secretData = LowDataMgr.GetSecretRaidData(stageId);
            if (secretData == null)
            {
                gameObject.SetActive(false);
                return;
            }

            StageLbl.text = LowDataMgr.GetLocale(secretData.stageString).title;
            Icon.spriteName = MathHelper.PropertiToString((byte)secretData.property);

            // Only a nonzero raidId sets the lock; with raidId 0, bclear and the lock sprite keep
            // their previous state.
            if (secretData.raidId != 0)
            {
                bclear = false;
                lockSprite.gameObject.SetActive(true);
            }
        }
    }

    private void OnClickContent(GameObject sender)
    {
        // Clicks are ignored while the tutorial is at step 14.
        if (TutorialMgr.TutorialActive && Immortal<TutorialMgr>.instance.SelectTutorialData.StapIdx == 14)
            return;

        if(bclear)
        {
            StartCoroutine(ShortCutMenu(stageId)); 
            
        }
        else
        {
            Immortal<UIMgr>.instance.OpenToastPanel("아직 들어갈수 없습니다");
        }
    }
    #endregion

    #region Method
    /// <summary>
    /// Each yield return null waits one frame, so earlier panels are closed or hidden before
    /// ReadyPanel opens.
    /// </summary>
    IEnumerator ShortCutMenu(uint _stageid)
    {
        if (type == 0)
        {
            GameObject panel = UIMgr.GetUI("UnitInfoPanel");
            if (panel != null)
            {
                panel.GetComponent<UIBasePanel>().Close();
            }

            yield return null;

            panel = UIMgr.GetUI("UnitManagerPanel");
            if(panel != null)
            {
                panel.GetComponent<UIBasePanel>().Hide();
            }

            yield return null;

            // Opens the ready screen in Single mode for this stage; the summon and raid branches
            // below choose other destinations.
            UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.Single, stageId);
        }
        else if (type == ItemLinkType.SummonGacha)
        {
            UIMgr.GoToSummonPanel((int)stageId);
        }
        else if (type == ItemLinkType.RaidGame || type == ItemLinkType.SecretGame)
        {
            GameObject panel = UIMgr.GetUI("UnitManagerPanel");
            if (panel != null)
            {
                panel.GetComponent<UIBasePanel>().Hide();
            }

            yield return null;

            UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.Raid, stageId);

            yield return null;
        }

        // The callback runs after the destination opens and is then cleared, so a second click
        // will not run it again.
        if(this.callback != null)
        {
            this.callback();
            this.callback = null;
        }
        yield return null;
    }
    #endregion
}
