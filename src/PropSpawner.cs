/*
 * Places one prop on behalf of a spawn group. Spawn asks the global game info to create the prop
 * at this transform's position and rotation, then links the prop back to this spawner. SendEvent
 * reports spawned or dead events to the owning group. Owner must be set before Spawn, which reads
 * its group number.
 */
using UnityEngine;
using static NetData;

public class PropSpawner : MonoBehaviour, ISpawner
{
	public int propId = 0;
	public eTeamType teamType = eTeamType.Team2;
	
	public SpawnGroup Owner
	{
		get;
		set;
	}
	
	void Start()
	{
		transform.DestroyChildren(false);
	}
	
	public void Preload()
	{
	}
	
	public void Spawn()
	{
		if(G_GameInfo.GameInfo != null)
		{
			GameObject propObj = G_GameInfo.GameInfo.SpawnProp((uint)propId, teamType, Owner.groupNo, transform.position, transform.rotation);
			
			Prop prop = propObj.GetComponent<Prop>();
			prop.spawnner = this;
		}
	}
	
	public void SendEvent(int evtType)
	{
		switch((SpawnGroup.eEvent)evtType)
		{
			case SpawnGroup.eEvent.Spawned:
				// Spawned messages leave eventType at its default; only the Dead case sets it.
				Owner.SendMessage("OnEvent", new SpawnEventArgs()
				{
					sender = Owner,
				});
				break;
			
			case SpawnGroup.eEvent.Dead:
				Owner.SendMessage("OnEvent", new SpawnEventArgs()
				{
					sender = Owner,
					eventType = SpawnGroup.eEvent.Dead,
				});
				break;
		}
	}
}
