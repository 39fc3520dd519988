/*
 * Applies the received user_main_info to the shared NetData user info.
 */
using UnityEngine;

public class ReviveModel : ProtocolModel  
{
    public NetData.UserInfo user_main_info;


    public override void ReceiveProcess(string request)
    {
        NetData netData = Immortal<NetData>.instance;

        netData.userInfo.Set(user_main_info, false);
    }
}
