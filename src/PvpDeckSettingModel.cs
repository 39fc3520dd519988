using UnityEngine;
using static NetData;

public class PvpDeckSettingModel : ProtocolModel
{
    private PVPDeckInfo user_pvp;

    /// <summary>
    /// /pvp/open and /pvp/deck: the saved defense deck comes back as user_pvp.
    /// </summary>
    public override void ReceiveProcess(string request)
    {
        if (user_pvp != null)
        {
            Immortal<NetData>.instance.pvpDeffenseDeckInfo.Set(user_pvp);
        }
    }
}
