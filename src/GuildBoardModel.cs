/*
 * Merges a page of guild board entries into NetData's GuildBoardList, skipping any whose
 * board_guild_gsn is already present.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static NetData;

public class GuildBoardModel : ProtocolModel
{
    private List<GuildBoardInfo> board_arr = null;
    
    public override void ReceiveProcess(string request)
    {
        foreach (GuildBoardInfo info in board_arr)
        {
            int idx = Immortal<NetData>.instance.GuildBoardList.FindIndex(data => data.board_guild_gsn == info.board_guild_gsn);
            if (idx < 0)
            {
                Immortal<NetData>.instance.GuildBoardList.Add(info);
            }
        }

        // A page under 20 marks the end: 12 entries set GuildBoardListEnd true, 20 set it false.
        Immortal<NetData>.instance.GuildBoardListEnd = (board_arr.Count < 20);
    }
}
