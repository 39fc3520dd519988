using UnityEngine;
using System.Collections.Generic;
using static NetData;

/// <summary>
/// Mine building info.
/// </summary>
public class BuildMineInfoReceiver : ProtocolModel
{
	private List<MineInfo> user_mines;
	// The guards of the free floors, met by an expedition.
	private List<UnitData> target_pcs;
	// The raid history of the own mine, kept as group 0.
	private List<MineHistoryData> mine_historys;

	public override void ReceiveProcess(string request)
	{
		// The held floors are replaced by the reply's, keyed by floor_number.
		Immortal<NetData>.instance.MineInfoDic.Clear();
		if (user_mines != null)
		{
			for (int i = 0; i < user_mines.Count; i++)
				Immortal<NetData>.instance.MineInfoDic[user_mines[i].floor_number] = user_mines[i];
		}
		Immortal<NetData>.instance.MatchMineUnitInfoDic.Clear();
		if (target_pcs != null)
		{
			for (int i = 0; i < target_pcs.Count; i++)
				Immortal<NetData>.instance.MatchMineUnitInfoDic[target_pcs[i].pc_gsn] = target_pcs[i];
		}
		// The guards are the expedition's opponent, whose slots read the target's unit data.
		Immortal<NetData>.instance.SetTargetUnitData(target_pcs, null, null);
		if (mine_historys != null)
		{
			MineHistoryGroup group = new MineHistoryGroup();
			group.list.Add(new MineHistoryInfo());
			group.list[0].history_list.AddRange(mine_historys);
			Immortal<NetData>.instance.MineHistoryDic[0] = group;
		}
	}
}
