using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The PvP lobby, opened in PVP or Arena mode (the first parameter). It shows the player's rank
/// and score (the first visit registers the player's first units as the defence deck), finds an
/// opponent and starts the challenge with the defence deck's units; the battle is the PvP state's.
/// </summary>
public class PvpPanel : UIBasePanel
{
	public enum PvpMode
	{
		PVP,
		Arena,
	}

	public UILabel MyRankLbl;
	public UILabel MyScoreLbl;
	public UILabel TargetNameLbl;
	public UILabel TargetRankLbl;
	public GameObject MatchBtn;
	public GameObject StartBtn;
	public GameObject DeckBtn;
	public GameObject CloseBtn;

	PvpMode mode;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(MatchBtn).onClick = OnClickMatch;
		UIEventListener.Get(StartBtn).onClick = OnClickStart;
		UIEventListener.Get(DeckBtn).onClick = (go) =>
		{
			UIMgr.Open("DeffensePanel", Immortal<NetData>.instance.pvpDeffenseDeckInfo);
		};
		UIEventListener.Get(CloseBtn).onClick = (go) =>
		{
			Close();
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		mode = parameters.Length > 0 ? (PvpMode)parameters[0] : PvpMode.PVP;
		TargetNameLbl.text = string.Empty;
		TargetRankLbl.text = string.Empty;
		StartBtn.SetActive(false);

		Singleton<WebSender>.instance.P_PVP_MAIN((res) =>
		{
			if ((string)res["ecode"] != "0")
				return;

			// The first visit opens PvP with the player's first units as the defence deck, then reads the ranking again.
			if (Immortal<NetData>.instance.pvpDeffenseDeckInfo.pvp_pc_gsn_1 == 0)
			{
				List<uint> units = new List<uint>(Immortal<NetData>.instance.GetUnitDatas().Keys);
				Singleton<WebSender>.instance.P_PVP_OPEN(units.GetRange(0, System.Math.Min(5, units.Count)), (res2) =>
				{
					if ((string)res2["ecode"] == "0")
						Singleton<WebSender>.instance.P_PVP_MAIN((res3) => ShowMyInfo());
				});
			}
			else
				ShowMyInfo();
		});
	}

	void ShowMyInfo()
	{
		NetData netData = Immortal<NetData>.instance;
		MyRankLbl.text = string.Format("{0}/{1}", netData.pvpMainInfo.my_rank, netData.PvpTotalUserCnt);
		MyScoreLbl.text = netData.pvpDeffenseDeckInfo.pvp_point.ToString();
	}

	// The challenge attacks with the saved PvP attack deck, else with the defence deck's units.
	static List<uint> AttackDeck()
	{
		if (Immortal<NetData>.instance.pvpDeckList.Count > 0)
			return new List<uint>(Immortal<NetData>.instance.pvpDeckList);

		NetData.PVPDeckInfo deck = Immortal<NetData>.instance.pvpDeffenseDeckInfo;
		return new List<uint> { deck.pvp_pc_gsn_1, deck.pvp_pc_gsn_2, deck.pvp_pc_gsn_3, deck.pvp_pc_gsn_4, deck.pvp_pc_gsn_5 }.FindAll(gsn => gsn != 0);
	}

	void OnClickMatch(GameObject go)
	{
		Singleton<WebSender>.instance.P_PVP_MATCH(null, 0, false, (res) =>
		{
			if ((string)res["ecode"] != "0")
				return;

			Immortal<NetData>.instance.IsPvpArenaRevenge = false;
			NetData.PvpTargetInfo target = Immortal<NetData>.instance.pvpTargetInfo;
			TargetNameLbl.text = target.target_nickname;
			TargetRankLbl.text = target.target_rank.ToString();
			StartBtn.SetActive(true);
		});
	}

	void OnClickStart(GameObject go)
	{
		List<uint> deck = AttackDeck();
		Singleton<WebSender>.instance.P_PVP_START(deck, (res) =>
		{
			if ((string)res["ecode"] != "0")
				return;

			Immortal<NetData>.instance.pvpDeckList = deck;
			PVPGameInfo.PvpType = ePVPTYPE.TRAINING;
			Immortal<SceneManager>.instance.ActionEvent(_ACTION.PLAY_PVP);
		});
	}
}
