/*
 * Fills the guild shop popup with one GuildShopContent row per entry of the guild shop table, in
 * the dictionary's key order, then resets the scroll position.
 */
using UnityEngine;

public class GuildShopList : ListBase<GuildShopPanel>
{
    public GameObject preFab;

    protected override void Init()
    {
        base.Init();
    }

    public override void ShowList(int type, params object[] args)
    {
        ClearContents();

        var dic = LowDataMgr.GetGuildShopDic();
        foreach (var key in dic.Keys)
        {
            var guid = AddContents(preFab);
            GuildShopContent _content = guid.GetComponent<GuildShopContent>();
            _content.Init(dic[key]);
        }
        
        ResetPosition();
    }

}
