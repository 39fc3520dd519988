/*
 * Refreshes the shared world boss data by setting the user info and the four rank numbers. It then
 * rebuilds both rank lists from the response.
 */
using System.Collections.Generic;

public class WorldBossInfoModel : ProtocolModel
{
    NetData.WorldBossUserInfo user_world_boss = null;
    List<NetData.WorldBossRankData> total_list = null;
    List<NetData.WorldBossRankData> best_list = null;
    uint sum_rank = 0;
    uint best_rank = 0;
    uint sum_total = 0;
    uint best_total = 0;
    
    public override void ReceiveProcess(string request)
    {
        // user_world_boss is passed straight to Set without a null check.
        Immortal<NetData>.instance.worldBossUserInfo.Set( user_world_boss );
        Immortal<NetData>.instance.worldBossUserInfo.SumMyRank = sum_rank;
        Immortal<NetData>.instance.worldBossUserInfo.BestMyRank = best_rank;
        Immortal<NetData>.instance.worldBossUserInfo.SumTotal = sum_total;
        Immortal<NetData>.instance.worldBossUserInfo.BestTotal = best_total;
        
        // Cleared before the null check, so a missing list empties the shared one instead of
        // keeping old entries, unlike the honor models.
        Immortal<NetData>.instance.WorldBossTotalList.Clear();
        if (total_list != null)
        {
            for (int i = 0; i < total_list.Count; ++i)
            {
                Immortal<NetData>.instance.WorldBossTotalList.Add(total_list[i]);
            }
        }
        
        // Handled the same way as the total list, so a null best_list leaves WorldBossBestList
        // empty.
        Immortal<NetData>.instance.WorldBossBestList.Clear(); 
        if (best_list != null)
        {
            for (int i = 0; i < best_list.Count; ++i)
            {
                Immortal<NetData>.instance.WorldBossBestList.Add(best_list[i]);
            }
        }
    }
}
