using UnityEngine;

/// <summary>
/// PVP defence deck setting screen (view Pvp/PvpDeckSettingPanel); its sort tab points back at it.
/// </summary>
public class PvpDeckSettingPanel : UIBasePanel
{
}
