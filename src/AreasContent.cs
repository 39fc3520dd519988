/*
 * Fills the area slots with one grade's land entries for a given group, and searches those slots
 * by land index to trigger a camp action.
 */
using UnityEngine;
using System.Collections.Generic;

public class AreasContent : MonoBehaviour
{
    GuildWarPanel parentPanel;
    public AreaBaseContent[] Areas;

    public void SettingAreas(int groupNum, byte Grade, GuildWarPanel _parent) 
    {
        parentPanel = _parent;
        SettingArea(groupNum, Grade);
    }

    void SettingArea(int groupNum, byte Grade) 
    {
        List<GuildLowData.LandDataInfo> listLand = LowDataMgr.GetGuildLandList(Grade);
        for (int i = 0; i < Areas.Length; i++) 
        {
            // Each group starts three entries further into the grade's land list, so groupNum 2
            // with i 0 reads entry 6.
            int target = i + (groupNum * 3);
            Areas[i].SettingArea(listLand[target], parentPanel);
        }
    }
    // 현재 플에이어 점령지를 찾는 함수.
    public bool FindLandAreaBaseContent(uint landid)
    {        
        for (int i = 0; i < Areas.Length; i++)
        {
            if (Areas[i].LandInfo.index == landid)
            {
                // Only the first matching slot is acted on.
                Areas[i].GuildWarResultGoCampCallClickIn();
                return true;
            }            
        }
        return false;
    }
}
