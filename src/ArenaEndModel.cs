using UnityEngine;
using System;
using static NetData;

public class ArenaEndModel : ProtocolModel
{
    private ArenaDeckInfo user_arena = null;
    private UserInfo user_main_info = null;
    private string target_user_key;

    /// <summary>
    /// Same as the pvp result, with the arena defense deck.
    /// </summary>
    public override void ReceiveProcess(string request)
    {
        Immortal<NetData>.instance.userInfo.Set(user_main_info, false);
        Singleton<EventListner>.instance.TriggerEvent("OnUpdateAssets");

        Immortal<NetData>.instance.arenaDeffenseDeckInfo.Set(user_arena);

        // The result panel's visit button uses this key.
        if (!String.IsNullOrEmpty(target_user_key))
        {
            UIHelper.SelectFriendUserKey = target_user_key;
        }
    }
}
