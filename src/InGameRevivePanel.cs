/*
 * Death screen that offers give up, retry and a paid revive. LateInit hides the HUD panel and
 * keeps the Center buttons hidden until any quest popup is done. In single mode it first runs a
 * unit-death mission check, which may clear one quest and show its message before Center appears.
 * Update can give up automatically after a countdown when auto-restart is active. A revive spends
 * the cost configured under Try_Resurrection_Ruby through a server request, and the reply in
 * receive revives the player, fires "Revive", reshows the HUD and closes the panel.
 */
using TinyJSON;
using UnityEngine;

public class InGameRevivePanel : UIBasePanel
{
    public UIButton giveupBtn;

    public UIButton retryBtn;

    public UIButton reviveBtn;

	public UILabel CashLabel;

	public GameObject Center;

	/// <summary>
	/// The HUD panel, hidden in LateInit and shown again in receive.
	/// </summary>
	private GameObject parentPanel;

	/// <summary>
	/// Set false by OnClickRetry, so a later revive reply does not reshow the HUD.
	/// </summary>
	private bool reviveParentPanel = true;

	/// <summary>
	/// Seconds Center must be visible before an automatic give-up. It is set to float.MaxValue
	/// after firing, so it triggers once.
	/// </summary>
	private float ReStartDelay = 5f;

	public override void Init()
	{
		base.Init();

		UIBasePanel.Find<UILabel>(giveupBtn.transform, "Label").text = LowDataMgr.GetLocale(3017u).title;
		UIBasePanel.Find<UILabel>(retryBtn.transform, "Label").text = LowDataMgr.GetLocale(3004u).title;
		UIBasePanel.Find<UILabel>(reviveBtn.transform, "Label").text = LowDataMgr.GetLocale(3008u).title;
		CashLabel.text = ((int)LowDataMgr.GetConfigValue("Try_Resurrection_Ruby")).ToString();

		EventDelegate.Set(giveupBtn.onClick, OnClickGiveup);
		EventDelegate.Set(retryBtn.onClick, OnClickRetry);
		EventDelegate.Set(reviveBtn.onClick, OnClickRevive);

		Center.SetActive(false);
	}

	public override void LateInit()
	{
		base.LateInit();

		// Reset on every open, so only a quest cleared during this death sets it.
		GameInfoBase.UnitDieQuestId = 0;
		parentPanel = UIMgr.GetUI("InGame/InGameHUDPanel");
		if (null != parentPanel)
		{
			parentPanel.GetComponent<UIBasePanel>().Hide();
		}

		SetGameMode();
		Center.SetActive(false);

		if (G_GameInfo.GameMode == GAME_MODE.SINGLE)
		{
			MissionManager.UnitDieCheck(delegate(Variant json)
			{
                bool find = false;
                foreach (var iter in Immortal<NetData>.instance.QuestDic)
                {
                    QuestLowData.DataInfo di = LowDataMgr.GetQuestData(iter.Value.quest_id);
                    if (di == null) continue;
                    // Takes the first quest with flagType 301 whose progress has reached
                    // flagValue02 and whose quest_complete_dt equals 1000. The break after it
                    // means at most one clear request is sent.
                    if (di.flagType == 301 && di.flagValue02 <= iter.Value.quest_progress && iter.Value.quest_complete_dt == 1000)
                    {
                        Singleton<WebSender>.instance.P_QUEST_CLEAR(iter.Value.quest_id, delegate(Variant json2)
                        {
                            GameInfoBase.UnitDieQuestId = di.questId;
                            string _string = LowDataMgr.GetLocale(9004u).desc;
                            // Quest ids 76001 to 76005 pick locale 9004 plus the offset, so 76003
                            // gives 9006; any other id keeps the 9004 text.
                            for(int i = 0; i < 5; ++i)
                            {
                                if (GameInfoBase.UnitDieQuestId == 76001 + i)
                                {
                                    _string = string.Format(LowDataMgr.GetLocale((uint)(9004 + i)).desc);
                                    break;
                                }
                            }

                            Immortal<UIMgr>.instance.OpenPopup(_string, () =>
                            {
                                Center.SetActive(true);
                            }, false);
                        });
                        find = true;
                        break;
                    }
                }
                // find is set as soon as the request is sent, so Center waits for the popup
                // instead of appearing now.
                if(find == false)
                {
				    Center.SetActive(true);
                }
			});
		}
		else
		{
			Center.SetActive(true);
		}
	}

	private void Update()
	{
		if (null != G_GameInfo._GameInfo)
		{
			if (G_GameInfo.GameMode == GAME_MODE.SINGLE || G_GameInfo.GameMode == GAME_MODE.RAID)
			{
				if (!Center.activeSelf)
				{
					return;
				}

				// The countdown runs only in single mode with both AutoStageFailAndStart and
				// SingleGameInfo.AutoStartActive set, or in raid with
				// RaidGameInfo.AutoStartActive. It uses scaled deltaTime.
				if (
					(Immortal<NetData>.instance.AutoStageFailAndStart &&
					G_GameInfo.GameMode == GAME_MODE.SINGLE &&
					SingleGameInfo.AutoStartActive)
					||
					(G_GameInfo.GameMode == GAME_MODE.RAID &&
					 RaidGameInfo.AutoStartActive))
				{
					ReStartDelay -= UnityEngine.Time.deltaTime;
					if (ReStartDelay <= 0f)
					{
						ReStartDelay = float.MaxValue;
                        // In raid the countdown can expire without giving up when
                        // AutoStageFailAndStart is off.
                        if (Immortal<NetData>.instance.AutoStageFailAndStart)
						    OnClickGiveup();
					}
				}
			}
		}
	}

	public override PrevReturnType Prev()
	{
		OnClickGiveup();
		return PrevReturnType.Not;
	}

	private void SetGameMode()
	{
		// These modes have no revive, so the give-up button is moved to x = 0 to take the centre.
		if (G_GameInfo.GameMode == GAME_MODE.INFINITE || G_GameInfo.GameMode == GAME_MODE.PVP || G_GameInfo.GameMode == GAME_MODE.WORLDBOSS)
		{
			reviveBtn.gameObject.SetActive(false);
			giveupBtn.transform.localPosition = new Vector3(0, giveupBtn.transform.localPosition.y, 0);
		}
	}

	private void OnClickGiveup()
	{
		G_GameInfo._GameInfo.ForcedGameEnd();
		Close();
	}

	private void OnClickRetry()
	{
		if (G_GameInfo.GameMode == GAME_MODE.SINGLE)
		{
			Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.SINGLE_GAME, _ACTION.GO_RETRY, 0U);
		}
		else if (G_GameInfo.GameMode == GAME_MODE.INFINITE)
		{
			Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.INFINITE_GAME, _ACTION.GO_RETRY, 0U);
		}
	
		reviveParentPanel = false;
		Close();
	}

	private void OnClickRevive()
	{
		// Cash is compared to the configured cost cast to uint. Confirming sends the raid or stage
		// revive request, and cancelling does nothing.
		if (Immortal<NetData>.instance.Cash >= (uint)LowDataMgr.GetConfigValue("Try_Resurrection_Ruby"))
		{
			Immortal<UIMgr>.instance.OpenPopup(string.Format("루비{0}개를 사용하여 부활하시겠습니까?", (uint)LowDataMgr.GetConfigValue("Try_Resurrection_Ruby")),
				delegate
				{
					if (G_GameInfo.GameMode == GAME_MODE.RAID)
						Singleton<WebSender>.instance.P_PLAY_RAID_REVIVE(receive);
					else
						Singleton<WebSender>.instance.P_PLAY_STAGE_REVIVE(receive);
				}, () =>
				{
				});
		}
		else
		{
			// The shortfall is cost minus cash, so a cost of 50 and cash of 20 shows 30. Cash is
			// below cost in this branch, so the result stays positive. Confirming opens the mini
			// shop.
			Immortal<UIMgr>.instance.OpenPopup(string.Format(LowDataMgr.GetLocale(50052u).desc, (uint)LowDataMgr.GetConfigValue("Try_Resurrection_Ruby") - Immortal<NetData>.instance.Cash),
				delegate
				{
					 UIMgr.Open("Shop/MiniShopPanel", false);
				}, () =>
				{
				}, "충전하기");
		}
	}

	private void receive(Variant response)
	{
		// Any error code returns early and leaves the panel open, so the player can choose again.
		if ((string)response["ecode"] != "0")
		{
			return;
		}

		// Revival is dispatched by the concrete game info type. Other types are not revived, but
		// the event and Close still run.
		if (G_GameInfo.GameInfo is SingleGameInfo)
		{
			(G_GameInfo.GameInfo as SingleGameInfo).RevivePlayer();
		}
		else if (G_GameInfo.GameInfo is InfiniteGameInfo)
		{
			(G_GameInfo.GameInfo as InfiniteGameInfo).RevivePlayer();
		}
		else if (G_GameInfo.GameInfo is RaidGameInfo)
		{
			(G_GameInfo.GameInfo as RaidGameInfo).RevivePlayer();
		}

		Singleton<EventListner>.instance.TriggerEvent("Revive");

		if (null != parentPanel && null != G_GameInfo.GameInfo && reviveParentPanel)
		{
			parentPanel.GetComponent<UIBasePanel>().Show();
		}

		Close();
	}
}
