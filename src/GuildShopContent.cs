/*
 * One guild shop row that shows a buff item from StoreLowData and buys it on tap. A tap is first
 * refused for members at position 3, then checked against guild gold. After that it is confirmed
 * in a gold popup before P_GUILD_BUFF_BUY is sent with the store id.
 */
using UnityEngine;
using TinyJSON;

public class GuildShopContent : SlotBase
{
    public GameObject goldgroup;
    public GameObject defaultgroup;

    public UILabel itemname;
    public UILabel goldlabel;
    public UILabel buylimitlabel;

    public UISprite costicon;
    public UISprite buildback;

    public UILabel defaultLbl;
    public UILabel itemcontentLbl;

    private StoreLowData.GuildInfo guildInfo;

    public override void Init(params object[] _baseData)
    {
        guildInfo = _baseData[0] as StoreLowData.GuildInfo;
        base.Init(_baseData);
    }

    protected override void InitControls()
    {
        base.InitControls();

        UIEventListener.Get(base.gameObject).onClick = delegate (GameObject sender)
        {
            // Position 3 is the ordinary member rank, as in the member list; every other position
            // may buy.
            if (Immortal<NetData>.instance.MyGuildInfoData.myGuildData.guild_position == 3)
            {
                StartCoroutine(UIHelper.ErrPopup("길드원은 구매 불가"));
                return;
            }

            string comment = string.Empty;
            // The shortfall shown is the price minus the guild gold: with 700 gold and a price of
            // 1,000, the locale 50051 text gets 300.
            if (Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_gold < (ulong)guildInfo.guildGold)
            {
                comment = string.Format(LowDataMgr.GetLocale(50051).desc, (guildInfo.guildGold - Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_gold));
                Immortal<UIMgr>.instance.OpenPopup(comment);
                return;
            }

            Immortal<UIMgr>.instance.OpenPopup(eAssetType.GOLD, LowDataMgr.GetLocale(guildInfo.stringId).title, (int)guildInfo.guildGold, eAssetType.GOLD, delegate (bool type)
            {
                if (type)
                {
                    Singleton<WebSender>.instance.P_GUILD_BUFF_BUY(guildInfo.storeId, delegate (Variant response)
                     {
                         // Success needs no handling here; an error code just ends the callback.
                         if ((string)response["ecode"] != "0")
                             return;
                     });
                }
            });
        };
    }

    public override void FillSlot()
    {
        base.FillSlot();
        costicon.spriteName = "n_icon_gold";
        itemname.text = LowDataMgr.GetLocale(guildInfo.stringId).title;
        goldlabel.text = guildInfo.guildGold.ToString("N0");
        buildback.spriteName = guildInfo.icon;
        buylimitlabel.text = "길마, 부길마 전용";
        // Buff types 1 to 3 each pick a description; any other type leaves the label as it was.
        if (guildInfo.buffType == 1)
            itemcontentLbl.text = LowDataMgr.GetLocale(5631).title;
        if (guildInfo.buffType == 2)
            itemcontentLbl.text = LowDataMgr.GetLocale(5632).title;
        if (guildInfo.buffType == 3)
            itemcontentLbl.text = LowDataMgr.GetLocale(5633).title;
    }
}
