/*
 * Copies the latest honor ranks into the shared honorLatestRank and records my_rank.
 */
using System.Collections.Generic;
using TinyJSON;

public class HonorLatestModel : ProtocolModel
{
    private List<NetData.HonorLatestRank> ranks = null;
    private uint my_rank = 0;
    
    public override void ReceiveProcess(string request)
    {
        NetData.HonorLatestRankMain info = Immortal<NetData>.instance.honorLatestRank;
        
        // A null ranks keeps the old list, while my_rank is written regardless, as 0 when unset.
        if (ranks != null)
        {
            info.latestRankList.Clear();
            for (int i = 0; i < ranks.Count; ++i)
            {
                info.latestRankList.Add(ranks[i]);
            }
        }
        info.my_rank = my_rank;
    }
}
