/*
 * Records a cleared quest by quest_id, then applies user info and materials when present. It
 * finishes by raising "OnUpdateAssets".
 */
using System.Collections.Generic;

public class QuestClearModel : ProtocolModel
{
    public NetData.UserInfo user_main_info = null;
    public List<NetData.MaterialItemData> user_materials = null;
    public NetData.QuestData quest = null;
    
    public override void ReceiveProcess(string request)
    {
        // quest must be non-null. A new id stores the received object, while a known id is updated
        // in place through Set.
        if (Immortal<NetData>.instance.QuestDic.ContainsKey( quest.quest_id ) == false )
        {
            Immortal<NetData>.instance.QuestDic.Add( quest.quest_id, quest );   
        }
        else
        {
            Immortal<NetData>.instance.QuestDic[ quest.quest_id ].Set( quest );
        }
        
        if (user_main_info != null)
        {
            Immortal<NetData>.instance.userInfo.Set(user_main_info);
        }

        if (user_materials != null)
        {
            for (int i = 0; i < user_materials.Count; ++i)
            {
                Immortal<NetData>.instance.AddMaterialItemData(user_materials[i]);
            }
        }

        // fix change icon 
        Singleton<EventListner>.instance.TriggerEvent("OnUpdateAssets");
    }
}
