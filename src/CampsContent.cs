/*
 * Hands one land's defense data and parent panel to a block of camp slots, numbering them by
 * group.
 */
using UnityEngine;

public class CampsContent : MonoBehaviour
{
    GuildWarCampsPanel parentPanel;
    public GuildCampContent[] Contents;
    NetData.GuildDefenseTerritoryData guilddata;
    GuildLowData.LandDataInfo LandInfo;


    private void Start()
    {

    }

    public void CampsSetting(int numGroups, NetData.GuildDefenseTerritoryData _guilddata, GuildWarCampsPanel _parent, GuildLowData.LandDataInfo _LandInfo)
    {
        parentPanel = _parent;
        guilddata = _guilddata;
        // These fields must be set before SettingCamp, which reads them for every slot.
        LandInfo = _LandInfo;
        SettingCamp(numGroups);
    }

    void SettingCamp(int numGroup) 
    {
        for (int i = 0; i < Contents.Length; i++) 
        {
            // Camp numbers are 1-based, ten per group, so numGroup 1 and i 0 give 11.
            int target = i + (numGroup * 10);
            Contents[i].CampSetting(target + 1, parentPanel, LandInfo, guilddata);
        }
    }
}
