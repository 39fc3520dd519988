using System.Collections.Generic;

public class RankHonorModel : ProtocolModel
{
    private List<NetData.PvpRankInfo> ranks = null;
    private int my_rank = 0;

    /// <summary>
    /// The honor ranking fills honorMainInfo, like the honor main reply. The list is replaced only
    /// when it is sent.
    /// </summary>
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

        info.my_rank = my_rank;
    }
}
