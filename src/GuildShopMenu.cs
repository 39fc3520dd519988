/*
 * Guild shop tab that builds the same rows as GuildShopList from the guild shop table. It parents
 * them under its own grid and lays out that grid again instead of resetting the scroll.
 */
using UnityEngine;

public class GuildShopMenu : ListBase<MyGuildPanel>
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

        var dic = LowDataMgr.GetGuildShopDic();
        foreach(var key in dic.Keys)
        {
            var guid = AddContents(preFab, grid.transform);
            GuildShopContent _content = guid.GetComponent<GuildShopContent>();
            _content.Init(dic[key]);
        }
        grid.Reposition();
    }
}
