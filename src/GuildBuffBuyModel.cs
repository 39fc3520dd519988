using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A guild buff is paid from the guild's gold.
/// </summary>
public class GuildBuffBuyModel : ProtocolModel
{
	NetData.GuildData guild = null;
	List<NetData.GuildBuffData> guild_buffs = null;

	public override void ReceiveProcess(string request)
	{
		if (guild != null)
		{
			Immortal<NetData>.instance.MyGuildInfoData.guildData = guild;
		}

		if (guild_buffs != null)
		{
			for (int i = 0; i < guild_buffs.Count; i++)
			{
				Immortal<NetData>.instance.AddGuildBuffData(guild_buffs[i], true);
			}
		}
	}
}
