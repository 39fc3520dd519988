using UnityEngine;
using static NetData;

public class ArenaDeckSettingModel : ProtocolModel
{
    private ArenaDeckInfo user_arena;

    /// <summary>
    /// /arena/open and /arena/deck: the saved defense deck comes back as user_arena.
    /// </summary>
    public override void ReceiveProcess(string request)
    {
        if (user_arena != null)
        {
            Immortal<NetData>.instance.arenaDeffenseDeckInfo.Set(user_arena);
        }
    }
}
