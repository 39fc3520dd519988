using UnityEngine;

/// <summary>
/// The result of a stage, opened when its end has been sent with the clear rank, the stage id and
/// the rewards gathered: cleared or failed, the stars of the rank and the gold the account now
/// holds. The town button (and the back key) go back to town; after a raid the next button opens
/// the raid's result screen with its retry, next-difficulty and town buttons. In repeat mode
/// (AutoStagePanel) the stage starts again by itself after five seconds, after a loss only when
/// AutoStageFailAndStart allows it; without the energy for it repeat mode ends.
/// </summary>
public class StageStarViewPanel : UIBasePanel
{
	public UILabel TitleLbl;
	public UILabel ResultLbl;
	public UILabel StarLbl;
	public UILabel GoldLbl;
	public GameObject TownBtn;
	public GameObject NextBtn;

	private uint rank;
	private uint stageId;
	private float autoStartDelay;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(TownBtn).onClick = (sender) =>
		{
			Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_NEXT);
		};

		UIEventListener.Get(NextBtn).onClick = (sender) =>
		{
			Close();
			UIMgr.Open("RaidResultPanel", true);
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		rank = (uint)parameters[0];
		stageId = (uint)parameters[1];
		autoStartDelay = 5f;
		StageLowData.DataInfo stage = LowDataMgr.GetStage(stageId);
		RaidGameInfo raid = G_GameInfo.GameInfo as RaidGameInfo;

		TitleLbl.text = raid != null ? LowDataMgr.GetLocale(raid.stageString).title : stage != null ? LowDataMgr.GetLocale(stage.stringId).title : string.Empty;
		ResultLbl.text = rank > 0 ? "Clear" : "Failed";
		StarLbl.text = rank + "/3";
		GoldLbl.text = Immortal<NetData>.instance.Gold.ToString("N0");
		NextBtn.SetActive(G_GameInfo.GameMode == GAME_MODE.RAID);
	}

	void Update()
	{
		if (!SingleGameInfo.AutoStartActive || !(G_GameInfo.GameInfo is SingleGameInfo))
			return;
		if (rank == 0 && !Immortal<NetData>.instance.AutoStageFailAndStart)
			return;

		autoStartDelay -= Time.deltaTime;
		if (autoStartDelay > 0f)
			return;
		autoStartDelay = float.MaxValue;

		if (Immortal<NetData>.instance.Energy < LowDataMgr.GetStage(stageId).useValue)
		{
			SingleGameInfo.AutoStartActive = false;
			Immortal<UIMgr>.instance.OpenPopup(LowDataMgr.GetLocale(50058).desc);
			return;
		}

		Immortal<NetData>.instance._AutoStageData.AutoStageCount++;
		FriendTakePanel.StartGame(ReadyPanel.eReadyState.Single, stageId, string.Empty, ReadyPanel.SelectBuffIdx);
	}

	public override PrevReturnType Prev()
	{
		Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_NEXT);
		return PrevReturnType.Not;
	}
}
