/*
 * Applies quest progress increments from the request, read as parallel arrays in which
 * quest_id_arr[i] pairs with add_state_arr[i]. add_state_arr must therefore be at least as long as
 * quest_id_arr.
 */
using System.Collections.Generic;
using TinyJSON;

public class QuestInfoModel : ProtocolModel
{
    public override void ReceiveProcess(string request)
    {
        Variant recevData = JSON.Load(request);
        List<uint> quest_id_arr = recevData["quest_id_arr"].Make<List<uint>>();
        List<uint> add_state_arr = recevData["add_state_arr"].Make<List<uint>>();

        for (int i = 0; i < quest_id_arr.Count; ++i)
        {
            if (Immortal<NetData>.instance.QuestDic.ContainsKey( quest_id_arr[i] ) )
            {
                var mainQuest = Immortal<NetData>.instance.QuestDic[quest_id_arr[i]];
                // Progress is added to, not replaced.
                mainQuest.quest_progress += add_state_arr[i];
                mainQuest.quest_complete_dt = 1000d; 

                // Only Accomplish quests are checked for completion, and a clear request is sent
                // when flagValue02 is at most the new progress. For example, progress 3 plus 2
                // against a flagValue02 of 5 sends it.
                if (mainQuest.quest_type == (int)QuestType.Accomplish)
                {
                    //미션 완료조건이 맞으면 요청  
                    QuestLowData.DataInfo questData = LowDataMgr.GetQuestData( mainQuest.quest_id );
                    if (questData.flagValue02 <= mainQuest.quest_progress ) 
                    {
                        Singleton<WebSender>.instance.P_QUEST_CLEAR( mainQuest.quest_id );
                    }
                }
            }
            else
            {
                // An unknown id gets a new QuestData whose type comes from low data, and no
                // completion check runs for it on this pass.
                NetData.QuestData data = new NetData.QuestData();
                data.quest_id = quest_id_arr[i];
                data.quest_progress = add_state_arr[i];
                data.quest_type = LowDataMgr.GetQuestData( quest_id_arr[ i ] ).questType;
                data.quest_complete_dt = 1000d;
                Immortal<NetData>.instance.AddQuestData( data );
            }
        }
    }
}
