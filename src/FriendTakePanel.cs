using UnityEngine;
using System.Collections.Generic;
using TinyJSON;

/// <summary>
/// Picks the friend whose hero helps in a stage, then starts it. Opened with the ready state, the
/// stage id and the bought buff ids; lists NetData.FriendTakeList as fetched from the server.
/// </summary>
public class FriendTakePanel : UIBasePanel
{
	public UIGrid Grid;
	public GameObject FriendPrefab;
	public GameObject NoFriendBtn;
	public GameObject CloseBtn;

	ReadyPanel.eReadyState curState;
	uint stageId;
	List<uint> buffIds;

	public override void Init()
	{
		base.Init();

		FriendPrefab.SetActive(false);

		UIEventListener.Get(NoFriendBtn).onClick = (sender) =>
		{
			StartGame(curState, stageId, string.Empty, buffIds);
		};

		UIEventListener.Get(CloseBtn).onClick = (sender) =>
		{
			Close();
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		curState = (ReadyPanel.eReadyState)parameters[0];
		stageId = (uint)parameters[1];
		buffIds = (List<uint>)parameters[2];

		Singleton<WebSender>.instance.P_FRIEND_TAKES(0, (Variant response) =>
		{
			if ((string)response["ecode"] != "0")
				return;

			SetList();
		});
	}

	void SetList()
	{
		Grid.transform.DestroyChildren(true);

		List<NetData.FriendTakeData> friends = Immortal<NetData>.instance.FriendTakeList;
		for (int i = 0; i < friends.Count; i++)
		{
			NetData.FriendTakeData friend = friends[i];

			GameObject row = Instantiate(FriendPrefab) as GameObject;
			row.transform.parent = Grid.transform;
			row.transform.localScale = Vector3.one;
			row.name = friend.userkey;
			row.SetActive(true);
			Find<UILabel>(row.transform, "Name").text = friend.nickname;

			UIEventListener.Get(row).onClick = (sender) =>
			{
				StartGame(curState, stageId, friend.userkey, buffIds);
			};
		}
		Grid.Reposition();
	}

	/// <summary>
	/// Sends the stage start with the equipped heroes (up to the stage's limit), the buffs and the
	/// helping friend, then leaves for the stage.
	/// </summary>
	public static void StartGame(ReadyPanel.eReadyState state, uint stageid, string friendUserKey, List<uint> buffIdx)
	{
		StageLowData.DataInfo stage = LowDataMgr.GetStage(stageid);

		List<uint> pcGsnList = new List<uint>();
		for (int i = 0; i < stage.unitLimitNum; ++i)
		{
			if (DataManager.GetEquipedUnits()[i] != 0)
				pcGsnList.Add(DataManager.GetEquipedUnits()[i]);
		}

		NetData.HotTimeMainData hotTime = Immortal<NetData>.instance.hot_time_ver;
		int hotTimeVer = hotTime != null ? (int)hotTime.hot_time_id : 0;

		Immortal<UIMgr>.instance.UICamera.enabled = false;
		Singleton<WebSender>.instance.P_PLAY_STAGE_START(stageid, pcGsnList, buffIdx, friendUserKey, hotTimeVer, new int[] { 0 }, (Variant response) =>
		{
			Immortal<UIMgr>.instance.UICamera.enabled = true;
			if ((string)response["ecode"] != "0")
				return;

			// GO_MAP from town enters the stage's map.
			SingleGameState.lastSelectStageId = stageid;
			Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_MAP);
		});
	}
}
