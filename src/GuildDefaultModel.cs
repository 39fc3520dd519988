using UnityEngine;

/// <summary>
/// Shared reply of the guild actions (join, cancel, approve, notice change, ban, war reward ...).
/// A changed guild comes back as guild, the changed assets (the war harvest's sapphire) as user_main_info.
/// </summary>
public class GuildDefaultModel : ProtocolModel
{
	NetData.GuildData guild = null;
	NetData.UserInfo user_main_info = null;
	NetData.ChatInfo chat_guild = null;

	public override void ReceiveProcess(string request)
	{
		if (user_main_info != null)
		{
			Immortal<NetData>.instance.userInfo.Set(user_main_info);
		}

		if (guild != null)
		{
			Immortal<NetData>.instance.MyGuildInfoData.guildData = guild;
		}

		// A join the guild takes at once makes the account a member: its guild chat is connected as at sign-in.
		if (chat_guild != null)
		{
			MainInfoModel.ConnectGuildChat(chat_guild);
		}
	}
}
