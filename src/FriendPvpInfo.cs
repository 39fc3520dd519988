/*
 * Stores an opponent's units, buildings and items, then builds a defense deck from the opponent's
 * unit list and keeps it as the current PvP target deck.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendPvpInfo : ProtocolModel 
{
	List<NetData.ItemData>   target_items;
	List<NetData.BuildInfo>  target_builds;
	List<NetData.UnitData>   target_pcs;
	
	public FriendPvpInfo()
	{
	}
		
	public override void ReceiveProcess(string request)
	{
		Immortal<NetData>.instance.SetTargetUnitData( target_pcs, target_builds, target_items );

		NetData.PVPDeckInfo info = new NetData.PVPDeckInfo();
		// Units map by position to slots 1 to 5, and units past the fifth are ignored. With three
		// units, only slots 1 to 3 are filled and the rest keep their PVPDeckInfo defaults.
		for( int i = 0 ; i < target_pcs.Count; i++ )
		{
			if( i == 0 )			
				info.pvp_pc_gsn_1 = target_pcs[i].pc_gsn;			
			else if( i == 1)
				info.pvp_pc_gsn_2 = target_pcs[i].pc_gsn;
			else if( i == 2)
				info.pvp_pc_gsn_3 = target_pcs[i].pc_gsn;
			else if( i == 3)
				info.pvp_pc_gsn_4 = target_pcs[i].pc_gsn;
			else if( i == 4)
				info.pvp_pc_gsn_5 = target_pcs[i].pc_gsn;
		}

		// Replaces any previously stored target deck.
		Immortal<NetData>.instance.pvpTargetDeffenseDeckInfo = info;
	}
}
