using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One side of a battle: the units made from a player's sync data, its leader and its friend
/// units that can be summoned for a while.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public int TeamID;
	public List<Pc> Units = new List<Pc>();
	public List<Pc> FriendUnits = new List<Pc>();
	public Unit Leader;

	// How long a summoned friend stays (seconds) and the wait between friend summons.
	public float Combat_Friend_Time;
	public float Combat_Friend_UnitRecall_CoolTime;

	private int friendSummoned;

	public void Init(PlayerSyncData data)
	{
		TeamID = data.TeamID;
		Combat_Friend_Time = LowDataMgr.GetConfigValue("Combat_Friend_Time") / 1000f;
		Combat_Friend_UnitRecall_CoolTime = LowDataMgr.GetConfigValue("Combat_Friend_UnitRecall_CoolTime") / 1000f;

		for (int i = 0; i < data.unitSyncDatas.Count; i++)
			Units.Add(CreatePc(data.unitSyncDatas[i], false));

		if (data.friendSyncDatas != null)
		{
			for (int i = 0; i < data.friendSyncDatas.Count; i++)
			{
				Pc friend = CreatePc(data.friendSyncDatas[i], true);
				friend.gameObject.SetActive(false);
				FriendUnits.Add(friend);
			}
		}

		if (Units.Count > 0)
		{
			Leader = Units[0];
			Leader.IsLeader = true;
		}
	}

	Pc CreatePc(UnitSyncData syncData, bool helper)
	{
		GameObject go = new GameObject("Pc_" + TeamID + "_" + syncData.LowID);
		go.transform.parent = transform;
		Pc pc = go.AddComponent<Pc>();
		pc.Owner = this;
		pc.IsHelper = helper;
		pc.Init(new object[] { -1, (byte)TeamID, syncData });
		return pc;
	}

	public Unit CurLeaderUnit()
	{
		return Leader;
	}

	public int AliveCount()
	{
		return Units.FindAll(unit => unit != null && !unit.IsDie).Count;
	}

	// Friends not yet summoned.
	public int SummonableCount()
	{
		return FriendUnits.Count - friendSummoned;
	}

	// Puts the next friend beside the leader for Combat_Friend_Time seconds.
	public bool SummonFriend()
	{
		if (SummonableCount() <= 0 || Leader == null || Leader.IsDie)
			return false;

		Pc friend = FriendUnits[friendSummoned++];
		friend.HelperParnetUnit = Leader;
		friend.gameObject.SetActive(true);
		StartCoroutine(SetUnitSpawnPos(Leader, friend, new Vector3[] { Leader.transform.right, -Leader.transform.right }, () => {
			friend.StaticState(false, 0.1f);
		}));
		StartCoroutine(FriendTimeOut(friend));
		return true;
	}

	IEnumerator FriendTimeOut(Pc friend)
	{
		yield return new WaitForSeconds(Combat_Friend_Time);
		if (friend != null)
			friend.gameObject.SetActive(false);
	}

	/// <summary>
	/// Places unit 2 units from the leader in the first of the look directions that lands on the
	/// nav mesh (on the leader's spot when none does), facing like the leader, then calls back.
	/// </summary>
	public IEnumerator SetUnitSpawnPos(Unit leader, Unit unit, Vector3[] look, Action callback)
	{
		Vector3 pos = leader.transform.position;
		if (look != null)
		{
			for (int i = 0; i < look.Length; i++)
			{
				NavMeshHit hit;
				if (NavMesh.SamplePosition(leader.transform.position + look[i] * 2f, out hit, 1f, NavMesh.AllAreas))
				{
					pos = hit.position;
					break;
				}
			}
		}

		unit.transform.position = pos;
		unit.transform.rotation = leader.transform.rotation;
		yield return null;

		if (callback != null)
			callback();
	}
}
