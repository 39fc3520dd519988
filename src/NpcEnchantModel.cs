/*
 * Applies an enchant result. The updated unit and user info are stored. Every material unit listed
 * under mpc_gsn_arr in the request text is removed from the unit cache and, when present in
 * VillageUnitDic, from the village scene. An asset-update event is then fired.
 */
using UnityEngine;
using TinyJSON;
using System.Collections.Generic;

/// <summary>
/// 강화
/// </summary>
public class NpcEnchantModel : ProtocolModel
{
    NetData.UserInfo user_main_info;
    NetData.UnitData user_pc;

    public override void ReceiveProcess(string request)
    {
        Immortal<NetData>.instance.AddUnitData(user_pc, true);
        Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

        TinyJSON.Variant json;
        json = JSON.Load(request);
        // Unlike composing, the base unit's gsn is not added to this delete list.
        List<uint> deleteIds = json["mpc_gsn_arr"].Make<List<uint>>();

        foreach (uint item in deleteIds)
        {
            Immortal<NetData>.instance.RemoveUnitData(item);

            if (Immortal<NetData>.instance.VillageUnitDic.ContainsKey(item))
            {
                var unit = Immortal<NetData>.instance.VillageUnitDic[item];
                GameObject.DestroyImmediate(unit.obj);
                Immortal<NetData>.instance.VillageUnitDic.Remove(item);
            }
        }
        Singleton<EventListner>.instance.TriggerEvent("OnUpdateAssets");
    }
}
