using UnityEngine;

/// <summary>
/// Spawns npc UnitNum of the enemy team at this point for its group.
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

		GameObject npcObj = G_GameInfo.GameInfo.SpawnNpc((uint)UnitNum, eTeamType.Team2, Owner.groupNo, transform.position, transform.rotation);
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
