/*
 * Starts an honor battle. It sets user info, updates or adds the daily ticket by type, and stores
 * the player's own and the target's rank. It then raises "OnUpdateAssets" and loads the target's
 * units for battle.
 */
using System.Collections.Generic;

public class HonorStartModel : ProtocolModel
{
    private NetData.UserInfo user_main_info = null;
    private List<NetData.UnitData> target_pcs = null;
    private List<NetData.BuildInfo> target_builds = null;
    private List<NetData.ItemData> target_items = null;
    public NetData.DailyTicket user_daily_ticket = null;
    private int user_rank = 0;
    private int target_rank = 0;
    
    public override void ReceiveProcess(string request)
    {
        // Called without a check, so user_main_info must be non-null.
        Immortal<NetData>.instance.userInfo.Set(user_main_info);

        if (user_daily_ticket != null)
        {
            // Uses the same overwrite-or-add rule as the guild war start, keeping one ticket per
            // DailyTicketType.
            if ( Immortal<NetData>.instance.dailyTicketDic.ContainsKey( ( DailyTicketType )user_daily_ticket.daily_ticket_id ) )
            {
                Immortal<NetData>.instance.dailyTicketDic[ ( DailyTicketType )user_daily_ticket.daily_ticket_id ] = user_daily_ticket;
            }
            else
            {
                Immortal<NetData>.instance.dailyTicketDic.Add( ( DailyTicketType )user_daily_ticket.daily_ticket_id, user_daily_ticket );
            }
        }
        
        Immortal<NetData>.instance.honorMainInfo.my_rank = user_rank;
        Immortal<NetData>.instance.targetHonorInfo.rank = target_rank;

        // fix change icon 
        Singleton<EventListner>.instance.TriggerEvent( "OnUpdateAssets" );

        // The unit list comes from targetHonorInfo, while the builds and items come from this
        // message.
        Immortal<NetData>.instance.SetTargetUnitData( Immortal<NetData>.instance.targetHonorInfo.target_pcs, target_builds, target_items );  
    }
}
