/*
 * Replaces the stored friend PvP history with the received list. It raises the new-history flag
 * when any received entry has a userkey not already stored, then saves the list to a JSON file
 * named after the player's nickname.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendPvpHistory : ProtocolModel 
{
	List<NetData.FriendPvpvData> showdown_arr;

	public FriendPvpHistory()
	{
	}
	
	public override void ReceiveProcess(string request)
	{	
		// With no received list, the stored history, the flag and the saved file are all left as
		// they were.
		if(showdown_arr == null)
			return;
		for( int i = 0; i < showdown_arr.Count; i++)
		{
			// For example, stored keys {A, B} and received {B, C} give no match for C, so the flag
			// is set. The flag is only ever set here, never cleared.
			if(Immortal<NetData>.instance.FriendPvpHistorys.Find( (NetData.FriendPvpvData data) => data.userkey == showdown_arr[i].userkey) == null)
			{
				Immortal<NetData>.instance.NewFirendPvpHistory = true;
				break;
			}
		}

		// The comparison above must run before this Clear. Otherwise every received entry would
		// look new.
		Immortal<NetData>.instance.FriendPvpHistorys.Clear();
		for( int i = 0; i < showdown_arr.Count; i++)
		{
			Immortal<NetData>.instance.FriendPvpHistorys.Add(showdown_arr[i]);
		}

		Singleton<JsonLoader>.instance.SaveJsonFile(string.Format("/{0}_{1}", Immortal<NetData>.instance.Nickname,  "FriendPvpHistory.json"), TinyJSON.JSON.Dump(Immortal<NetData>.instance.FriendPvpHistorys, false));
	}
}
