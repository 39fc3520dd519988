/*
 * Prepares a guild war battle. It updates the player's own guild and user info, then loads the
 * target's units, a new defense deck, and the static target buff and guild fields. Finally it
 * stores the daily ticket; each step runs only when its field is non-null.
 */
using pimpl = NetData.GuildWarStartData;

public class GuildWarStartModel : ProtocolModel
{
    private NetData.GuildData guild = null;
    private pimpl target_battle_info = null;
    private NetData.DailyTicket user_daily_ticket = null;
    private NetData.UserInfo user_main_info = null;
    
    public override void ReceiveProcess(string request)
    {
        if (guild != null)
        {
            Immortal<NetData>.instance.MyGuildInfoData.guildData.Set(guild);
        }

        if (user_main_info != null)
        {
            Immortal<NetData>.instance.userInfo.Set(user_main_info);
        }
        
        if ( target_battle_info != null )
        {
            Immortal<NetData>.instance.SetTargetUnitData(target_battle_info.target_pcs, target_battle_info.target_builds, target_battle_info.target_items);
            // A new GuildDeckInfo is created each time, so a deck object held from earlier is not
            // changed by Set.
            Immortal<NetData>.instance.guildTargetDeffenseDeckInfo = new NetData.GuildDeckInfo();
            Immortal<NetData>.instance.guildTargetDeffenseDeckInfo.Set(target_battle_info.deck);
            
            // These are static NetData fields, not state on the Immortal instance.
            NetData.GW_TargetBuffList = target_battle_info.target_buffs;
            NetData.GW_TargetGuild = target_battle_info.target_guild;
        }
        
        if (user_daily_ticket != null)
        {
            // Keeps one entry per DailyTicketType: an existing key is overwritten and a new key is
            // added, so Add never meets a duplicate.
            if ( Immortal<NetData>.instance.dailyTicketDic.ContainsKey( ( DailyTicketType )user_daily_ticket.daily_ticket_id ) )
            {
                Immortal<NetData>.instance.dailyTicketDic[ ( DailyTicketType )user_daily_ticket.daily_ticket_id ] = user_daily_ticket;
            }
            else
            {
                Immortal<NetData>.instance.dailyTicketDic.Add( ( DailyTicketType )user_daily_ticket.daily_ticket_id, user_daily_ticket );
            }
        }
    }
}
