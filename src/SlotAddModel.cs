/*
 * Applies the received user_main_info to the shared NetData user info, but only when one is
 * present.
 */
using UnityEngine;

public class SlotAddModel : ProtocolModel  
{
    private NetData.UserInfo    user_main_info;

    
    public override void ReceiveProcess(string request)
    {
        if (user_main_info != null)
            Immortal<NetData>.instance.userInfo.Set(user_main_info, false);
    }
}
