/*
 * Merges a page of donation history into the own guild's donationHistoryList, skipping entries
 * whose list_guild_donation_gsn already exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static NetData;

public class GuildDonateHistoryModel : ProtocolModel
{
    private List<GuildMemberData> members = null;

    public override void ReceiveProcess(string request)
    {
        foreach (GuildMemberData data in members)
        {
            int idx = Immortal<NetData>.instance.MyGuildInfoData.donationHistoryList.FindIndex(_data => _data.list_guild_donation_gsn == data.list_guild_donation_gsn);
            if (idx < 0)
            {
                Immortal<NetData>.instance.MyGuildInfoData.donationHistoryList.Add(data);
            }
        }

        // A page under 30 marks the end: 25 members set it true, 30 set it false.
        Immortal<NetData>.instance.GuildDonateHistoryEnd = (members.Count < 30);
    }
}
