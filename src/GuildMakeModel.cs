using UnityEngine;

/// <summary>
/// /guild/donate: the player's gold goes down and the guild's gold goes up. The caller adds the
/// donation to myGuildData itself.
/// </summary>
public class GuildMakeModel : ProtocolModel
{
	NetData.UserInfo user_main_info = null;
	NetData.GuildData guild = null;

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
	}
}
