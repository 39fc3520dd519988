/*
 * Refreshes the shared honor main data. The rank and history lists are replaced only when
 * received, the defense deck is rebuilt when present, and my_rank is always stored.
 */
using System.Collections.Generic;

public class HonorMainModel : ProtocolModel
{
    private List<NetData.PvpRankInfo> ranks = null;
    private List<NetData.HonorHistoryInfo> historys = null;
    private NetData.HonorDeckInfo user_honor_battle = null;
    private int my_rank = 0;
    
    public override void ReceiveProcess(string request)
    {
        NetData.HonorMain info = Immortal<NetData>.instance.honorMainInfo;
        
        if ( ranks != null )
        {
            info.rankInfoList.Clear();
            for ( int i = 0; i < ranks.Count; ++i )
            {
                info.rankInfoList.Add( ranks[ i ] );
            }
        }

        if ( historys != null )
        {
            info.historyInfoList.Clear();
            for ( int i = 0; i < historys.Count; ++i )
            {
                info.historyInfoList.Add( historys[ i ] );
            }
        }

        if ( user_honor_battle != null )
        {
            // A new HonorDeckInfo is created, so any earlier deck object held elsewhere keeps its
            // values.
            Immortal<NetData>.instance.honorDeffenseDeckInfo = new NetData.HonorDeckInfo();
            Immortal<NetData>.instance.honorDeffenseDeckInfo.Set( user_honor_battle );
        }
        
        // honorMainInfo is the same object as info above.
        Immortal<NetData>.instance.honorMainInfo.my_rank = my_rank;
    }
}
