/*
 * Updates the NetData singleton's own-guild data. Attendance sets the guild data when some is
 * received. Ranking replaces the other-guild list only when one arrives, and always stores
 * my_rank.
 */
using UnityEngine;
using System.Collections.Generic;


public class GuildAttendModel : ProtocolModel 
{
	NetData.GuildData guild = null;

	public override void ReceiveProcess(string request) 
	{
		if (guild != null){
			Immortal<NetData>.instance.MyGuildInfoData.guildData.Set(guild);
		}
	}
}


public class GuildRankModel : ProtocolModel 
{
	public List<NetData.GuildData> guilds;
	public int my_rank;
	
	public override void ReceiveProcess(string request) 
	{
		// 기존 길드리스트 초기화
		if(guilds != null)
			Immortal<NetData>.instance.ListOtherGuild = guilds;
		
		Immortal<NetData>.instance.MyGuildInfoData.MyRank = my_rank;
	}
}
