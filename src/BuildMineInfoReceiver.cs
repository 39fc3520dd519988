using UnityEngine;
using System.Collections.Generic;
using static NetData;

/// <summary>
/// Mine building info.
/// </summary>
public class BuildMineInfoReceiver : ProtocolModel
{
	private List<MineInfo> user_mines;

	public override void ReceiveProcess(string request)
	{
		// The held floors are replaced by the reply's, keyed by floor_number.
		Immortal<NetData>.instance.MineInfoDic.Clear();
		if (user_mines != null)
		{
			for (int i = 0; i < user_mines.Count; i++)
				Immortal<NetData>.instance.MineInfoDic[user_mines[i].floor_number] = user_mines[i];
		}
	}
}
