using UnityEngine;
using static NetData;

public class PVPStartModel : ProtocolModel
{
    private UserInfo user_main_info;

    /// <summary>
    /// /pvp/attack and /main/showdown/start: the opponent was stored before the start, so only
    /// the player's assets are updated.
    /// </summary>
    public override void ReceiveProcess(string request)
    {
        if (user_main_info != null)
        {
            Immortal<NetData>.instance.userInfo.Set(user_main_info);
        }
    }
}
