/*
 * Writes my_rank and target_rank from a fame result into NetData's honor info.
 */
using UnityEngine;

public class FameResultModel : ProtocolModel
{
    private int target_rank = 0;
    private int my_rank = 0;
    public override void ReceiveProcess(string request)
    {
        Immortal<NetData>.instance.honorMainInfo.my_rank = my_rank;
        Immortal<NetData>.instance.targetHonorInfo.rank = target_rank;
    }
}
