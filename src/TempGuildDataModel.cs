using UnityEngine;

/// <summary>
/// Guild search by gsn or name: a missing guild means nothing matched.
/// </summary>
public class TempGuildDataModel : ProtocolModel
{
	NetData.GuildData guild = null;

	public override void ReceiveProcess(string request)
	{
		Immortal<NetData>.instance.TempGuildData = guild;
	}
}
