using UnityEngine;
using Xunit;

// The honor battle: the town's honor button opens the PvP lobby in honor mode, which registers the defence deck,
// matches an opponent of the server's accounts, fights it round by round, and holds the honor store and ranking;
// the lobby's deck button opens the honor deck the fights use.
[Collection("engine")]
public class HonorTests
{
	[Fact]
	public void TheHonorLobbyMatchesAnOpponentAndListsTheRanking()
	{
		Town.Enter();
		Town.Click("VillagePanel", "VillageMenu/HonorBtn");
		// The first visit registers the player's units as the honor defence deck.
		Assert.NotEqual(0u, Immortal<NetData>.instance.honorDeffenseDeckInfo.honor_pc_gsn_1);
		Town.Click("Pvp/PvpPanel", "MatchBtn");
		Assert.NotEqual(Immortal<NetData>.instance.Nickname, Immortal<NetData>.instance.targetHonorInfo.nickname);
		Assert.NotEmpty(Immortal<NetData>.instance.targetHonorInfo.target_pcs);
		Assert.True(UIMgr.GetUI("Pvp/PvpPanel").transform.Find("StartBtn").gameObject.activeSelf);

		// The honor ranking lists the ranked players, the highest honor point first, and the player among them.
		Town.Click("Pvp/PvpPanel", "RankBtn");
		NetData.HonorMain ranking = Immortal<NetData>.instance.honorMainInfo;
		Assert.True(ranking.rankInfoList.Count >= 2);
		Assert.True(ranking.rankInfoList[0].score >= ranking.rankInfoList[1].score);
		Assert.Equal(Immortal<NetData>.instance.Nickname, ranking.rankInfoList[ranking.my_rank - 1].nickname);
		Assert.Equal(ranking.rankInfoList[ranking.my_rank - 1].score.ToString(), UIMgr.GetUI("Pvp/PvpPanel").transform.Find("MyScoreLbl").GetComponent<UILabel>().text);
		Assert.Equal(ranking.rankInfoList.Count, UIMgr.GetUI("Pvp/PvpPanel").transform.Find("Ranking/Grid").childCount);
		Town.Click("Pvp/PvpPanel", "CloseBtn");
	}

	[Fact]
	public void AnHonorBattleWithTheDeckItsTabSavedIsFoughtRoundByRoundShownAndListed()
	{
		Town.Enter();
		Town.Click("VillagePanel", "VillageMenu/HonorBtn");
		// A new account's deck button opens the honor tab on the honor deck; the first unit taken out and put back there
		// fights last, in this account's fights and in those of others against it.
		Town.Click("Pvp/PvpPanel", "DeckBtn");
		DeffensePanel deck = UIMgr.GetUI("DeffensePanel").GetComponent<DeffensePanel>();
		Assert.Equal(DeffensePanel.TabType.Honor, deck.curTab);
		Assert.Equal(Immortal<NetData>.instance.honorDeffenseDeckInfo.honor_pc_gsn_1, deck.transform.Find("DeffenseList/Deck/Slot0").GetComponent<DeffenseSlot>().unitGsn);
		uint first = Immortal<NetData>.instance.honorDeffenseDeckInfo.honor_pc_gsn_1;
		Town.ChooseUnit(first, "DeffensePanel");
		Town.ChooseUnit(first, "DeffensePanel");
		Assert.Equal(first, deck.deffenselist.Deck[deck.deffenselist.Deck.Count - 1]);
		System.Collections.Generic.List<uint> saved = new System.Collections.Generic.List<uint>(deck.deffenselist.Deck);
		Town.Click("DeffensePanel", "SaveBtn");
		Town.Click("Pvp/PvpPanel", "MatchBtn");
		string target = Immortal<NetData>.instance.targetHonorInfo.nickname;
		Town.Click("Pvp/PvpPanel", "StartBtn", 1);
		Assert.Equal(saved, Immortal<NetData>.instance.honorDeckList);

		Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo is HallofFameGameInfo && G_GameInfo.GameInfo.GameLive, 600));
		HallofFameGameInfo game = (HallofFameGameInfo)G_GameInfo.GameInfo;
		Assert.NotEmpty(game.GetEnemyPlayerController().Units);
		Assert.True(PlayerLoop.RunUntil(() => Town.Shown("PvpResultPanel"), 30000));
		// Each round is one fighter a side; the side with more round wins takes the game.
		Assert.True(game.WinCnt + game.LoseCnt >= 1);
		Assert.Equal(game.WinCnt > game.LoseCnt ? "WIN" : "LOSE", UIMgr.GetUI("PvpResultPanel").transform.Find("MyResultLabel").GetComponent<UILabel>().text);

		string result = UIMgr.GetUI("PvpResultPanel").transform.Find("MyResultLabel").GetComponent<UILabel>().text;

		// The result's next opens the honor lobby, which lists the fight, with no revenge for an honor battle.
		Town.Click("PvpResultPanel", "NextButton");
		Assert.Equal((object)PvpPanel.PvpMode.Honor, UIMgr.GetUI("Pvp/PvpPanel").GetComponent<PvpPanel>().parameters[0]);
		Transform row = UIMgr.GetUI("Pvp/PvpPanel").transform.Find("History/Grid/History1");
		Assert.Equal(target + " " + result, row.GetComponent<UILabel>().text);
		Assert.False(row.Find("RevengeBtn").gameObject.activeSelf);
		Town.Click("Pvp/PvpPanel", "CloseBtn", 1);
		Town.Back();

		// Another account matched against this one meets its units in the saved order.
		string nickname = Immortal<NetData>.instance.Nickname;
		Town.Enter();
		Town.Click("VillagePanel", "VillageMenu/HonorBtn");
		Town.Click("Pvp/PvpPanel", "MatchBtn");
		NetData.HonorTargetInfo met = Immortal<NetData>.instance.targetHonorInfoList.Find(t => t.nickname == nickname);
		Assert.Equal(saved, met.target_pcs.ConvertAll(pc => pc.pc_gsn));
		Town.Click("Pvp/PvpPanel", "CloseBtn");
	}

	[Fact]
	public void TheHonorStoreSellsAnOpenSlotForPearlsAndRefusesAShortfallAndALockedTier()
	{
		Town.Enter();
		NetData netData = Immortal<NetData>.instance;
		Town.Click("VillagePanel", "VillageMenu/HonorBtn");
		Town.Click("Pvp/PvpPanel", "ShopBtn");
		uint pearl = netData.userInfo.pearl;
		int units = netData.GetUnitDatas().Count;

		// Slot 2 costs more pearls than the account holds: the shortfall popup, no purchase.
		Town.Click("Pvp/PvpPanel", "Shop/Grid/Slot2");
		Town.Click("HonorShopInfoPanel", "BuyBtn");
		Assert.True(Town.Shown("Popup/PopupBase"));
		Town.Click("Popup/PopupBase", "OkBtn");
		Town.Click("HonorShopInfoPanel", "CancelBtn");
		// Slot 3 is locked below the first rank (the data account ranks first): it opens nothing.
		Town.Click("Pvp/PvpPanel", "Shop/Grid/Slot3");
		Assert.False(Town.Shown("HonorShopInfoPanel"));
		Assert.Equal(pearl, netData.userInfo.pearl);

		Town.Click("Pvp/PvpPanel", "Shop/Grid/Slot1");
		Town.Click("HonorShopInfoPanel", "BuyBtn");
		Town.Click("Popup/PopupPanel", "OkBtn");
		Assert.Equal(pearl - (uint)netData.HonorStoreList[0].product_cost, netData.userInfo.pearl);
		Assert.Equal(units + 1, netData.GetUnitDatas().Count);
		Assert.True(UIMgr.GetUI("Pvp/PvpPanel").transform.Find("Shop/Grid/Slot1/Center/SuccessPanel").gameObject.activeSelf);
		Town.Click("Pvp/PvpPanel", "CloseBtn");
	}
}
