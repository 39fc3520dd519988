/*
 * Member list whose ShowList only empties the rows and resets the scroll position.
 */
using UnityEngine;

public class GuildMemberList : ListBase<GuildMemberPanel>
{
    protected override void Init()
    {
        base.Init();
    }

    public override void ShowList(int type, params object[] args)
    {
        ClearContents();
        ResetPosition();
        
    }
}
