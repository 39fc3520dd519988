using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The PvP lobby, opened in PVP (the challenge), Arena (the team arena) or Honor (the honor battle,
/// with its store) mode, the first parameter. It shows the player's rank and score, the mode's ranking and the player's fights (the first visit registers the player's first
/// units as the defence deck), finds an opponent, or the player of a lost fight for a revenge, and starts the battle with the mode's attack
/// deck, else the defence deck's units (the honor battle with its honor deck); the battle is the PvP state's.
/// </summary>
public class PvpPanel : UIBasePanel
{
	public enum PvpMode
	{
		PVP,
		Arena,
		Honor,
	}

	public UILabel MyRankLbl;
	public UILabel MyScoreLbl;
	public UILabel TargetNameLbl;
	public UILabel TargetRankLbl;
	public GameObject MatchBtn;
	public GameObject StartBtn;
	public GameObject DeckBtn;
	public GameObject CloseBtn;
	// The honor mode's store: its slots as PvpHonorShopContent rows made from ShopRow.
	public GameObject ShopBtn;
	public UIGrid ShopGrid;
	public GameObject ShopRow;
	// The mode's ranking: one RankRow label a ranked player.
	public GameObject RankBtn;
	public UIGrid RankGrid;
	public UILabel RankRow;
	// The player's fights of the mode: one HistoryRow label a fight, whose RevengeBtn a lost PvP or arena fight shows.
	public UIGrid HistoryGrid;
	public UILabel HistoryRow;

	PvpMode mode;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(MatchBtn).onClick = OnClickMatch;
		UIEventListener.Get(StartBtn).onClick = OnClickStart;
		UIEventListener.Get(DeckBtn).onClick = (go) =>
		{
			Immortal<UIMgr>.instance.StartCoroutine(OpenDeck(UIMgr.Open("DeffensePanel").GetComponent<DeffensePanel>()));
		};
		UIEventListener.Get(CloseBtn).onClick = (go) =>
		{
			// Opened from a fight's result, outside town, it closes to town as the result's town button does.
			if (TownState.TownActive)
				Close();
			else
				Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_TOWN);
		};
		UIEventListener.Get(RankBtn).onClick = (go) =>
		{
			NetCallBack ranked = (res) =>
			{
				if ((string)res["ecode"] == "0")
					ShowMyInfo();
			};
			if (mode == PvpMode.Honor)
				Singleton<WebSender>.instance.P_RANK_HONOR(ranked);
			else
				Main(ranked);
		};
		UIEventListener.Get(ShopBtn).onClick = (go) =>
		{
			Singleton<WebSender>.instance.P_HONOR_SHOP(false, (res) =>
			{
				if ((string)res["ecode"] == "0")
					ShowShop();
			});
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		// Shown again without parameters (on the way back from the defence deck screen) it keeps its mode.
		if (parameters.Length > 0)
			mode = (PvpMode)parameters[0];
		TargetNameLbl.text = string.Empty;
		TargetRankLbl.text = string.Empty;
		StartBtn.SetActive(false);
		ShopBtn.SetActive(mode == PvpMode.Honor);
		ShopRow.SetActive(false);
		RankRow.gameObject.SetActive(false);
		HistoryRow.gameObject.SetActive(false);

		Main((res) =>
		{
			if ((string)res["ecode"] != "0")
				return;

			// The first visit opens the mode with the player's first units, as many as its defence deck holds (the challenge's three), then reads the ranking again.
			if (DefenceDeck().Count == 0)
			{
				List<uint> owned = new List<uint>(Immortal<NetData>.instance.GetUnitDatas().Keys);
				List<uint> units = owned.GetRange(0, System.Math.Min(mode == PvpMode.PVP ? 3 : 5, owned.Count));
				NetCallBack opened = (res2) =>
				{
					if ((string)res2["ecode"] != "0")
						return;
					// The deck's units now stand in the mode's defence, as the server placed them.
					uint bit = (uint)(mode == PvpMode.Honor ? InvenType.HonorDeffense : mode == PvpMode.Arena ? InvenType.ArenaDefense : InvenType.Defense);
					foreach (uint gsn in units)
						Immortal<NetData>.instance.GetUnitData(gsn).pc_position |= bit;
					Main((res3) => ShowMyInfo());
				};
				if (mode == PvpMode.Honor)
					Singleton<WebSender>.instance.P_HONOR_OPEN(units, opened);
				else if (mode == PvpMode.Arena)
					Singleton<WebSender>.instance.P_ARENA_OPEN(units, opened);
				else
					Singleton<WebSender>.instance.P_PVP_OPEN(units, opened);
			}
			else
				ShowMyInfo();
		});
	}

	// One row a store slot; an open slot not yet bought opens its purchase screen, which fills the row again once bought.
	void ShowShop()
	{
		ShopGrid.transform.DestroyChildren(false);

		foreach (NetData.HonorStoreInfo store in Immortal<NetData>.instance.HonorStoreList)
		{
			GameObject row = Instantiate(ShopRow) as GameObject;
			row.transform.parent = ShopGrid.transform;
			row.name = "Slot" + store.slot_number;
			row.SetActive(true);
			PvpHonorShopContent content = row.GetComponent<PvpHonorShopContent>();
			content.Init(store);
			UIEventListener.Get(row).onClick = (go) =>
			{
				if (!content.Lock && content.StoreInfo.product_buy_type != 1)
					UIMgr.Open("HonorShopInfoPanel", content.StoreInfo, content.GachaData, (System.Action)content.FillSlot);
			};
		}
		ShopGrid.Reposition();
	}

	// The defence deck screen on the lobby's own mode's tab, once the screen has set itself up.
	IEnumerator OpenDeck(DeffensePanel deck)
	{
		while (!deck.LateInitLode)
			yield return null;
		deck.SetTabIdx((int)(mode == PvpMode.Honor ? DeffensePanel.TabType.Honor : mode == PvpMode.Arena ? DeffensePanel.TabType.Arena : DeffensePanel.TabType.Pvp));
	}

	void ShowRanking()
	{
		RankGrid.transform.DestroyChildren(false);

		NetData netData = Immortal<NetData>.instance;
		List<NetData.PvpRankInfo> ranks = mode == PvpMode.Honor ? netData.honorMainInfo.rankInfoList : mode == PvpMode.Arena ? netData.arenaMainInfo.rankInfoList : netData.pvpMainInfo.rankInfoList;
		foreach (NetData.PvpRankInfo rank in ranks)
		{
			UILabel row = Instantiate(RankRow) as UILabel;
			row.transform.parent = RankGrid.transform;
			row.name = "Rank" + rank.rank;
			row.gameObject.SetActive(true);
			row.text = string.Format("{0}. {1} {2}", rank.rank, rank.nickname, rank.score);
		}
		RankGrid.Reposition();
	}

	// One row a fight of the mode: the opponent and WIN or LOSE; a lost PvP or arena fight offers its revenge.
	void ShowHistory()
	{
		HistoryGrid.transform.DestroyChildren(false);

		NetData netData = Immortal<NetData>.instance;
		IEnumerable<NetData.PvpHistoryInfo> historys = mode == PvpMode.Honor ? (IEnumerable<NetData.PvpHistoryInfo>)netData.honorMainInfo.historyInfoList : mode == PvpMode.Arena ? netData.arenaMainInfo.historyInfoList : netData.pvpMainInfo.historyInfoList;
		int count = 0;
		foreach (NetData.PvpHistoryInfo history in historys)
		{
			UILabel row = Instantiate(HistoryRow) as UILabel;
			row.transform.parent = HistoryGrid.transform;
			row.name = "History" + ++count;
			row.gameObject.SetActive(true);
			row.text = string.Format("{0} {1}", history.nickname, history.is_win ? "WIN" : "LOSE");
			GameObject revenge = row.transform.Find("RevengeBtn").gameObject;
			revenge.SetActive(!history.is_win && mode != PvpMode.Honor);
			UIEventListener.Get(revenge).onClick = (go) => Match(history.userkey, true);
		}
		HistoryGrid.Reposition();
	}

	void Main(NetCallBack callback)
	{
		if (mode == PvpMode.Honor)
			Singleton<WebSender>.instance.P_HONOR_MAIN(callback);
		else if (mode == PvpMode.Arena)
			Singleton<WebSender>.instance.P_ARENA_MAIN(callback);
		else
			Singleton<WebSender>.instance.P_PVP_MAIN(callback);
	}

	void ShowMyInfo()
	{
		NetData netData = Immortal<NetData>.instance;
		if (mode == PvpMode.Honor)
		{
			MyRankLbl.text = netData.honorMainInfo.my_rank.ToString();
			MyScoreLbl.text = netData.honorDeffenseDeckInfo.honor_point.ToString();
		}
		else if (mode == PvpMode.Arena)
		{
			MyRankLbl.text = netData.arenaMainInfo.my_rank.ToString();
			MyScoreLbl.text = netData.arenaDeffenseDeckInfo.arena_point.ToString();
		}
		else
		{
			MyRankLbl.text = string.Format("{0}/{1}", netData.pvpMainInfo.my_rank, netData.PvpTotalUserCnt);
			MyScoreLbl.text = netData.pvpDeffenseDeckInfo.pvp_point.ToString();
		}
		ShowRanking();
		ShowHistory();
	}

	List<uint> DefenceDeck()
	{
		NetData netData = Immortal<NetData>.instance;
		NetData.PVPDeckInfo pvp = netData.pvpDeffenseDeckInfo;
		NetData.ArenaDeckInfo arena = netData.arenaDeffenseDeckInfo;
		NetData.HonorDeckInfo honor = netData.honorDeffenseDeckInfo;
		if (mode == PvpMode.Honor)
			return new List<uint> { honor.honor_pc_gsn_1, honor.honor_pc_gsn_2, honor.honor_pc_gsn_3, honor.honor_pc_gsn_4, honor.honor_pc_gsn_5 }.FindAll(gsn => gsn != 0);
		List<uint> deck = mode == PvpMode.Arena
			? new List<uint> { arena.arena_pc_gsn_1, arena.arena_pc_gsn_2, arena.arena_pc_gsn_3, arena.arena_pc_gsn_4, arena.arena_pc_gsn_5 }
			: new List<uint> { pvp.pvp_pc_gsn_1, pvp.pvp_pc_gsn_2, pvp.pvp_pc_gsn_3, pvp.pvp_pc_gsn_4, pvp.pvp_pc_gsn_5 };
		return deck.FindAll(gsn => gsn != 0);
	}

	// The saved attack deck of the mode, else the defence deck's units; the honor battle fights with its honor deck, the one its deck tab sets.
	List<uint> AttackDeck()
	{
		if (mode == PvpMode.Honor)
			return DefenceDeck();
		List<uint> saved = mode == PvpMode.Arena ? Immortal<NetData>.instance.arenaDeckList : Immortal<NetData>.instance.pvpDeckList;
		return saved.Count > 0 ? new List<uint>(saved) : DefenceDeck();
	}

	void OnClickMatch(GameObject go)
	{
		Match(null, false);
	}

	// A revenge is a match against the named player of a lost fight, whose result moves no points.
	void Match(string userkey, bool revenge)
	{
		NetCallBack matched = (res) =>
		{
			if ((string)res["ecode"] != "0")
				return;

			Immortal<NetData>.instance.IsPvpArenaRevenge = revenge;
			// The honor battle fights the first of the opponents the server offers.
			if (mode == PvpMode.Honor)
			{
				if (Immortal<NetData>.instance.targetHonorInfoList.Count == 0)
					return;
				Immortal<NetData>.instance.targetHonorInfo.Set(Immortal<NetData>.instance.targetHonorInfoList[0]);
				TargetNameLbl.text = Immortal<NetData>.instance.targetHonorInfo.nickname;
				TargetRankLbl.text = Immortal<NetData>.instance.targetHonorInfo.rank.ToString();
				StartBtn.SetActive(true);
				return;
			}
			NetData.PvpTargetInfo target = mode == PvpMode.Arena ? Immortal<NetData>.instance.arenaTargetInfo : Immortal<NetData>.instance.pvpTargetInfo;
			TargetNameLbl.text = target.target_nickname;
			TargetRankLbl.text = target.target_rank.ToString();
			StartBtn.SetActive(true);
		};
		if (mode == PvpMode.Honor)
			Singleton<WebSender>.instance.P_HONOR_MATCH(matched);
		else if (mode == PvpMode.Arena)
			Singleton<WebSender>.instance.P_ARENA_MATCH(userkey, 0, revenge, matched);
		else
			Singleton<WebSender>.instance.P_PVP_MATCH(userkey, 0, revenge, matched);
	}

	void OnClickStart(GameObject go)
	{
		List<uint> deck = AttackDeck();
		NetCallBack started = (res) =>
		{
			if ((string)res["ecode"] != "0")
				return;

			if (mode == PvpMode.Honor)
				Immortal<NetData>.instance.honorDeckList = deck;
			else if (mode == PvpMode.Arena)
				Immortal<NetData>.instance.arenaDeckList = deck;
			else
				Immortal<NetData>.instance.pvpDeckList = deck;
			PVPGameInfo.PvpType = mode == PvpMode.Honor ? ePVPTYPE.HallofFame : mode == PvpMode.Arena ? ePVPTYPE.TeamPvp : ePVPTYPE.TRAINING;
			Immortal<SceneManager>.instance.ActionEvent(_ACTION.PLAY_PVP);
		};
		NetData.HonorTargetInfo honorTarget = Immortal<NetData>.instance.targetHonorInfo;
		if (mode == PvpMode.Honor)
			Singleton<WebSender>.instance.P_HONOR_START(honorTarget.userkey, deck, Immortal<NetData>.instance.honorMainInfo.my_rank, honorTarget.rank, started);
		else if (mode == PvpMode.Arena)
			Singleton<WebSender>.instance.P_ARENA_START(deck, started);
		else
			Singleton<WebSender>.instance.P_PVP_START(deck, started);
	}
}
