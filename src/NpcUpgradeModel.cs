/*
 * Applies a unit-evolution result. The evolved unit and user info are stored, the unit and
 * evolution quest checks run, and the unit's pc_id is registered in the collection. The material
 * units from mpc_gsn_arr in the request text are removed from the cache and the village scene.
 * Materials are then merged, UnitUpgradeMsg is called with ChatType.EvolutionUnit, a Google
 * achievement is cleared for star grades 4, 5 and 6, and an asset-update event is fired.
 */
using UnityEngine;
using TinyJSON;
using System.Collections.Generic;

/// <summary>
/// 진화
/// </summary>
public class NpcUpgradeModel : ProtocolModel
{
    List<NetData.MaterialItemData> user_materials;
    public NetData.UserInfo user_main_info;
    public NetData.UnitData user_pc;

    public override void ReceiveProcess(string request)
    {
        Immortal<NetData>.instance.AddUnitData(user_pc, true, true, true);
        Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

        MissionManager.UnitQuestCheck(user_pc);
        MissionManager.UnitEvolutionQuestCheck(user_pc);

        //PC도감에 등록
        NetData.UnitCollections collection = new NetData.UnitCollections();
        collection.pc_id = user_pc.pc_id;
        Immortal<NetData>.instance.AddUnitCollectionData(collection);

        TinyJSON.Variant json;
        json = JSON.Load(request);

        // Only the material units are deleted here. Composing also removes the base unit.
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

        if (user_materials != null)
        {
            for (int i = 0; i < user_materials.Count; i++)
            {
                Immortal<NetData>.instance.AddMaterialItemData(user_materials[i]);
            }
        }

        ChatData.UnitUpgradeMsg(user_pc, true, ChatType.EvolutionUnit);

        // Grades below 4 or above 6 clear no achievement.
        if (user_pc.star_grade == 4)
        {
            Immortal<MinNativeMgr>.instance.GoogleClearQuest("ACHIEVEMENT_ID_STAR_GRADE_4");
        }
        else if (user_pc.star_grade == 5)
        {
            Immortal<MinNativeMgr>.instance.GoogleClearQuest("ACHIEVEMENT_ID_STAR_GRADE_5");
        }
        else if (user_pc.star_grade == 6)
        {
            Immortal<MinNativeMgr>.instance.GoogleClearQuest("ACHIEVEMENT_ID_STAR_GRADE_6");
        }

        Singleton<EventListner>.instance.TriggerEvent("OnUpdateAssets");
    }
}
