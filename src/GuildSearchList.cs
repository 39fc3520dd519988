/*
 * Search result list whose ShowList only clears its rows and resets the scroll position.
 */
using UnityEngine;
public class GuildSearchList : ListBase<GuildSearchPanel>
{
    public GameObject preFab;
    public UIGrid grid;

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
