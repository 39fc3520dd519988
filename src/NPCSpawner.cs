using UnityEngine;

/// <summary>
/// Spawns npc UnitNum of the enemy team at this point for its group; on a tower floor UnitNum is
/// the slot whose unit the floor's posting names.
/// </summary>
public class NPCSpawner : MonoBehaviour, ISpawner
{
	public int UnitNum;

	public SpawnGroup Owner
	{
		get;
		set;
	}

	public void Preload()
	{
	}

	public void Spawn()
	{
		if (G_GameInfo.GameInfo == null)
			return;

		uint npcId = (uint)UnitNum;
		// A tower floor's posting names the unit of each slot (UnitNum) of its groups.
		if (G_GameInfo.GameMode == GAME_MODE.INFINITE)
		{
			InfiniteLowData.PostingInfo posting = LowDataMgr.GetInfinitePosting(InfiniteGameState.curStageLowData.id, (uint)Owner.groupNo, (uint)UnitNum);
			if (posting == null)
				return;
			npcId = posting.unitId;
		}

		GameObject npcObj = G_GameInfo.GameInfo.SpawnNpc(npcId, eTeamType.Team2, Owner.groupNo, transform.position, transform.rotation);
		npcObj.GetComponent<Npc>().spawnner = this;
		SendEvent((int)SpawnGroup.eEvent.Spawned);
	}

	public void SendEvent(int evtType)
	{
		SpawnEventArgs args = new SpawnEventArgs();
		args.sender = Owner;
		args.eventType = (SpawnGroup.eEvent)evtType;
		Owner.SendMessage("OnEvent", args);
	}
}
