/*
 * Rebuilds the infinite tower main data. It empties the three stored lists, then hands Set a new
 * InfiniteMainInfo holding the received normal and hard rank lists, the tower entries and the
 * player's normal and hard rank.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteMainModel : ProtocolModel 
{
	List<NetData.InfiniteRankInfo> normal_ranks;
	List<NetData.InfiniteRankInfo> hard_ranks;
	uint normal_rank;
	uint hard_rank;

	List<NetData.InfiniteInfo>    user_infinitytower;
	
	public InfiniteMainModel()
	{
	}
	
	public override void ReceiveProcess(string request)
	{
		// Clear empties the list objects themselves, so any other code holding references to them
		// sees them empty.
		Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList.Clear();
		Immortal<NetData>.instance.infiniteMainInfo.normalrankInfoList.Clear();
		Immortal<NetData>.instance.infiniteMainInfo.hardrankInfoList.Clear();

		NetData.InfiniteMainInfo info = new NetData.InfiniteMainInfo();
		info.normalrankInfoList = normal_ranks;
		info.hardrankInfoList = hard_ranks;
		info.infiniteInfoList = user_infinitytower;
		info.normal_rank = normal_rank;
		info.hard_rank = hard_rank;

		Immortal<NetData>.instance.infiniteMainInfo.Set( info );		
	}
}
