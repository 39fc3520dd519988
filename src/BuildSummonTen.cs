/*
 * Applies a ten-unit summon response. User info is refreshed, and the new gacha groups are stored
 * in NetData. Each summoned unit is added, checked against the summon and unit missions, and
 * recorded in the unit collection. Returned materials follow.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetData;

public class BuildSummonTen : ProtocolModel
{
    public UserInfo user_main_info;

    public List<MaterialItemData> user_materials;

    public List<GachaDataGroup> gacha_list;

    public override void ReceiveProcess (string request)
    {
        if (user_main_info != null) {
            Immortal<NetData>.instance.userInfo.Set (user_main_info, false);
        }

        // Cleared even when gacha_list is null, so no groups from an earlier summon remain.
        Immortal<NetData>.instance.NewGachaDataList.Clear ();
        
        if (gacha_list != null) {
            // NewGachaData holds only the first group, while the loop adds every group, that one
            // included, to NewGachaDataList.
            Immortal<NetData>.instance.NewGachaData = gacha_list [0];
            for (int i=0; i<gacha_list.Count; i++) {
                Immortal<NetData>.instance.NewGachaDataList.Add (gacha_list [i]);
                
                for (int j=0; j<gacha_list[i].listGacha.Count; j++) {
                    // Entries without a userPc add no unit, mission check or collection entry.
                    if (gacha_list [i].listGacha [j].userPc != null) {
                        Immortal<NetData>.instance.AddUnitData (gacha_list [i].listGacha [j].userPc, true, true, true);
                        MissionManager.UnitSummonQuestCheck (gacha_list [i].listGacha [j].userPc);
                        MissionManager.UnitQuestCheck (gacha_list [i].listGacha [j].userPc);

                        // Only pc_id is filled on the collection entry.
                        UnitCollections pc = new UnitCollections ();
                        pc.pc_id = gacha_list [i].listGacha [j].userPc.pc_id;
                        Immortal<NetData>.instance.AddUnitCollectionData (pc);
                    }
                }
            }
        }

        // Reset on every response, whether or not units were returned.
        Immortal<NetData>.instance.UnitSummonRuby = false;
        
        if (user_materials != null) {
            foreach (MaterialItemData modata in user_materials) {
                Immortal<NetData>.instance.AddMaterialItemData (modata);
            }
        }
    }
}
