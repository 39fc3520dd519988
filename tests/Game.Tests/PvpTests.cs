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
		// The defence deck screen shows that deck in its slots; a tap on a deck unit takes it out, the save keeps the rest.
		Town.Click("Pvp/PvpPanel", "DeckBtn");
		Assert.Equal(Immortal<NetData>.instance.pvpDeffenseDeckInfo.pvp_pc_gsn_1, UIMgr.GetUI("DeffensePanel").transform.Find("DeffenseList/Deck/Slot0").GetComponent<DeffenseSlot>().unitGsn);
		Town.Click("DeffensePanel", "DeffenseList/ScrollView/Grid/UnitkeepInvenContent(Clone)");
		Town.Click("DeffensePanel", "SaveBtn");
		Assert.Equal(0u, Immortal<NetData>.instance.pvpDeffenseDeckInfo.pvp_pc_gsn_3);
		Assert.NotEqual(0u, Immortal<NetData>.instance.pvpDeffenseDeckInfo.pvp_pc_gsn_2);
		Assert.False(Town.Shown("DeffensePanel"));
		Town.Click("Pvp/PvpPanel", "MatchBtn");
		// The opponent is another account of the server: an earlier player with a defence deck first.
		string target = Immortal<NetData>.instance.pvpTargetInfo.target_nickname;
		Assert.NotEqual(Immortal<NetData>.instance.Nickname, target);
		uint honor = Immortal<NetData>.instance.Honor;
		int points = Immortal<NetData>.instance.pvpDeffenseDeckInfo.pvp_point;
		Town.Click("Pvp/PvpPanel", "StartBtn", 1);

		Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo is PVPGameInfo && G_GameInfo.GameInfo.GameLive, 600));
		PVPGameInfo game = (PVPGameInfo)G_GameInfo.GameInfo;
		Assert.NotEmpty(game.GetEnemyPlayerController().Units);
		Assert.NotNull(game.GetComponent<PvpAI>());

		Assert.True(PlayerLoop.RunUntil(() => Town.Shown("PvpResultPanel"), 20000));
		// The points and honor the result shows are those the server added, the opponent's too.
		Transform result = UIMgr.GetUI("PvpResultPanel").transform;
		Assert.Equal(points + Change(result), Immortal<NetData>.instance.pvpDeffenseDeckInfo.pvp_point);
		Assert.Equal(honor + uint.Parse(result.Find("HonorValueLabel").GetComponent<UILabel>().text.TrimStart('+')), Immortal<NetData>.instance.Honor);
		string theirs = result.Find("WinPointValueLabel_Lose").GetComponent<UILabel>().text.Split('(')[0];
		Town.Click("PvpResultPanel", "TownButton", 1);
		Town.Enter();
		Assert.Null(UIMgr.GetUI("PvpResultPanel"));
		bool ranked = false;
		Singleton<WebSender>.instance.P_PVP_MAIN((res) => ranked = true);
		Assert.True(PlayerLoop.RunUntil(() => ranked, 300));
		Assert.Equal(theirs, Immortal<NetData>.instance.pvpMainInfo.rankInfoList.Find(r => r.nickname == target).score.ToString());
	}

	// A lost challenge is listed with its revenge: a fight against that player whose result moves neither side's points.
	[Fact]
	public void ALostChallengesRevengeFightsThatPlayerForNoPoints()
	{
		Town.Enter();
		Town.Click("VillagePanel", "VillageMenu/PvpBtn");
		bool lost = false;
		Singleton<WebSender>.instance.P_PVP_MATCH(null, 0, false, (res) => Singleton<WebSender>.instance.P_PVP_END(false, 10f, (res2) => lost = true));
		Assert.True(PlayerLoop.RunUntil(() => lost, 300));
		string target = Immortal<NetData>.instance.pvpTargetInfo.target_nickname;
		Town.Click("Pvp/PvpPanel", "CloseBtn");
		Town.Click("VillagePanel", "VillageMenu/PvpBtn");
		Transform lobby = UIMgr.GetUI("Pvp/PvpPanel").transform;
		NetData.PvpMain info = Immortal<NetData>.instance.pvpMainInfo;
		Assert.StartsWith(info.my_rank + ". " + Immortal<NetData>.instance.Nickname + " ", lobby.Find("Ranking/Grid/Rank" + info.my_rank).GetComponent<UILabel>().text);
		Assert.Equal(target + " LOSE", lobby.Find("History/Grid/History1").GetComponent<UILabel>().text);
		int points = Immortal<NetData>.instance.pvpDeffenseDeckInfo.pvp_point;
		int theirs = info.rankInfoList.Find(r => r.nickname == target).score;

		Town.Click("Pvp/PvpPanel", "History/Grid/History1/RevengeBtn");
		Assert.Equal(target, lobby.Find("TargetNameLbl").GetComponent<UILabel>().text);
		Town.Click("Pvp/PvpPanel", "StartBtn", 1);
		Assert.True(PlayerLoop.RunUntil(() => Town.Shown("PvpResultPanel"), 20000));
		Transform result = UIMgr.GetUI("PvpResultPanel").transform;
		Assert.Equal(0, Change(result));
		Assert.Equal(theirs + "(", result.Find("WinPointValueLabel_Lose").GetComponent<UILabel>().text.Substring(0, theirs.ToString().Length + 1));
		Assert.Equal(points, Immortal<NetData>.instance.pvpDeffenseDeckInfo.pvp_point);
		Town.Click("PvpResultPanel", "TownButton", 1);
		Town.Enter();
		bool ranked = false;
		Singleton<WebSender>.instance.P_PVP_MAIN((res) => ranked = true);
		Assert.True(PlayerLoop.RunUntil(() => ranked, 300));
		Assert.Equal(theirs, Immortal<NetData>.instance.pvpMainInfo.rankInfoList.Find(r => r.nickname == target).score);
	}

	// The change of the player's points the result shows, e.g. -10 of "990(-10)".
	static int Change(Transform result)
	{
		return int.Parse(result.Find("WinPointValueLabel_Win").GetComponent<UILabel>().text.Split('(')[1].TrimEnd(')'));
	}

	// The first visit puts as many units in the challenge's defence deck as it holds, and only those carry its bit.
	[Fact]
	public void AFirstVisitMarksTheUnitsTheDefenceDeckHolds()
	{
		Town.Enter();
		bool summoned = false;
		Singleton<WebSender>.instance.P_BUILD_SUMMON(1, (res) => summoned = true);
		Assert.True(PlayerLoop.RunUntil(() => summoned, 300));
		Town.Click("VillagePanel", "VillageMenu/PvpBtn");
		Town.Click("Pvp/PvpPanel", "DeckBtn");
		int deck = UIMgr.GetUI("DeffensePanel").transform.Find("DeffenseList").GetComponent<DeffenseList>().Deck.Count;
		Assert.Equal(deck, System.Linq.Enumerable.Count(Immortal<NetData>.instance.GetUnitDatas().Values, u => (u.pc_position & (uint)InvenType.Defense) != 0));
		Town.Enter();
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
		// Three units attack the camp's one bot.
		Transform grid = UIMgr.GetUI("Guild/GuildAtkDeckSetPanel").transform.Find("DeckList/ScrollView/Grid");
		for (int i = 0; i < 3; i++)
			UICamera.Click(grid.GetChild(i).gameObject);
		Town.Click("Guild/GuildAtkDeckSetPanel", "DeckList/SaveBtn", 1);

		// The land's bot units defend the camp nobody holds.
		Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo is GuildMatchGameInfo && G_GameInfo.GameInfo.GameLive, 600));
		GuildMatchGameInfo game = (GuildMatchGameInfo)G_GameInfo.GameInfo;
		Assert.Equal(620u, game.GetEnemyPlayerController().Units[0].syncData.LowID);

		Assert.True(PlayerLoop.RunUntil(() => Town.Shown("Guild/GuildWarResultPanel"), 20000));
		Transform labels = UIMgr.GetUI("Guild/GuildWarResultPanel").transform.Find("Labels");
		Assert.Equal("NPC", labels.Find("t_nameLbl").GetComponent<UILabel>().text);
		// Wiping the camp's defender wins its last round, and with it the match.
		Assert.Equal(0, game.GetEnemyPlayerController().AliveCount());
		Assert.Equal("WIN", labels.Find("m_resultLbl").GetComponent<UILabel>().text);
		Assert.Equal(Immortal<NetData>.instance.Nickname, labels.Find("m_nameLbl").GetComponent<UILabel>().text);

		Town.Click("Guild/GuildWarResultPanel", "GoTownBtn");
		Town.DeleteGuild();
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
		int points = Immortal<NetData>.instance.arenaDeffenseDeckInfo.arena_point;
		Town.Click("Pvp/PvpPanel", "StartBtn", 1);

		Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo is TeamPvpGameInfo && G_GameInfo.GameInfo.GameLive, 600));
		TeamPvpGameInfo game = (TeamPvpGameInfo)G_GameInfo.GameInfo;
		// Only each side's first unit is on the field at the start.
		Assert.False(game.GetEnemyPlayerController().Units[1].gameObject.activeSelf);
		Assert.Equal(Immortal<NetData>.instance.arenaTargetInfo.target_nickname, UIMgr.GetUI("TeamPvpHudPanel").GetComponent<TeamPvpHudPanel>().targetNameLbl.text);

		Assert.True(PlayerLoop.RunUntil(() => Town.Shown("PvpResultPanel"), 20000));
		// The player's units fight too: the opponent's took damage; the HUD is gone under the result.
		Assert.Contains(game.GetEnemyPlayerController().Units, u => u.CharInfo.Hp < u.CharInfo.MaxHp);
		Assert.False(Town.Shown("TeamPvpHudPanel"));
		Assert.Equal(points + Change(UIMgr.GetUI("PvpResultPanel").transform), Immortal<NetData>.instance.arenaDeffenseDeckInfo.arena_point);
		string result = UIMgr.GetUI("PvpResultPanel").transform.Find("MyResultLabel").GetComponent<UILabel>().text;
		// The result's next opens the lobby in the fight's scene, which lists the fight; its close goes to town.
		Town.Click("PvpResultPanel", "NextButton");
		Assert.Equal(Immortal<NetData>.instance.arenaTargetInfo.target_nickname + " " + result, UIMgr.GetUI("Pvp/PvpPanel").transform.Find("History/Grid/History1").GetComponent<UILabel>().text);
		Town.Click("Pvp/PvpPanel", "CloseBtn", 1);
		Town.Back();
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
		// Arden's nature beats Lyra's poison: the advantage changes the damage Lyra would take from one of her own element.
		Unit arden = game.GetPlayerController().Units[0], lyra = game.GetEnemyPlayerController().Units[0];
		Assert.NotEqual(GK_DamageCalculator.CalcDamage(lyra, lyra, 100f, false, eAttackType.Range), GK_DamageCalculator.CalcDamage(arden, lyra, 100f, false, eAttackType.Range));

		Assert.True(PlayerLoop.RunUntil(() => Town.Shown("Sparring/SparringResultPanel"), 20000));
		Town.Click("Sparring/SparringResultPanel", "TownBtn", 1);
		Town.Enter();
	}
}
