using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One page of recent guilds. The page replaces the list: the join menu adds a row for every
/// entry and pages on with the last entry's gsn.
/// </summary>
public class LatelyGuildInfoModel : ProtocolModel
{
	List<NetData.GuildData> guilds = null;

	public override void ReceiveProcess(string request)
	{
		if (guilds != null)
		{
			Immortal<NetData>.instance.LatelyGuildList = guilds;
		}
	}
}
