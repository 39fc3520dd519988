/*
 * Handles leaving a guild. userBasic is set from user_info_basic and then from user_main_basic, so
 * the main one wins when both are sent. Afterwards GuildDataClear runs.
 */
using UnityEngine;
using static NetData;

public class GuildExitMode : ProtocolModel
{
    public UserBasic user_main_basic;
    public UserBasic user_info_basic;

    public override void ReceiveProcess(string request)
    {
        if (user_info_basic != null)
        {
            Immortal<NetData>.instance.userBasic.Set(user_info_basic);
        }

        if (user_main_basic != null)
        {
            Immortal<NetData>.instance.userBasic.Set(user_main_basic);
        }

        Immortal<NetData>.instance.GuildDataClear();
    }
}
