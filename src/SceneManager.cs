using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the game's scene states (login, town, the game modes) as components on its own GameObject,
/// moving between them on scene actions. Also counts the busy indicators.
/// </summary>
public class SceneManager : Immortal<SceneManager>
{
	public enum eLoadingTipType
	{
		NONE,
		TOWN,
		SECRET_RAID,
	}

	/// <summary>
	/// True from a lobby action until its follow-up has run in town. The town keeps the loading
	/// tip up meanwhile; the follow-up hides it.
	/// </summary>
	public static bool LobbyActionEventCheck = false;

	SceneStateBase curState;

	int indicatorCount;
	public int IndicatorCount { get { return indicatorCount; } }

	public AtlasMgr AtlasMgr { get { return Immortal<AtlasMgr>.instance; } }

	protected override void Init()
	{
		AddState<LoginState>();
		AddState<TownState>();
		AddState<WorldBossGameState>();
		AddState<RaidGameState>();
		AddState<InfiniteGameState>();
		AddState<GameReadyState>();
		AddState<SingleGameState>();
		AddState<PVPGameState>();
	}

	void AddState<T>() where T : SceneStateBase
	{
		T state = gameObject.AddComponent<T>();
		state.parent = this;
		state.enabled = false;
	}

	public T GetState<T>() where T : SceneStateBase
	{
		return GetComponent<T>();
	}

	public void ActionEvent(_ACTION action)
	{
		if (action == _ACTION.GO_FRIEND_TOWN)
		{
			GoFriendTown();
			return;
		}

		SceneStateBase next = NextState(action);
		if (next == null)
		{
			Debug.Log("SceneManager: " + action + " is not available yet");
			return;
		}

		// The new state is entered once the old one has finished leaving.
		if (curState == null)
		{
			curState = next;
			next.OnEnter(null);
			return;
		}

		curState.OnExit(() =>
		{
			curState = next;
			next.OnEnter(null);
		});
	}

	SceneStateBase NextState(_ACTION action)
	{
		switch (action)
		{
		case _ACTION.GO_LOGIN:
			return GetState<LoginState>();
		case _ACTION.GO_TOWN:
		case _ACTION.GO_NEXT:
			// GO_NEXT is the result screens' way back to town.
			return GetState<TownState>();
		case _ACTION.GO_MAP:
			// Sent from town once the stage has started: the stage's map.
			return GetState<SingleGameState>();
		case _ACTION.PLAY_PVP:
			return GetState<PVPGameState>();
		case _ACTION.PLAY_WORLDBOSS:
			// Sent again from inside the world boss, it goes round through GameReadyState.
			if (curState is WorldBossGameState)
				return GetState<GameReadyState>();
			return GetState<WorldBossGameState>();
		case _ACTION.PLAY_RAID:
			if (curState is RaidGameState)
				return GetState<GameReadyState>();
			return GetState<RaidGameState>();
		case _ACTION.PLAY_INFINITE:
			if (curState is InfiniteGameState)
				return GetState<GameReadyState>();
			return GetState<InfiniteGameState>();
		}

		return null;
	}

	// A friend's town is this town with the friend's buildings: the visit's reply (FriendVisitModel)
	// fills friendVisitInfo, the town's screen shows the friend and the buildings are built from it.
	void GoFriendTown()
	{
		Singleton<WebSender>.instance.P_FRIEND_VISIT(UIHelper.SelectFriendUserKey, (response) =>
		{
			if ((string)response["ecode"] != "0")
				return;

			UIMgr.Open("VillagePanel", VillagePanel.eVillage.FriendMenu);
			Singleton<StructureMgr, StructureBase>.instance.FriendInfoBuild(Immortal<NetData>.instance.friendVisitInfo.accountInfo.account_exp);
		});
	}

	/// <summary>
	/// Goes to town, then runs the follow-up there (from the screen of the given mode).
	/// </summary>
	public void LobbyActionEvent(_STATE state, _ACTION action, uint value = 0)
	{
		LobbyActionEventCheck = true;
		ActionEvent(_ACTION.GO_TOWN);
		StartCoroutine(LobbyActionUpdate(state, action));
	}

	IEnumerator LobbyActionUpdate(_STATE state, _ACTION action)
	{
		// IsUILoad drops when the town is entered and comes back once its panels are ready.
		while (TownState.IsUILoad)
			yield return null;

		while (!TownState.TownActive || !TownState.IsUILoad || !Singleton<StructureMgr, StructureBase>.instance.IsLoadSuccess)
			yield return null;

		LobbyActionEventCheck = false;
		ShowLoadingTipPanel(false);

		switch (action)
		{
		case _ACTION.GO_TOWN:
			break;
		case _ACTION.GO_MAP:
			if (state == _STATE.RAID_GAME)
				UIMgr.Open("Raid/RaidPanel", Immortal<NetData>.instance.curRaidType, false);
			else
				UIMgr.Open("MapSelectPanel");
			break;
		case _ACTION.GO_RETRY:
			// The revive panel's retry: the ready screen of the stage (or tower floor) again.
			if (state == _STATE.SINGLE_GAME)
				UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.Single, SingleGameState.lastSelectStageId);
			else if (state == _STATE.INFINITE_GAME)
				UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.InfiniteTop, InfiniteGameState.curStageLowData.id, InfiniteTopPanel.levelType);
			else
				ActionEvent(action);
			break;
		case _ACTION.GO_MINE:
			UIMgr.GoToQuarry();
			break;
		case _ACTION.GO_MINE_PVP:
			UIMgr.GoToMineStart();
			break;
		case _ACTION.GO_GUILDWAR:
			UIMgr.Open("Guild/GuildWarPanel");
			break;
		case _ACTION.GO_GUILDCAMP:
			UIMgr.Open("Guild/GuildWarCampsPanel", NetData.GW_LandInfo, NetData.GW_DefLandData);
			break;
		default:
			ActionEvent(action);
			break;
		}
	}

	// Counts the requests that hold the screen busy; no icon is drawn, so showIcon is not read.
	public void AddIndicator(bool showIcon = true)
	{
		++indicatorCount;
	}

	public void RemoveIndicator()
	{
		--indicatorCount;
	}

	/// <summary>
	/// There is no loading tip view, so nothing is shown; callback runs at once. Hiding it ends a
	/// scene change, so the UI camera the start screens turned off takes input again.
	/// </summary>
	public void ShowLoadingTipPanel(bool show, System.Action callback = null, eLoadingTipType type = eLoadingTipType.NONE)
	{
		if (!show)
			Immortal<UIMgr>.instance.UICamera.enabled = true;
		if (callback != null)
			callback();
	}
}
