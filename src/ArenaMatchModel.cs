/*
 * Copies an arena match response into the shared NetData instance: the player's info and own
 * defense deck, the opponent's units, builds and items, the opponent's defense deck and display
 * details. It then raises OnUpdateAssets.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetData;

public class ArenaMatchModel : ProtocolModel
{
    private ArenaDeckInfo user_arena;
    private List<UnitData> target_pcs;
    private string target_nickname;
    private int target_rank;
    private int target_rep_pc;
    private uint target_account_exp;
    private ArenaDeckInfo target_arena;
    private UserInfo user_main_info;
    public List<BuildInfo> target_builds;
    public List<ItemData> target_items;
    
    public override void ReceiveProcess(string request)
    {
        Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

        if (user_arena != null)
        {
            Immortal<NetData>.instance.arenaDeffenseDeckInfo.Set(user_arena);
        }
        
        Immortal<NetData>.instance.SetTargetUnitData(target_pcs, target_builds, target_items);

        if (target_arena != null)
        {
            // A new ArenaDeckInfo is built before Set, so the opponent deck never shares the
            // previous object. A null target_arena keeps the earlier opponent deck.
            Immortal<NetData>.instance.arenaTargetDeffenseDeckInfo = new ArenaDeckInfo();
            Immortal<NetData>.instance.arenaTargetDeffenseDeckInfo.Set(target_arena);
        }
        
        Immortal<NetData>.instance.arenaTargetInfo.target_nickname = target_nickname;
        Immortal<NetData>.instance.arenaTargetInfo.target_rank = target_rank;
        Immortal<NetData>.instance.arenaTargetInfo.target_rep_pc = target_rep_pc;
        Immortal<NetData>.instance.arenaTargetInfo.target_account_exp = target_account_exp;
        
        // Raised after every NetData field above is written, so listeners read the updated values.
        Singleton<EventListner>.instance.TriggerEvent("OnUpdateAssets");
    }
}
