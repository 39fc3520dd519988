using UnityEngine;
using System.Collections.Generic;
using static NetData;

public class ArenaMainModel : ProtocolModel
{
    private int my_rank;
    private int my_score;
    private List<PvpRankInfo> ranks;
    private List<PvpHistoryInfo> historys;

    /// <summary>
    /// Same as the pvp main reply, stored in arenaMainInfo and the arena defense deck.
    /// </summary>
    public override void ReceiveProcess(string request)
    {
        PvpMain arena = Immortal<NetData>.instance.arenaMainInfo;
        arena.my_rank = my_rank;
        Immortal<NetData>.instance.arenaDeffenseDeckInfo.arena_point = my_score;

        // A list is replaced only when it is sent.
        if (ranks != null)
        {
            arena.rankInfoList.Clear();
            for (int i = 0; i < ranks.Count; i++)
            {
                arena.rankInfoList.Add(ranks[i]);
            }
        }

        if (historys != null)
        {
            arena.historyInfoList.Clear();
            for (int i = 0; i < historys.Count; i++)
            {
                arena.historyInfoList.Add(historys[i]);
            }
        }
    }
}
