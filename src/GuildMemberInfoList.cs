/*
 * Fetches another guild's member list from the server and adds one GuildMemberInfoContent row per
 * member.
 */
using UnityEngine;
using TinyJSON;

public class GuildMemberInfoList : ListBase<GuildMemberInfoPanel>
{
    public GameObject preFab;
    protected override void Init()
    {
        base.Init();
    }

    public override void ShowList(int type, params object[] args)
    {
        ClearContents();
        // The gsn is read from the parent panel, so the parent must set guildData first. On an
        // error code the list stays empty after the clear.
        Singleton<WebSender>.instance.P_GUILD_OTHER_MEMBER_LIST(parentPanel.guildData.guild_gsn, delegate (Variant response)
        {
            if ((string)response["ecode"] != "0")
                return;

            var memberdata = Immortal<NetData>.instance.OtherGuildData.guildMemberDataList;

            for (int i = 0; i < memberdata.Count; i++)
            {
                var guid = AddContents(preFab);
                GuildMemberInfoContent _content = guid.GetComponent<GuildMemberInfoContent>();
                _content.Init(memberdata[i]);
            }
            ResetPosition();
        });
    }
}
