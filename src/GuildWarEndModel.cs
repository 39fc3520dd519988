/*
 * Applies a guild war result by merging each non-null payload field into the shared NetData state.
 * The battle territory is inserted or updated by territory_id. On a win with both a territory and
 * a camp, a guild chat message announcing the capture is sent and also shown locally.
 */
using TinyJSON;

using pimpl = NetData.GuildWarAttackerCampData;

public class GuildWarEndModel : ProtocolModel
{
    private pimpl camp = null;
    private NetData.GuildDefenseTerritoryData defence_terr = null;
    private NetData.GuildBattleTerritoryData battle_terr = null;
    private NetData.UserInfo user_main_info = null;
    private NetData.GuildData guild = null;
    
    public override void ReceiveProcess(string request)
    {
        if (camp != null)
        {
            Immortal<NetData>.instance.AddGuildCampData( camp );
        }

        if ( defence_terr != null )
        {
            Immortal<NetData>.instance.AddGuildDefenseTerrData( defence_terr );
        }
        
        if (user_main_info != null)
        {
            Immortal<NetData>.instance.userInfo.Set(user_main_info);
        }

        if (guild != null)
        {
            Immortal<NetData>.instance.MyGuildInfoData.guildData.Set(guild);
        }
        
        if ( battle_terr != null )
        {
            // The lookup by territory_id means a territory already in the list is updated in place
            // with Set rather than added again.
            int index = Immortal<NetData>.instance.GuildWarBattleList.FindIndex( (NetData.GuildBattleTerritoryData data )=>
            {
                return data.territory_id == battle_terr.territory_id;
            } );
            
            if ( index < 0 ) //Not Found
            {
                Immortal<NetData>.instance.GuildWarBattleList.Add( battle_terr );
            }
            else
            {
                Immortal<NetData>.instance.GuildWarBattleList[ index ].Set( battle_terr );
            }
        }
        
        var root = JSON.Load( request );
        // Read from the raw request, so the request JSON must contain a boolean "win".
        bool win = (bool)root["win"];
        // Runs after the upsert above and needs both battle_terr and camp, for the territory name,
        // the camp id and the occupation rate.
        if ( win && battle_terr != null && camp != null )
        {
            var chatData = new ChatData.ChatDataInfo();
            chatData.type = (int)ChatType.Guild;
            chatData.guildsubtype = (int)GuildMessage.End;
            chatData.nickname = Immortal<NetData>.instance.Nickname;
            chatData.userkey = Immortal<NetData>.instance.ChatConnectionInfo.chatkey;
            chatData.LeaderUnitData = Immortal<NetData>.instance.GetLeaderUnitData();
            chatData.AccountExp = Immortal<NetData>.instance.userInfo.account_exp;
            
            var ld = LowDataMgr.GetLocale( LowDataMgr.GetGuildLandData( battle_terr.territory_id ).name );
            // The placeholders are the nickname, the territory locale as "[title desc]", the camp
            // id and the occupation percent.
            chatData.msg = string.Format( "{0}님께서 {1}영지의 {2}번 캠프를 점령하였습니다. [영지 점령도 {3}%]", 
                                          chatData.nickname, 
                                          string.Format( "[{0} {1}]", ld.title, ld.desc ), 
                                          camp.camp_id, 
                                          ( int )( ( ( double )battle_terr.occupation_rate / ( double )LowDataMgr.GetConfigValue( "Guild_JoinLimit" ) ) * 100d ) );
            
            // Sent to the guild channel and also added to the local guild chat view.
            ChatData.SendMsg( ( ChatType )chatData.type, chatData );
            ChatData.AddViewGuildChatData( chatData );
        }
    }
}
