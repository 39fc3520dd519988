using UnityEngine;
using System.Collections.Generic;
using static NetData;

/// <summary>
/// The camps of one territory: who attacks and who defends each camp, and the guilds' shares.
/// </summary>
public class GuildWarCampModel : ProtocolModel
{
    private List<GuildWarAttackerCampData> battle_camps;
    private List<GuildWarDefenderCampData> defence_camps;
    private List<GuildWarRankData> ranks;

    public override void ReceiveProcess(string request)
    {
        // Each list replaces the stored one only when it is sent.
        if (battle_camps != null)
        {
            Immortal<NetData>.instance.GuildWarAtkCampList = battle_camps;
        }

        if (defence_camps != null)
        {
            Immortal<NetData>.instance.GuildWarDefCampList = defence_camps;
        }

        if (ranks != null)
        {
            Immortal<NetData>.instance.GuildWarRankList = ranks;
        }
    }
}
