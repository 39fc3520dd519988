/*
 * Replaces the honor match target list and updates user info and rank. It then saves locally and
 * raises "OnUpdateAssets".
 */
using System.Collections.Generic;

public class HonorMatchModel : ProtocolModel
{
    private NetData.UserInfo user_main_info = null;
    private List<NetData.HonorTargetInfo> target_honor_infos = null;
    private int my_rank = 0;
    
    public override void ReceiveProcess(string request)
    {
        // Called without a null check, and target_honor_infos is iterated without one, so both
        // must be present.
        Immortal<NetData>.instance.userInfo.Set(user_main_info);
        if ( Immortal<NetData>.instance.targetHonorInfoList == null )
        {
            Immortal<NetData>.instance.targetHonorInfoList = new List<NetData.HonorTargetInfo>();
        }
        else
        {
            Immortal<NetData>.instance.targetHonorInfoList.Clear();
        }
        
        for ( int i = 0; i < target_honor_infos.Count; ++i )
        {
            // Each target is wrapped in a new HonorTargetInfo filled by Set, instead of storing
            // the received object.
            NetData.HonorTargetInfo info = new NetData.HonorTargetInfo();
            info.Set( target_honor_infos[i] );
            Immortal<NetData>.instance.targetHonorInfoList.Add( info );
        }
        
        Immortal<NetData>.instance.honorMainInfo.my_rank = my_rank;
       
        // Runs after the list and rank are updated, so the saved data reflects this response.
        Immortal<NetData>.instance.save_HonorMatchLocalData();

        // fix change icon 
        Singleton<EventListner>.instance.TriggerEvent( "OnUpdateAssets" );
    }
}
