/*
 * Applies a magic store response. User info and build data are updated first. Then MagicStoreList
 * is cleared and refilled in response order, so no earlier store entries remain.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetData;

public class MagicStore : ProtocolModel
{
    private List<MagicStoreInfo> user_magic_stores = null;
    private BuildInfo user_build = null;
    private UserInfo user_main_info = null;
    public override void ReceiveProcess(string request)
    { 
        Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

        Immortal<NetData>.instance.AddBuildData(user_build, true);
        Immortal<NetData>.instance.MagicStoreList.Clear();

        for (int i = 0; i < user_magic_stores.Count; i++)
        {
            Immortal<NetData>.instance.MagicStoreList.Add(user_magic_stores[i]);
        }
    }
}
