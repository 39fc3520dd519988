/*
 * Refreshes guild war state in NetData from a response. It sets the guild data, adds each buff
 * through AddGuildBuffData, and replaces the battle and defense territory lists. Each part is
 * applied only when the response sent it.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetData;

public class GuildWarMainModel : ProtocolModel
{
    private GuildData guild;
    private List<GuildBuffData> guild_buffs;

    private List<GuildBattleTerritoryData> battle_terrs;
    private List<GuildDefenseTerritoryData> defence_terrs;
    
    public override void ReceiveProcess(string request)
    {
        if (guild != null)
        {
            Immortal<NetData>.instance.MyGuildInfoData.guildData = guild;
        }

        if (guild_buffs != null)
        {
            for (int i = 0; i < guild_buffs.Count; i++)
            {
                Immortal<NetData>.instance.AddGuildBuffData(guild_buffs[i], true);
            }
        }

        if (battle_terrs != null)
        {
            // The response's list object itself becomes GuildWarBattleList.
            Immortal<NetData>.instance.GuildWarBattleList = battle_terrs;
        }

        if (defence_terrs != null)
        {
            // Replaced before the land list below is recomputed. That land list refreshes only
            // when defence_terrs is sent.
            Immortal<NetData>.instance.GuildWarDefenseList = defence_terrs;
            // The guild's own territories (GuildWarLandInfosPopup's list) follow, e.g. after a give-up.
            Immortal<NetData>.instance.GuildWarMyLandList = Immortal<NetData>.instance.GetOccupiedTerritoryData(int.MaxValue);
        }
    }
}
