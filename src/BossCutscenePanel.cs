/*
 * Shows a short boss introduction banner. LateInit finds the current boss's enemy data in a
 * different way for each game mode, then fills the name labels and the profession and element
 * icons. It then starts a coroutine that fades the labels in and wipes the black sprite's fill.
 * The panel closes itself on a timer: the first panel parameter, cast to float, schedules
 * EndEvent, and EndEvent schedules Close 0.7 seconds later. Close calls ChangeRimShader on every
 * non-null boss unit before handing off to the base panel close.
 */
#pragma warning disable 0414

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossCutscenePanel : UIBasePanel
{
    public GameObject[] BossInfo;
    public UILabel[] NameLabel = new UILabel[2];

    public UIPlayTween[] playTween = new UIPlayTween[2];

    public GameObject[] DownBlackSprite;
    public UISprite BlackSprite;

    public UISprite elementIcon;
    public UISprite typeIcon;

    private byte UiType = 0;

    public override void Init()
	{
		base.Init();
        // Anchors the "Anchor" widget to the main UI camera's transform and refreshes it at once,
        // so the banner lays out against that camera; this step is skipped when no such child
        // exists.
        UIWidget widget = Find<UIWidget>(transform, "Anchor");
        if (widget != null)
        {
            widget.SetAnchor(UICamera.mainCamera.transform);
            widget.UpdateAnchors();
        }
    }

    /// <summary>
    /// Returning Not makes the panel ignore back navigation, so it leaves only through its own
    /// timed Close.
    /// </summary>
    public override PrevReturnType Prev()
    {
        return PrevReturnType.Not;
    }

    public override void LateInit()
	{
		base.LateInit();

        // Each mode branch finds the boss differently but ends the same way: icons set, labels
        // filled when UiType is 0 (or 1 in single mode), and EndEvent scheduled from
        // parameters[0].
        if (G_GameInfo.GameMode == GAME_MODE.SINGLE)
        {
            Dictionary<uint, StageLowData.BossIntroInfo> StageBossUi = LowDataMgr.GetStageBossInfoDic();
            // A stage without a boss intro entry logs an error and closes at once, before any
            // label or timer is touched.
            if (StageBossUi.ContainsKey(SingleGameState.lastSelectStageId) == false)
            {
                Debug.LogError("StageBossInfoDic Index Error " + SingleGameState.lastSelectStageId);
                Close();
                return;
            }

            // UiType is read from the stage entry only in this branch; the other modes keep the
            // field's current value, which starts at 0.
            UiType = StageBossUi[SingleGameState.lastSelectStageId].uiType;
            uint nameUid = 0;
            // The same enemy record is looked up three times by bossEnemyId: once for the name
            // string id, and once each for profession and property.
            nameUid = LowDataMgr.GetUnitOfEnemyData(StageBossUi[SingleGameState.lastSelectStageId].bossEnemyId).stringId;
            LocaleLowData.DataInfo dataInfo = LowDataMgr.GetLocale(nameUid);

            SetTypeIcon(LowDataMgr.GetUnitOfEnemyData(StageBossUi[SingleGameState.lastSelectStageId].bossEnemyId).profession);
            SetElementIcon(LowDataMgr.GetUnitOfEnemyData(StageBossUi[SingleGameState.lastSelectStageId].bossEnemyId).property);

            if (UiType == 0)
            {
                NameLabel[0].text = dataInfo.title;
                NameLabel[1].text = "BOSS";
                StartCoroutine(PlayBlackTween());
            }
            else if(UiType == 1)
            {
                NameLabel[0].text = dataInfo.title;
                NameLabel[1].text = "BOSS";
                StartCoroutine(PlayBlackTween());
            }

            // parameters[0] must hold a value castable to float. It is the time in seconds before
            // EndEvent, and Close follows 0.7 seconds after that; for example, 2.0 closes the
            // panel about 2.7 seconds after LateInit.
            Invoke("EndEvent", (float)parameters[0]);
        }
        else if (G_GameInfo.GameMode == GAME_MODE.RAID)
        {
            LocaleLowData.DataInfo dataInfo = null;

            // The raid's stage id goes to GetRaidData or GetSecretRaidData depending on the raid
            // type; its raidId selects the raid boss record, whose unitId selects the enemy data.
            if (Immortal<NetData>.instance.curRaidType == eRaidType.Common)
            {
                dataInfo = LowDataMgr.GetLocale(LowDataMgr.GetUnitOfEnemyData(LowDataMgr.GetRaidBossData(LowDataMgr.GetRaidData(RaidGameState.stageId).raidId).unitId).stringId);
                SetTypeIcon(LowDataMgr.GetUnitOfEnemyData(LowDataMgr.GetRaidBossData(LowDataMgr.GetRaidData(RaidGameState.stageId).raidId).unitId).profession);
                SetElementIcon(LowDataMgr.GetUnitOfEnemyData(LowDataMgr.GetRaidBossData(LowDataMgr.GetRaidData(RaidGameState.stageId).raidId).unitId).property);
            }
            else if(Immortal<NetData>.instance.curRaidType == eRaidType.Secret)
			{
                dataInfo = LowDataMgr.GetLocale(LowDataMgr.GetUnitOfEnemyData(LowDataMgr.GetRaidBossData(LowDataMgr.GetSecretRaidData(RaidGameState.stageId).raidId).unitId).stringId);
                SetTypeIcon(LowDataMgr.GetUnitOfEnemyData(LowDataMgr.GetRaidBossData(LowDataMgr.GetSecretRaidData(RaidGameState.stageId).raidId).unitId).profession);
                SetElementIcon(LowDataMgr.GetUnitOfEnemyData(LowDataMgr.GetRaidBossData(LowDataMgr.GetSecretRaidData(RaidGameState.stageId).raidId).unitId).property);
            }

            if (UiType == 0)
            {
                NameLabel[0].text = dataInfo.title;
                // Outside single mode the second label is cleared instead of showing "BOSS".
                NameLabel[1].text = "";
                StartCoroutine(PlayBlackTween());
            }

            Invoke("EndEvent", (float)parameters[0]);
        }
        else if (G_GameInfo.GameMode == GAME_MODE.INFINITE)
        {
            LocaleLowData.DataInfo infoData = null;
            // The boss is the first entry under UnitType.Boss in the live unit registry, cast to
            // Npc, so a boss must already be spawned when this panel opens.
            UnitLowData.EnemyInfo enemyInfo = (G_GameInfo.CharacterMgr.allTypeDic[UnitType.Boss][0] as Npc).enemyInfo;
            infoData = LowDataMgr.GetLocale(enemyInfo.stringId);
            SetTypeIcon(enemyInfo.profession);
            SetElementIcon(enemyInfo.property);

			if (UiType == 0)
			{
				NameLabel[0].text = infoData.title;
				NameLabel[1].text = "";
				StartCoroutine(PlayBlackTween());
			}

            Invoke("EndEvent", (float)parameters[0]);
        }
        else if (G_GameInfo.GameMode == GAME_MODE.WORLDBOSS)
        {
            LocaleLowData.DataInfo infoData = null;
            UnitLowData.EnemyInfo enemyInfo = (G_GameInfo.CharacterMgr.allTypeDic[UnitType.Boss][0] as Npc).enemyInfo;
            infoData = LowDataMgr.GetLocale(enemyInfo.stringId);
            SetTypeIcon(enemyInfo.profession);
            SetElementIcon(enemyInfo.property);

            if (UiType == 0)
            {
                NameLabel[0].text = infoData.title;
                NameLabel[1].text = "";
                StartCoroutine(PlayBlackTween());
            }

            Invoke("EndEvent", (float)parameters[0]);
        }
    }

    /// <summary>
    /// Maps profession 1, 2 and 3 to a unit type sprite and hides the icon for 0. The icon is
    /// re-enabled first, so a value from 1 to 3 shows it again after an earlier 0; any other value
    /// leaves it visible with its previous sprite.
    /// </summary>
    private void SetTypeIcon(uint profession)
	{
        if (typeIcon != null)
        {
            typeIcon.gameObject.SetActive(true);
            switch (profession)
            {
                case 0:
                    typeIcon.gameObject.SetActive(false);
                    break;
                case 1:
                    typeIcon.spriteName = "n_icon_unittype_01";
                    break;
                case 2:
                    typeIcon.spriteName = "n_icon_unittype_03";
                    break;
                case 3:
                    typeIcon.spriteName = "n_icon_unittype_04";
                    break;
            }
        }
    }

    /// <summary>
    /// Maps property values 1 to 7 to element sprites, with 2 and 7 sharing a sprite. Values
    /// outside 1 to 7 leave the sprite as it was, and nothing happens when elementIcon is
    /// unassigned.
    /// </summary>
    private void SetElementIcon(uint property)
	{
        if (null != elementIcon)
        {
            switch (property)
            {
                case 1:
                    elementIcon.spriteName = "n_icon_attribute_04";
                    break;
                case 2:
                    elementIcon.spriteName = "n_icon_attribute_05";
                    break;
                case 3:
                    elementIcon.spriteName = "n_icon_attribute_02";
                    break;
                case 4:
                    elementIcon.spriteName = "n_icon_attribute_03";
                    break;
                case 5:
                    elementIcon.spriteName = "n_icon_attribute_01";
                    break;
                case 6:
                    elementIcon.spriteName = "n_icon_attribute_06";
                    break;
                case 7:
                    elementIcon.spriteName = "n_icon_attribute_05";
                    break;
            }
        }
    }

	/// <summary>
	/// Waits one second, restarts the alpha tween on every name label, then adds three times the
	/// frame time to BlackSprite.fillAmount each frame until it reaches at least 1. At 60 fps each
	/// frame adds 0.05, so the fill takes about 20 frames.
	/// </summary>
	private IEnumerator PlayBlackTween()
    {
        yield return new WaitForSeconds(1f);
        float fTime = 0;

        for (int i = 0; i < NameLabel.Length; ++i)
        {
            // Each name label must carry a TweenAlpha component.
            NameLabel[i].GetComponent<TweenAlpha>().PlayForward();
            NameLabel[i].GetComponent<TweenAlpha>().ResetToBeginning();
        }

        while (1 > fTime)
        {
            fTime += Time.deltaTime * 3;

            BlackSprite.fillAmount = fTime;

            yield return null;
        }
    }

    /// <summary>
    /// Invoke finds this method by name, so its name must match the string passed in LateInit.
    /// </summary>
    private void EndEvent()
    {
        Invoke("Close", 0.7f);
    }

    public override void Close()
    {
        if (G_GameInfo.CharacterMgr != null)
        {
            // Checking the key and the count first keeps the lookup from throwing when no boss is
            // registered.
            if (G_GameInfo.CharacterMgr.allTypeDic.ContainsKey(UnitType.Boss) && G_GameInfo.CharacterMgr.allTypeDic[UnitType.Boss].Count > 0)
            {
                for (int i = 0; i < G_GameInfo.CharacterMgr.allTypeDic[UnitType.Boss].Count; i++)
                {
                    if (G_GameInfo.CharacterMgr.allTypeDic[UnitType.Boss][i] != null)
                    {
                        G_GameInfo.CharacterMgr.allTypeDic[UnitType.Boss][i].ChangeRimShader();
                    }
                }
            }
        }

        base.Close();
    }
}
