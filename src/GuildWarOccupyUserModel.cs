/*
 * Rebuilds CampIdList from the received attacker camps and stores the camp list itself as
 * OtherAtkCampList; a null list leaves both untouched.
 */
using System;
using System.Collections.Generic;

public class GuildWarOccupyUserModel : ProtocolModel
{
    public List<NetData.GuildWarAttackerCampData> battle_camps;
    
    public override void ReceiveProcess(string request)
    {
        if ( battle_camps != null )
        {
            // 점령중인 캠프ID 리스트
            Immortal<NetData>.instance.CampIdList.Clear();

            for (int i = 0; i < battle_camps.Count; i++)
            {
                NetData.GuildWarAttackerCampData loop = battle_camps[i];
                // Camps whose occupation_start_dt equals 1000 are left out, and a repeated camp id
                // is added only once. For example, ids 5 (start 1000), 7, 7, 9 give [7, 9].
                if ( loop.occupation_start_dt == 1000 )
                {
                    continue;
                }
                
                if ( Immortal<NetData>.instance.CampIdList.Contains( ( int )loop.camp_id ) )
                {
                    continue;
                }

                Immortal<NetData>.instance.CampIdList.Add( ( int )loop.camp_id );
            }
            
            // 타영지 진격 - 점령중인 유져&캠프 정보
            Immortal<NetData>.instance.OtherAtkCampList = battle_camps;   
        }
    }
}
