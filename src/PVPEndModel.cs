/*
 * Ends a PvP match. User info is set and OnUpdateAssets is raised, then the own PvP defense deck
 * is set. A non-empty target_user_key becomes UIHelper.SelectFriendUserKey, and an empty one
 * leaves it unchanged.
 */
using UnityEngine;
using System;
using static NetData;

public class PVPEndModel:ProtocolModel
{
	private PVPDeckInfo user_pvp = null;
	private UserInfo user_main_info = null;
	private string target_user_key;
	
	public override void ReceiveProcess (string request)
	{
		Immortal<NetData>.instance.userInfo.Set(user_main_info, false);
		Singleton<EventListner>.instance.TriggerEvent("OnUpdateAssets");
		
		Immortal<NetData>.instance.pvpDeffenseDeckInfo.Set(user_pvp);

		if(!String.IsNullOrEmpty(target_user_key)) {
			UIHelper.SelectFriendUserKey = target_user_key;
		}
	}
}
