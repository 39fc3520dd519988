using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// /guild/make and /guild/info: fills the player's own guild data.
/// </summary>
public class GuildInfoModel : ProtocolModel
{
	NetData.UserInfo user_main_info = null;
	NetData.GuildData guild = null;
	NetData.MyGuildData user_guild = null;
	List<NetData.GuildBuffData> guild_buffs = null;
	string guild_master_nickname;
	ulong guild_master_lastdt;
	uint guild_exp_rank;
	NetData.ChatInfo chat_guild = null;

	public override void ReceiveProcess(string request)
	{
		NetData netData = Immortal<NetData>.instance;

		// Making a guild costs gold and sets join_guild_gsn.
		if (user_main_info != null)
		{
			netData.userInfo.Set(user_main_info);
		}

		if (guild != null)
		{
			netData.MyGuildInfoData.guildData = guild;
		}

		// The reply that first names the account a member (a guild made here, a join approved since
		// sign-in) connects its guild chat as at sign-in.
		if (chat_guild != null && netData.MyGuildInfoData.guild_my_position == 0)
		{
			MainInfoModel.ConnectGuildChat(chat_guild);
		}

		// guild_position 0 here means the player is in no guild.
		if (user_guild != null)
		{
			netData.MyGuildInfoData.myGuildData = user_guild;
			netData.MyGuildInfoData.guild_my_position = user_guild.guild_position;
		}

		if (guild_buffs != null)
		{
			for (int i = 0; i < guild_buffs.Count; i++)
			{
				netData.AddGuildBuffData(guild_buffs[i], true);
			}
		}

		netData.MyGuildInfoData.guild_master_nickname = guild_master_nickname;
		netData.MyGuildInfoData.guild_master_lastdt = guild_master_lastdt;
		netData.MyGuildInfoData.guild_exp_rank = guild_exp_rank;
	}
}
