using UnityEngine;
using System.Collections.Generic;
using static NetData;

public class GuildMemberListModel : ProtocolModel
{
	private List<GuildMemberData> members = null;
	private ushort guild_member_cnt;
    private string guild_name;
	
	public override void ReceiveProcess (string request)
	{
        // Another guild's data is set only when a name arrives together with the members.
        if (guild_name != null && members != null)
        {
            Immortal<NetData>.instance.OtherGuildData.guildMemberDataList = members;
            Immortal<NetData>.instance.OtherGuildData.guild_name = guild_name;
            Immortal<NetData>.instance.OtherGuildData.guild_member_cnt = guild_member_cnt;
        }
        else if (members != null)
        {
            // The list object is stored as the own guild's members when members are sent
            // without a guild name. It is assigned, not copied, so both places hold one list.
            Immortal<NetData>.instance.MyGuildInfoData.guildMemberList = members;        
            Immortal<NetData>.instance.MyGuildInfoData.guild_member_cnt = guild_member_cnt;
            // The player's row is matched by nickname, and its position goes to both
            // guild_my_position and myGuildData. No match leaves the old position.
            GuildMemberData myGuildInfo = Immortal<NetData>.instance.MyGuildInfoData.guildMemberList.Find(mem => mem.nickname == Immortal<NetData>.instance.Nickname);
            if (myGuildInfo != null)
            {
                Immortal<NetData>.instance.MyGuildInfoData.guild_my_position = Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position = myGuildInfo.guild_position;
            }
        }
	}
}
