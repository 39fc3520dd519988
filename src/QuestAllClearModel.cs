/*
 * Applies the result of clearing all quests: guild data and join_guild_gsn, received materials,
 * and each received quest inserted or updated by quest_id. User info is set inside the materials
 * step and again at the end.
 */
using System.Collections.Generic;

public class QuestAllClearModel : ProtocolModel
{
    public NetData.UserInfo user_main_info = null;
    private NetData.GuildData guild = null;
    public List<NetData.MaterialItemData> user_materials = null;
    private List<NetData.QuestData> quests = null;

    public override void ReceiveProcess(string request)
    {
        if (guild != null)
        {
            Immortal<NetData>.instance.MyGuildInfoData.guildData.Set(guild);
            // Keeps userInfo's guild key in step with the guild data just set.
            Immortal<NetData>.instance.userInfo.join_guild_gsn = guild.guild_gsn;
        }
        
        if (user_materials != null)
        {
            for (int i = 0; i < user_materials.Count; ++i)
            {
                Immortal<NetData>.instance.AddMaterialItemData(user_materials[i]);
            }

            if (user_main_info != null)
            {
                Immortal<NetData>.instance.userInfo.Set(user_main_info);
            }
        }

        // The loop has no guard, so quests must be non-null.
        foreach(var quest in quests )
        {
            if( Immortal<NetData>.instance.QuestDic.ContainsKey( quest.quest_id ) == false )
            {
                Immortal<NetData>.instance.QuestDic.Add( quest.quest_id, quest );
            }
            else
            {
                // Known quests are updated in place through Set, so the dictionary keeps its
                // existing objects.
                Immortal<NetData>.instance.QuestDic[ quest.quest_id ].Set( quest );
            }
        }

        // This call is unconditional, unlike the guarded one inside the materials block.
        Immortal<NetData>.instance.userInfo.Set(user_main_info);
    }
}
