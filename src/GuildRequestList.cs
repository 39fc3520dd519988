/*
 * Request list whose Init defers to ListBase and whose ShowList does nothing.
 */
using UnityEngine;

public class GuildRequestList : ListBase<GuildRequestPanel>
{
    protected override void Init()
    {
        base.Init();
    }

    public override void ShowList(int type, params object[] args)
    {
    }
}
