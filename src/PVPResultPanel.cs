/*
 * Shows the end-of-match screen for a PVP fight. Init caches every child transform and wires the
 * next, town and visit buttons. LateInit, which needs that cache, reads a win/lose flag from the
 * panel parameters, colors the two result labels and, for the Pvp and TeamPvp types, fills both
 * players' level, name, point, honor, streak and leader icon. SetPvpData and SetArenaData run the
 * same steps against different NetData fields and config keys, so a change to one usually needs
 * the same change in the other. Point changes are worked out here for display only, from config
 * values and the ranks held in NetData.
 */
using UnityEngine;

public class PvpResultPanel : UIBasePanel
{
	/// <summary>
	/// Every child Transform, inactive ones included, collected once in Init; each FindElement
	/// lookup below searches this array, so LateInit and both Set methods depend on Init having run
	/// first.
	/// </summary>
	Transform[] trn;

	public GameObject VisiteBtn;

	public GameObject NextButton;
	public GameObject TownButton;

	public override void Init()
	{
		base.Init();

		// Passing true includes inactive children, so labels under hidden objects can still be
		// found and filled.
		trn = this.gameObject.GetComponentsInChildren<Transform>(true);

		UIEventListener.Get(NextButton).onClick = go =>
		{
			// The PVP lobby reopens only when the time check passes; otherwise this panel stays
			// open and shows locale 1732 as a toast.
			if (Immortal<UIMgr>.instance.IsPvpAndRrenaTimeCheck())
			{
				// The mode follows the type of the match just played: Pvp maps to PVP, HallofFame
				// to Honor, and every other type, TeamPvp included, to Arena.
				UIMgr.Open("Pvp/PvpPanel", PVPGameInfo.PvpType == ePVPTYPE.Pvp ? PvpPanel.PvpMode.PVP : PVPGameInfo.PvpType == ePVPTYPE.HallofFame ? PvpPanel.PvpMode.Honor : PvpPanel.PvpMode.Arena);
				Hide();
			}
			else 
			{
				Immortal<UIMgr>.instance.OpenToastPanel(LowDataMgr.GetLocale(1732).title);
			}
		};

		UIEventListener.Get(TownButton).onClick = go =>
		{
			Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_TOWN);
		};

		UIEventListener.Get(VisiteBtn).onClick = go =>
		{
			// A visit needs both an inactive town and a friend key already chosen; in any other
			// case the click does nothing.
			if (!TownState.TownActive)
			{
				if (!string.IsNullOrEmpty(UIHelper.SelectFriendUserKey))
					Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_FRIEND_TOWN, 0);
			}
		};
	}


	/// <summary>
	/// The back key sends the player to town, the same as TownButton, and reports Not.
	/// </summary>
	public override PrevReturnType Prev()
	{
		Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_TOWN);

		return PrevReturnType.Not;
	}

	public override void LateInit()
	{
		base.LateInit();

		// The asset bar is hidden if it is open, and the main camera is turned on, before the
		// parameter check, so both happen even when no result is passed.
		var assetInfo = UIMgr.GetUI("AssetInfoPanel");

		if(assetInfo != null && assetInfo.activeSelf)
			assetInfo.GetComponent<UIBasePanel>().Hide();

		UIHelper.SetMainCameraActive(true);

		// With no parameters the result labels keep whatever text they had and no player data is
		// filled in.
		if (parameters == null || parameters.Length == 0)
			return;

		// The first parameter must be a boxed bool; any other type makes this unboxing cast throw.
		bool result = (bool)parameters[0];

		UIMgr.FindElement(trn, "MyResultLabel").GetComponent<UILabel>().text =
			result ? "WIN" : "LOSE";
		
		UIMgr.FindElement(trn, "TargetResultLabel").GetComponent<UILabel>().text =
			result ? "LOSE" : "WIN";
		
		// The winner's label gets a red gradient (top 255,0,0, bottom 111,0,0) and the loser's a
		// brown one (top 204,151,128, bottom 99,73,62); each channel is divided by 255 because
		// Color takes values from 0 to 1.
		if (result)
		{
			UIMgr.FindElement(trn, "MyResultLabel").GetComponent<UILabel>().gradientTop = new Color(255f/255f, 0f/255f, 0f/255f, 255f/255f);
			UIMgr.FindElement(trn, "MyResultLabel").GetComponent<UILabel>().gradientBottom = new Color(111f/255f, 0f/255f, 0f/255f, 255f/255f);
			UIMgr.FindElement(trn, "MyResultLabel").GetComponent<UILabel>().effectColor = new Color(255f/255f, 0f/255f, 0f/255f, 255f/255f);

			UIMgr.FindElement(trn, "TargetResultLabel").GetComponent<UILabel>().gradientTop = new Color(204f/255f, 151f/255f, 128f/255f, 255f/255f);
			UIMgr.FindElement(trn, "TargetResultLabel").GetComponent<UILabel>().gradientBottom = new Color(99f/255f, 73f/255f, 62f/255f, 255f/255f);
			UIMgr.FindElement(trn, "TargetResultLabel").GetComponent<UILabel>().effectColor = new Color(135f/255f, 90f/255f, 70f/255f, 255f/255f);
		}
		else
		{
			UIMgr.FindElement(trn, "MyResultLabel").GetComponent<UILabel>().gradientTop = new Color(204f/255f, 151f/255f, 128f/255f, 255f/255f);
			UIMgr.FindElement(trn, "MyResultLabel").GetComponent<UILabel>().gradientBottom = new Color(99f/255f, 73f/255f, 62f/255f, 255f/255f);
			UIMgr.FindElement(trn, "MyResultLabel").GetComponent<UILabel>().effectColor = new Color(135f/255f, 90f/255f, 70f/255f, 255f/255f );

			UIMgr.FindElement(trn, "TargetResultLabel").GetComponent<UILabel>().gradientTop = new Color(255f/255f, 0f/255f, 0f, 255f/255f);
			UIMgr.FindElement(trn, "TargetResultLabel").GetComponent<UILabel>().gradientBottom = new Color(111f/255f, 0f/255f, 0f/255f, 255f/255f);
			UIMgr.FindElement(trn, "TargetResultLabel").GetComponent<UILabel>().effectColor = new Color(255f/255f, 0f/255f, 0f/255f, 255f/255f);
		}

		// Only these two types fill the player data; for HallofFame or any other type the panel
		// shows only WIN or LOSE and their colors.
		if (PVPGameInfo.PvpType == ePVPTYPE.Pvp)
		{
			SetPvpData(result);
		}
		else if (PVPGameInfo.PvpType == ePVPTYPE.TeamPvp)
		{
			SetArenaData(result);
		}
	}
	
	/// <summary>
	/// Builds the Pvp result rows from the defense decks, main info and target info held in
	/// NetData.
	/// </summary>
	private void SetPvpData(bool isWin)
	{
		var myDeckInfo = Immortal<NetData>.instance.pvpDeffenseDeckInfo;
		var targetDeckInfo = Immortal<NetData>.instance.pvpTargetDeffenseDeckInfo;

		// Stays 0 in a revenge match, so both point labels then show a change of 0.
		uint point = 0;

		int myPoint = myDeckInfo.pvp_point;
		int targetPoint = targetDeckInfo.pvp_point;

		// A loss uses the opposite key from a win: when my_rank is the smaller number a win earns
		// Pvp_LowRank_Point but a loss costs Pvp_HighRank_Point, and the reverse when it is not
		// smaller.
		if (Immortal<NetData>.instance.IsPvpArenaRevenge == false)
		{
			if (isWin)
			{
				//승리
				if (Immortal<NetData>.instance.pvpMainInfo.my_rank < Immortal<NetData>.instance.pvpTargetInfo.target_rank)
				{
					point = (uint)LowDataMgr.GetConfigValue("Pvp_LowRank_Point");
				}
				else
				{
					point = (uint)LowDataMgr.GetConfigValue("Pvp_HighRank_Point");
				}
			}
			else
			{
				//패배
				if (Immortal<NetData>.instance.pvpMainInfo.my_rank < Immortal<NetData>.instance.pvpTargetInfo.target_rank)
				{
					point = (uint)LowDataMgr.GetConfigValue("Pvp_HighRank_Point");
				}
				else
				{
					point = (uint)LowDataMgr.GetConfigValue("Pvp_LowRank_Point");
				}
			}
		}

		UIMgr.FindElement(trn, "LeftUnitIcon", "LevelLabel").GetComponent<UILabel>().text = "Lv." + DataManager.GetAccountLevel(Immortal<NetData>.instance.userInfo.account_exp).ToString();
		UIMgr.FindElement(trn, "LeftUnitIcon", "NameLabel").GetComponent<UILabel>().text = Immortal<NetData>.instance.accountinfo.nickname;
		// The left label shows the stored point followed by the change; for example, 1200 points
		// and a win worth 20 read "1200(+20)". The stored value itself is not adjusted here.
		UIMgr.FindElement(trn, "WinPointValueLabel_Win").GetComponent<UILabel>().text = string.Format("{0}({1}{2})", myPoint, isWin ? "+" : "-", point.ToString());
		// Always shown with a plus sign: a win looks up honor by the current winning streak, and a
		// loss uses the Pvp_Defeat_Point config value.
		UIMgr.FindElement(trn, "HonorValueLabel").GetComponent<UILabel>().text = string.Format("+{0}", isWin ? LowDataMgr.GetPvpHonorPoint((int)myDeckInfo.winning_streak_cnt).ToString() : LowDataMgr.GetConfigValue("Pvp_Defeat_Point").ToString());
		UIMgr.FindElement(trn, "SuccessiveValueLabel").GetComponent<UILabel>().text = string.Format("{0} 연승", myDeckInfo.winning_streak_cnt);

		NetData.UnitData leaderData = Immortal<NetData>.instance.GetLeaderUnitData();
		// The left icon comes from the leader unit's grade data, looked up by id, star grade and
		// awaken type.
		ResourceLowData.UnitInfo myResourceInfo = LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeData(leaderData.pc_id, leaderData.star_grade, leaderData.pc_awaken_type).resource);

		Immortal<AtlasMgr>.instance.SetUnitTex(UIMgr.FindElement(trn, "LeftUnitIcon", "Icon").GetComponent<UISprite>(), myResourceInfo.icon);

		UIMgr.FindElement(trn, "RightUnitIcon", "LevelLabel").GetComponent<UILabel>().text = "Lv." + DataManager.GetAccountLevel(Immortal<NetData>.instance.pvpTargetInfo.target_account_exp).ToString();
		UIMgr.FindElement(trn, "RightUnitIcon", "NameLabel").GetComponent<UILabel>().text = Immortal<NetData>.instance.pvpTargetInfo.target_nickname;
		// Unlike the left label, this one shows the opponent's point after the change; int minus
		// uint is computed as long, so a target with 10 points losing 15 shows "-5(-15)" rather
		// than wrapping.
		UIMgr.FindElement(trn, "WinPointValueLabel_Lose").GetComponent<UILabel>().text = string.Format("{0}({1}{2})", isWin ? targetPoint - point : targetPoint + point, isWin ? "-" : "+", point.ToString());

		// The right icon uses the opponent's representative unit id, read through GetUnitGradeInfo
		// rather than the three-part lookup used for the leader.
		ResourceLowData.UnitInfo targetResourceInfo = LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeInfo((uint)Immortal<NetData>.instance.pvpTargetInfo.target_rep_pc).resource);
		Immortal<AtlasMgr>.instance.SetUnitTex(UIMgr.FindElement(trn, "RightUnitIcon", "Icon").GetComponent<UISprite>(), targetResourceInfo.icon);
	}
	
	/// <summary>
	/// Runs the same steps as SetPvpData, reading the arena deck, rank and target info and the
	/// PvpArena config keys; LateInit calls it for TeamPvp matches.
	/// </summary>
	private void SetArenaData(bool isWin)
	{
		var myDeckInfo = Immortal<NetData>.instance.arenaDeffenseDeckInfo;
		var targetDeckInfo = Immortal<NetData>.instance.arenaTargetDeffenseDeckInfo;

		uint point = 0;

		int myPoint = myDeckInfo.arena_point;
		int targetPoint = targetDeckInfo.arena_point;

		// As in SetPvpData, a revenge match leaves point at 0, and a loss uses the key a win would
		// use in the other rank case.
		if (Immortal<NetData>.instance.IsPvpArenaRevenge == false)
		{
			if (isWin)
			{
				//승리
				if (Immortal<NetData>.instance.arenaMainInfo.my_rank < Immortal<NetData>.instance.arenaTargetInfo.target_rank)
				{
					point = (uint)LowDataMgr.GetConfigValue("PvpArena_LowRank_Point");
				}
				else
				{
					point = (uint)LowDataMgr.GetConfigValue("PvpArena_HighRank_Point");
				}
			}
			else
			{
				//패배
				if (Immortal<NetData>.instance.arenaMainInfo.my_rank < Immortal<NetData>.instance.arenaTargetInfo.target_rank)
				{
					point = (uint)LowDataMgr.GetConfigValue("PvpArena_HighRank_Point");
				}
				else
				{
					point = (uint)LowDataMgr.GetConfigValue("PvpArena_LowRank_Point");
				}
			}
		}
		
		UIMgr.FindElement(trn, "LeftUnitIcon", "LevelLabel").GetComponent<UILabel>().text = "Lv." + DataManager.GetAccountLevel(Immortal<NetData>.instance.userInfo.account_exp).ToString();
		UIMgr.FindElement(trn, "LeftUnitIcon", "NameLabel").GetComponent<UILabel>().text = Immortal<NetData>.instance.accountinfo.nickname;
		UIMgr.FindElement(trn, "WinPointValueLabel_Win").GetComponent<UILabel>().text = string.Format("{0}({1}{2})", myPoint, isWin ? "+" : "-", point.ToString());
		// Honor on a win uses the same GetPvpHonorPoint lookup as Pvp; only the defeat value has
		// its own PvpArena key.
		UIMgr.FindElement(trn, "HonorValueLabel").GetComponent<UILabel>().text = string.Format("+{0}", isWin ? LowDataMgr.GetPvpHonorPoint((int)myDeckInfo.winning_streak_cnt).ToString() : LowDataMgr.GetConfigValue("PvpArena_Defeat_Point").ToString());
		UIMgr.FindElement(trn, "SuccessiveValueLabel").GetComponent<UILabel>().text = string.Format("{0} 연승", myDeckInfo.winning_streak_cnt);
		
		NetData.UnitData leaderData = Immortal<NetData>.instance.GetLeaderUnitData();
		ResourceLowData.UnitInfo myResourceInfo = LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeData(leaderData.pc_id, leaderData.star_grade, leaderData.pc_awaken_type).resource);
		
		Immortal<AtlasMgr>.instance.SetUnitTex(UIMgr.FindElement(trn, "LeftUnitIcon", "Icon").GetComponent<UISprite>(), myResourceInfo.icon);
		
		UIMgr.FindElement(trn, "RightUnitIcon", "LevelLabel").GetComponent<UILabel>().text = "Lv." + DataManager.GetAccountLevel(Immortal<NetData>.instance.arenaTargetInfo.target_account_exp).ToString();
		UIMgr.FindElement(trn, "RightUnitIcon", "NameLabel").GetComponent<UILabel>().text = Immortal<NetData>.instance.arenaTargetInfo.target_nickname;
		// Shows the opponent's point after the change, computed as long just as in SetPvpData.
		UIMgr.FindElement(trn, "WinPointValueLabel_Lose").GetComponent<UILabel>().text = string.Format("{0}({1}{2})", isWin ? targetPoint - point : targetPoint + point, isWin ? "-" : "+", point.ToString());
		
		ResourceLowData.UnitInfo targetResourceInfo = LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeInfo((uint)Immortal<NetData>.instance.arenaTargetInfo.target_rep_pc).resource);
		Immortal<AtlasMgr>.instance.SetUnitTex(UIMgr.FindElement(trn, "RightUnitIcon", "Icon").GetComponent<UISprite>(), targetResourceInfo.icon);
	}

}
