/*
 * Applies a unit-compose result. The resulting unit is stored, run through the unit and
 * unit-evolution quest checks, and its pc_id is registered in the collection. The source units
 * listed in the request text are removed from the unit cache, and those present in VillageUnitDic
 * have their scene object destroyed. Materials are then merged, an asset-update event is fired,
 * and the result unit is wrapped as a single gacha entry in NewGachaData.
 */
using UnityEngine;
using TinyJSON;
using System.Collections.Generic;

/// <summary>
/// 합성
/// </summary>
public class NpcComposeModel : ProtocolModel
{
    List<NetData.MaterialItemData> user_materials;
    public NetData.UnitData user_pc;
    public NetData.UserInfo user_main_info;

    public override void ReceiveProcess(string request)
    {
        Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

        Immortal<NetData>.instance.AddUnitData(user_pc, true, true, true);

        MissionManager.UnitQuestCheck(user_pc);
        MissionManager.UnitEvolutionQuestCheck(user_pc);

        //PC도감에 등록
        NetData.UnitCollections collection = new NetData.UnitCollections();
        collection.pc_id = user_pc.pc_id;
        Immortal<NetData>.instance.AddUnitCollectionData(collection);

        TinyJSON.Variant json;
        json = JSON.Load(request);

        List<uint> deleteIds = json["mpc_gsn_arr"].Make<List<uint>>();
        uint parentID = json["pc_gsn"].Make<uint>();
        // The material units come from mpc_gsn_arr and the base unit from pc_gsn. The base gsn is
        // appended so that both are removed in the same loop.
        deleteIds.Add(parentID);

        foreach (uint item in deleteIds)
        {
            Immortal<NetData>.instance.RemoveUnitData(item);

            // The scene object is destroyed together with its dictionary entry, so no village
            // object outlives its unit data.
            if (Immortal<NetData>.instance.VillageUnitDic.ContainsKey(item))
            {
                var unit = Immortal<NetData>.instance.VillageUnitDic[item];
                GameObject.DestroyImmediate(unit.obj);
                Immortal<NetData>.instance.VillageUnitDic.Remove(item);
            }
        }

        if (user_materials != null)
        {
            for (int i = 0; i < user_materials.Count; i++)
            {
                Immortal<NetData>.instance.AddMaterialItemData(user_materials[i]);
            }
        }
        
        Singleton<EventListner>.instance.TriggerEvent("OnUpdateAssets");

        NetData.GachaDataGroup newGachaData = new NetData.GachaDataGroup();
        NetData.GachaData newdata = new NetData.GachaData();
        newdata.userPc = user_pc;
        newGachaData.listGacha.Add(newdata);
        Immortal<NetData>.instance.NewGachaData = newGachaData;
    }
}
