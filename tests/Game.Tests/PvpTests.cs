using UnityEngine;
using Xunit;

// PvP and the quarry: a battle started from town runs in the PvP state against an opponent of the server's
// accounts until one side falls, the result is sent and shown; then the town comes back.
[Collection("engine")]
public class PvpTests
{
	[Fact]
	public void AChallengeFromTownIsFoughtSentShownAndLeftForTown()
	{
		Town.Enter();
		Town.Click("VillagePanel", "VillageMenu/PvpBtn");
		// The first visit registers the defence deck, so the player is ranked.
		Assert.NotEqual(0u, Immortal<NetData>.instance.pvpDeffenseDeckInfo.pvp_pc_gsn_1);
		Assert.Equal(1000, Immortal<NetData>.instance.pvpDeffenseDeckInfo.pvp_point);
		// The defence deck screen shows that deck in its slots.
		Town.Click("Pvp/PvpPanel", "DeckBtn");
		Assert.Equal(Immortal<NetData>.instance.pvpDeffenseDeckInfo.pvp_pc_gsn_1, UIMgr.GetUI("DeffensePanel").transform.Find("DeffenseList/Deck/Slot0").GetComponent<DeffenseSlot>().unitGsn);
		Town.Click("DeffensePanel", "CloseBtn");
		Town.Click("Pvp/PvpPanel", "MatchBtn");
		Assert.Equal("Arden", Immortal<NetData>.instance.pvpTargetInfo.target_nickname);
		Town.Click("Pvp/PvpPanel", "StartBtn", 1);

		Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo is PVPGameInfo && G_GameInfo.GameInfo.GameLive, 600));
		PVPGameInfo game = (PVPGameInfo)G_GameInfo.GameInfo;
		Assert.NotEmpty(game.GetEnemyPlayerController().Units);
		Assert.NotNull(game.GetComponent<PvpAI>());

		Assert.True(PlayerLoop.RunUntil(() => Town.Shown("PvpResultPanel"), 20000));
		string mine = UIMgr.GetUI("PvpResultPanel").transform.Find("MyResultLabel").GetComponent<UILabel>().text;
		Assert.Equal(mine == "WIN" ? 1020 : 980, Immortal<NetData>.instance.pvpDeffenseDeckInfo.pvp_point);

		Town.Click("PvpResultPanel", "TownButton", 1);
		Town.Enter();
		Assert.Null(UIMgr.GetUI("PvpResultPanel"));
	}

	[Fact]
	public void AGuildWarAttackOnABotCampIsFoughtInRoundsAndShownWithTheCamper()
	{
		Town.Enter();
		bool made = false;
		Singleton<WebSender>.instance.P_GUILD_MAKE("Ironhold", 0, 1, string.Empty, string.Empty, (res) => made = (string)res["ecode"] == "0");
		Assert.True(PlayerLoop.RunUntil(() => made, 300));
		Town.Click("VillagePanel", "VillageMenu/GuildBtn");
		Town.Click("Guild/MyGuildPanel", "InfoMenu/GuildWar");
		Town.Click("Guild/GuildWarPanel", "Areas/Page1/Area1");
		Town.Click("Guild/GuildWarCampsPanel", "Camps/Page1/Camp2");
		Town.Click("Guild/GuildAtkDeckSetPanel", "DeckList/ScrollView/Grid/Slot(Clone)");
		Town.Click("Guild/GuildAtkDeckSetPanel", "DeckList/SaveBtn", 1);

		// The land's bot units defend the camp nobody holds.
		Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo is GuildMatchGameInfo && G_GameInfo.GameInfo.GameLive, 600));
		GuildMatchGameInfo game = (GuildMatchGameInfo)G_GameInfo.GameInfo;
		Assert.Equal(620u, game.GetEnemyPlayerController().Units[0].syncData.LowID);

		Assert.True(PlayerLoop.RunUntil(() => Town.Shown("Guild/GuildWarResultPanel"), 20000));
		Transform labels = UIMgr.GetUI("Guild/GuildWarResultPanel").transform.Find("Labels");
		Assert.Equal("NPC", labels.Find("t_nameLbl").GetComponent<UILabel>().text);
		Assert.Equal(Immortal<NetData>.instance.Nickname, labels.Find("m_nameLbl").GetComponent<UILabel>().text);

		Town.Click("Guild/GuildWarResultPanel", "GoTownBtn");
		bool deleted = false;
		Singleton<WebSender>.instance.P_GUILD_DELETE((res) => deleted = true);
		Assert.True(PlayerLoop.RunUntil(() => deleted, 300));
		// The next guest starts without this attack deck.
		Immortal<NetData>.instance.GuildDeckList.Clear();
		Town.Enter();
	}

	[Fact]
	public void AnArenaBattleSpawnsTheTeamsInTurnAndEndsInTheResult()
	{
		Town.Enter();
		Town.Click("VillagePanel", "VillageMenu/ArenaBtn");
		Assert.NotEqual(0u, Immortal<NetData>.instance.arenaDeffenseDeckInfo.arena_pc_gsn_1);
		Town.Click("Pvp/PvpPanel", "MatchBtn");
		Town.Click("Pvp/PvpPanel", "StartBtn", 1);

		Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo is TeamPvpGameInfo && G_GameInfo.GameInfo.GameLive, 600));
		TeamPvpGameInfo game = (TeamPvpGameInfo)G_GameInfo.GameInfo;
		// Only each side's first unit is on the field at the start.
		Assert.False(game.GetEnemyPlayerController().Units[1].gameObject.activeSelf);
		Assert.Equal("Arden", UIMgr.GetUI("TeamPvpHudPanel").GetComponent<TeamPvpHudPanel>().targetNameLbl.text);

		Assert.True(PlayerLoop.RunUntil(() => Town.Shown("PvpResultPanel"), 20000));
		string mine = UIMgr.GetUI("PvpResultPanel").transform.Find("MyResultLabel").GetComponent<UILabel>().text;
		Assert.Equal(mine == "WIN" ? 1020 : 980, Immortal<NetData>.instance.arenaDeffenseDeckInfo.arena_point);
		Town.Click("PvpResultPanel", "TownButton", 1);
		Town.Enter();
	}

	[Fact]
	public void SparringRefusesAnEmptyCardThenFightsTwoOwnUnitsToTheResult()
	{
		Town.Enter();
		Town.Click("VillagePanel", "VillageMenu/SparringBtn");
		Town.Click("Sparring/SparringPanel", "StartBtn");
		Assert.Equal("전투를 시작할 유닛을 선택해주세요.", UIMgr.GetUI("Popup/PopupBase").GetComponent<Popupbase>().MsgLbl.text);
		UIMgr.Close("Popup/PopupBase");

		Town.Click("Sparring/SparringPanel", "UnitGrid/Unit1");
		Town.Click("Sparring/SparringPanel", "UnitGrid/Unit2");
		Town.Click("Sparring/SparringPanel", "StartBtn", 1);
		Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo is PVPGameInfo && G_GameInfo.GameInfo.GameLive, 600));
		PVPGameInfo game = (PVPGameInfo)G_GameInfo.GameInfo;
		// Both sides are the player's own units.
		Assert.Equal(2u, game.GetEnemyPlayerController().Units[0].syncData.Gsn);
		Assert.Equal(1u, game.GetPlayerController().Units[0].syncData.Gsn);

		Assert.True(PlayerLoop.RunUntil(() => Town.Shown("Sparring/SparringResultPanel"), 20000));
		Town.Click("Sparring/SparringResultPanel", "TownBtn", 1);
		Town.Enter();
	}
}
