/*
 * Prepares cached state for a stage start. Hot-time data is replaced and activated when present,
 * and material updates are merged. User info is stored, the received boxes become
 * propDropItemList, and the helper unit with its builds and items is set. Guild-war land ids are
 * applied only when sent.
 */
using UnityEngine;
using TinyJSON;
using System.Collections.Generic;


/// <summary>
/// 스테이지 시작
/// </summary>
public class StageStartModel : ProtocolModel
{
    public List<NetData.MaterialItemData> user_materials;
    public NetData.UserInfo user_main_info;
    public List<NetData.GachaDataGroup> boxs;
    public NetData.UnitData helper_pc;
    public List<NetData.BuildInfo> helper_builds;
    public List<NetData.ItemData> helper_items;

    public NetData.HotTimeMainData hot_time_ver;

    public List<uint> territory_ids;
    
    public override void ReceiveProcess(string request)
    {
        var netData = Immortal<NetData>.instance;

        if (hot_time_ver != null)
        {
            Immortal<NetData>.instance.hot_time_ver = hot_time_ver;
            Immortal<NetData>.instance.hot_time_ver.Active(null);
        }

        //재료 아이템
        if (user_materials != null)
        {
            for (int i = 0; i < user_materials.Count; i++)
            {
                netData.AddMaterialItemData(user_materials[i]);
            }
        }

        netData.userInfo.Set(user_main_info, false);
        netData.propDropItemList = boxs;
        // StageEndModel clears this helper again by passing three nulls.
        netData.SetHelperUnitData(helper_pc, helper_builds, helper_items);

        if( territory_ids != null )
            Immortal<NetData>.instance.SetGuildWarMyLandIdsForPveMode( territory_ids );
    }
}
