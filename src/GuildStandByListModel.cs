using UnityEngine;
using System.Collections.Generic;
using static NetData;

public class GuildStandByListModel : ProtocolModel
{
	private List<GuildStandByData> members = null;

	/// <summary>
	/// The players waiting for approval replace the stored list.
	/// </summary>
	public override void ReceiveProcess(string request)
	{
		if (members != null)
		{
			Immortal<NetData>.instance.GuildStandByList.Clear();
			Immortal<NetData>.instance.GuildStandByList.AddRange(members);
		}
	}
}
