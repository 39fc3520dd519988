using UnityEngine;

/// <summary>
/// The result of a stage, opened when its end has been sent with the clear rank, the stage id and
/// the rewards gathered: cleared or failed, the stars of the rank and the gold the account now
/// holds. The town button (and the back key) go back to town; after a raid the next button opens
/// the raid's result screen with its retry, next-difficulty and town buttons.
/// </summary>
public class StageStarViewPanel : UIBasePanel
{
	public UILabel TitleLbl;
	public UILabel ResultLbl;
	public UILabel StarLbl;
	public UILabel GoldLbl;
	public GameObject TownBtn;
	public GameObject NextBtn;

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

		uint rank = (uint)parameters[0];
		StageLowData.DataInfo stage = LowDataMgr.GetStage((uint)parameters[1]);

		TitleLbl.text = stage != null ? LowDataMgr.GetLocale(stage.stringId).title : string.Empty;
		ResultLbl.text = rank > 0 ? "Clear" : "Failed";
		StarLbl.text = rank + "/3";
		GoldLbl.text = Immortal<NetData>.instance.Gold.ToString("N0");
		NextBtn.SetActive(G_GameInfo.GameMode == GAME_MODE.RAID);
	}

	public override PrevReturnType Prev()
	{
		Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_NEXT);
		return PrevReturnType.Not;
	}
}
