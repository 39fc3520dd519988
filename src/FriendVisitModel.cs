/*
 * Loads a visited account into the shared friendVisitInfo. The same unit, building and item lists
 * also go to SetTargetUnitData, so both places hold the same list objects.
 */
using System.Collections.Generic;

public class FriendVisitModel : ProtocolModel
{
    private NetData.VisitAccountData visit_account_info = null;
    private List<NetData.ItemData> user_items = null;
    private List<NetData.BuildInfo> user_builds = null;
    private List<NetData.UnitData> user_pcs = null;
    private uint honor_rank = 0;

    public override void ReceiveProcess(string request)
    {
        Immortal<NetData>.instance.SetTargetUnitData( user_pcs, user_builds, user_items );
        
        NetData.FriendVisitData info = Immortal<NetData>.instance.friendVisitInfo;
        
        // Cleared before filling so that fields not assigned below don't keep values from an
        // earlier visit.
        info.Clear();

        info.Active = true;
        info.accountInfo = visit_account_info;
        info.buildDataList = user_builds;
        info.itemDataList = user_items;
        info.unitDataList = user_pcs;
        info.honor_rank = honor_rank;
    }
}
