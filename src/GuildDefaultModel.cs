using UnityEngine;

/// <summary>
/// Shared reply of the guild actions (join, cancel, approve, notice change, ban, war reward ...).
/// A changed guild comes back as guild.
/// </summary>
public class GuildDefaultModel : ProtocolModel
{
	NetData.GuildData guild = null;

	public override void ReceiveProcess(string request)
	{
		if (guild != null)
		{
			Immortal<NetData>.instance.MyGuildInfoData.guildData = guild;
		}
	}
}
