/*
 * Prepares a guild war opponent. A new GuildDeckInfo is set from deck, and the units go to
 * SetTargetUnitData with no builds or items.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetData;

public class GuildWarReadyModel : ProtocolModel
{
    public List<UnitData> user_pcs;
    public GuildDeckInfo deck;


    public override void ReceiveProcess(string request)
    {
        Immortal<NetData>.instance.guildTargetDeffenseDeckInfo = new GuildDeckInfo();
        Immortal<NetData>.instance.guildTargetDeffenseDeckInfo.Set(deck);
        Immortal<NetData>.instance.SetTargetUnitData(user_pcs, null, null);
    }
}
