using System.Collections.Generic;
using UnityEngine;
using static NetData;

/// <summary>
/// PvP state (PLAY_PVP), entered from town once the battle has started on the server. It loads the
/// PvP scene and map and creates the battle of PVPGameInfo.PvpType (TeamPvpGameInfo for the arena,
/// or the guild war's round battle when GuildMatch is set): the player's attack deck against the opponent's deck the server sent.
/// </summary>
public class PVPGameState : SceneStateBase
{
	public static bool IsMapLoad = false;

	// Set by the guild war's attack: the next battle is GuildMatchGameInfo's.
	public static bool GuildMatch;

	const string SceneName = "PVP";
	const string MapName = "PVP_Map_01";

	public override void OnEnter(System.Action callback)
	{
		Immortal<SceneManager>.instance.ShowLoadingTipPanel(true, () =>
		{
			base.OnEnter(callback);

			LoadLevelAsync(SceneName, null);
		});
	}

	// The battle's screens (HUD, result) close when it is left.
	public override void OnExit(System.Action callback)
	{
		GuildMatch = false;
		UIMgr.ClearAll();
		base.OnExit(callback);
	}

	void OnLevelWasLoaded(int level)
	{
		if (!enabled || Application.loadedLevelName != SceneName)
			return;

		IsMapLoad = false;
		Immortal<InGameMapMgr>.instance.LoadMap(MapName, 31, string.Empty, obj =>
		{
			IsMapLoad = true;
		}, false);

		// The town's screens close; the battle opens its own.
		UIMgr.ClearAll();
		SceneSetting();
		InitGame();
	}

	void InitGame()
	{
		SetupMainCamera(true, GAME_MODE.PVP);
		NetData netData = Immortal<NetData>.instance;

		if (GuildMatch)
		{
			GuildMatchGameInfo guildInfo = new GameObject("GuildMatchGameInfo").AddComponent<GuildMatchGameInfo>();
			guildInfo.SetPlayerData(MySyncData(netData.GuildDeckList));
			GuildDeckInfo target = netData.guildTargetDeffenseDeckInfo ?? new GuildDeckInfo();
			guildInfo.AddEnemyData(TargetSyncData(NetData.GW_CamperName, new uint[] { target.guild_pc_gsn_1, target.guild_pc_gsn_2, target.guild_pc_gsn_3, target.guild_pc_gsn_4,
				target.guild_pc_gsn_5, target.guild_pc_gsn_6, target.guild_pc_gsn_7, target.guild_pc_gsn_8, target.guild_pc_gsn_9 }));
			return;
		}

		if (PVPGameInfo.PvpType == ePVPTYPE.TeamPvp)
		{
			TeamPvpGameInfo teamInfo = new GameObject("TeamPvpGameInfo").AddComponent<TeamPvpGameInfo>();
			teamInfo.SetPlayerData(MySyncData(netData.arenaDeckList));
			ArenaDeckInfo arena = netData.arenaTargetDeffenseDeckInfo;
			teamInfo.AddEnemyData(TargetSyncData(netData.arenaTargetInfo.target_nickname, new uint[] { arena.arena_pc_gsn_1, arena.arena_pc_gsn_2, arena.arena_pc_gsn_3, arena.arena_pc_gsn_4, arena.arena_pc_gsn_5 }));
			return;
		}

		// The honor battle: the honor deck against the opponent's units the match sent.
		if (PVPGameInfo.PvpType == ePVPTYPE.HallofFame)
		{
			HallofFameGameInfo fame = new GameObject("HallofFameGameInfo").AddComponent<HallofFameGameInfo>();
			fame.SetPlayerData(MySyncData(netData.honorDeckList));
			fame.AddEnemyData(TargetSyncData(netData.targetHonorInfo.nickname, netData.targetHonorInfo.target_pcs.ConvertAll(pc => pc.pc_gsn).ToArray()));
			return;
		}

		// Sparring: two of the player's own units, one a side.
		if (PVPGameInfo.PvpType == ePVPTYPE.SPARRING)
		{
			PVPGameInfo sparring = new GameObject("PVPGameInfo").AddComponent<PVPGameInfo>();
			sparring.SetPlayerData(MySyncData(new List<uint> { SparringPanel.MyUnitGsn }));
			netData.SetSyncData(1, new uint[] { SparringPanel.TargetUnitGsn });
			sparring.AddEnemyData(netData.PlayerSyncData);
			return;
		}

		// The mine battles attack with the quarry's deck, the challenge with the PvP deck.
		bool mine = PVPGameInfo.PvpType == ePVPTYPE.MINE || PVPGameInfo.PvpType == ePVPTYPE.MINE_MATCH;
		PVPGameInfo gameInfo = new GameObject("PVPGameInfo").AddComponent<PVPGameInfo>();
		gameInfo.SetPlayerData(MySyncData(mine ? netData.QuarryDeckList : netData.pvpDeckList));

		PVPDeckInfo deck = netData.pvpTargetDeffenseDeckInfo;
		gameInfo.AddEnemyData(TargetSyncData(netData.pvpTargetInfo.target_nickname, new uint[] { deck.pvp_pc_gsn_1, deck.pvp_pc_gsn_2, deck.pvp_pc_gsn_3, deck.pvp_pc_gsn_4, deck.pvp_pc_gsn_5 }));

		// The opponent of a challenge dodges by the PvP AI.
		if (PVPGameInfo.PvpType == ePVPTYPE.TRAINING)
			gameInfo.gameObject.AddComponent<PvpAI>();
	}

	static PlayerSyncData MySyncData(List<uint> deck)
	{
		Immortal<NetData>.instance.PlayerSyncData = null;
		Immortal<NetData>.instance.SetSyncData(0, deck.FindAll(gsn => gsn != 0).ToArray());
		return Immortal<NetData>.instance.PlayerSyncData;
	}

	// Team 1: the opponent's units the server sent (NetData's target units), in deck order.
	static PlayerSyncData TargetSyncData(string nickname, uint[] gsns)
	{
		NetData netData = Immortal<NetData>.instance;
		PlayerSyncData data = new PlayerSyncData();
		data.Init(1, nickname);
		byte slot = 0;
		foreach (uint gsn in gsns)
		{
			UnitData unit = gsn == 0 ? null : netData.GetTargetUnitData(gsn);
			if (unit == null)
				continue;
			data.SetUnit(1, data.Nickname, slot, gsn, unit.pc_id, unit.star_grade, unit.pc_exp, unit.pc_awaken_type, (byte)unit.pc_transcend_grade, GK_StatGenerator.GenerateTotalStats(gsn, 1));
			slot++;
		}
		return data;
	}
}
