using UnityEngine;
using static NetData;

public class ArenaStartModel : ProtocolModel
{
    private UserInfo user_main_info;

    /// <summary>
    /// The opponent was stored by the match reply; the start only updates the player's assets.
    /// </summary>
    public override void ReceiveProcess(string request)
    {
        if (user_main_info != null)
        {
            Immortal<NetData>.instance.userInfo.Set(user_main_info);
        }
    }
}
