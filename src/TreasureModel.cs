/*
 * Merges a treasure response into shared NetData. The box replaces the stored entry with the same
 * box_id or is appended. The gacha groups replace the stored list, and each result's unit or item
 * is added and passed to mission checks. Then user info is applied and any materials are added.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreasureModel : ProtocolModel  
{
    public NetData.UserInfo user_main_info;
    public NetData.TreasureData treasure;
    public List<NetData.GachaDataGroup>   treasure_gachas;

    private List<NetData.MaterialItemData>  user_materials;


    public override void ReceiveProcess(string request)
    {
        // user_treasures 갱신
        bool bFind = false;
        // This is a linear search by box_id: only the first match is replaced, so later duplicates
        // stay untouched.
        for (int index = 0; index < Immortal<NetData>.instance.user_treasures.Count; index++)
        {
            if (Immortal<NetData>.instance.user_treasures[index].box_id == treasure.box_id)
            {
                Immortal<NetData>.instance.user_treasures[index] = treasure;
                bFind = true;
                break;
            }
        }
        
        if (!bFind)
        {
            Immortal<NetData>.instance.user_treasures.Add(treasure);
        }
        
        Immortal<NetData>.instance.treasure_gachas = treasure_gachas;
        for (int index = 0; index < treasure_gachas.Count; index++)
        {
            for (int innerIndex = 0; innerIndex < treasure_gachas[index].listGacha.Count; innerIndex++)
            {
                NetData.GachaData gacha = treasure_gachas[index].listGacha[innerIndex];

                // A result holding both a unit and an item registers only the unit; one holding
                // neither is skipped.
                if (gacha.userPc != null)
                {
                    Immortal<NetData>.instance.AddUnitData(gacha.userPc, true, true, false);
                    MissionManager.UnitQuestCheck(gacha.userPc);    
                }
                else if (gacha.userItem != null)
                {
                    Immortal<NetData>.instance.AddItemData(gacha.userItem, true, true);
                    MissionManager.GetItemQuestCheck(gacha.userItem);
                }
            }
        }

        Immortal<NetData>.instance.userInfo.Set(user_main_info, false);
        
        // When no materials were received, this step is skipped.
        if (null != user_materials)
        {
            for (int index = 0; index < user_materials.Count; index++)
            {
                Immortal<NetData>.instance.AddMaterialItemData(user_materials[index]);
            }
        }
    }
}
