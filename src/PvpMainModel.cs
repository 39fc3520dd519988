/*
 * Updates PvP main data in NetData: own rank, score written as the defense deck's pvp_point, the
 * rank and history lists, and the total user count.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetData;

public class PvpMainModel : ProtocolModel
{
    private uint total;
    private int my_rank;
    private int my_score;
    private List<PvpRankInfo> ranks;
    private List<PvpHistoryInfo> historys;

    public override void ReceiveProcess(string request)
    {
        PvpMain pvp = Immortal<NetData>.instance.pvpMainInfo;
        pvp.my_rank = my_rank;
        Immortal<NetData>.instance.pvpDeffenseDeckInfo.pvp_point = my_score;

        // A null list keeps the stored ranks. A sent list, even an empty one, replaces them
        // entirely.
        if (ranks != null)
        {
            pvp.rankInfoList.Clear();
            for (int i = 0; i < ranks.Count; i++)
            {
                pvp.rankInfoList.Add(ranks[i]);
            }
        }

        // Same rule as ranks: null keeps the old history, and a sent list replaces it.
        if (historys != null) 
        {
            pvp.historyInfoList.Clear();
            for (int i = 0; i < historys.Count; i++)
            {
                pvp.historyInfoList.Add(historys[i]);
            }
        }
        Immortal<NetData>.instance.PvpTotalUserCnt = total;
    }
}
