/*
 * Inserts each received quest into QuestDic by quest_id, updating known ones in place through Set
 * and adding new ones. A null list changes nothing.
 */
using System.Collections.Generic;

public class QuestUpdate : ProtocolModel
{
    private List<NetData.QuestData> quests = null;

    public override void ReceiveProcess(string request)
    {
        if (quests != null)
        {
            for (int i = 0; i < quests.Count; ++i)
            {
                if (Immortal<NetData>.instance.QuestDic.ContainsKey(quests[i].quest_id) == false)
                {
                    Immortal<NetData>.instance.QuestDic.Add(quests[i].quest_id, quests[i]);
                }
                else
                {
                    Immortal<NetData>.instance.QuestDic[quests[i].quest_id].Set(quests[i]);
                }
            }
        }
    }
}
