/*
 * Shows one line of a collect-all mail result. Init takes a MailPanel.MailData as its first
 * argument, looks up the mail's table row by mail_id and chooses a message and icon from the row's
 * reward type. SetItemValue rewrites only the message, using a row and amount from the caller. For
 * a reward type without a case, the label and sprite keep whatever they held before, and the count
 * label stays hidden.
 */
using UnityEngine;

public class AllGetMailObject : SlotBase {

    public UISprite ItemSprite;
    public UILabel ItemCount;
    public UILabel InfoLabel;

    /// <summary>
    /// Set by Init; SetItemValue does not read it.
    /// </summary>
    public MailPanel.MailData _MailData;

    public override void Init(params object[] _baseData)
    {
        base.Init(_baseData);
        // The amount appears inside InfoLabel's sentence, so the separate count label is always
        // hidden.
        ItemCount.gameObject.SetActive(false);
        
        // The first argument must be a MailPanel.MailData, or the cast throws; mail_id is narrowed
        // to ushort for the table lookup.
        _MailData = (MailPanel.MailData)_baseData[0];
        MailLowData.DataInfo data = LowDataMgr.GetMailData((ushort)_MailData._MailData.mail_id);

        // Currency types use fixed sprite names, while types 7, 9, 17 and 20 fetch the item row
        // through itemLink to get its localized name and icon. Counts use "N0" formatting, so
        // 12345 shows as "12,345" in cultures that group digits with commas.
        switch (data.rewardType)
        {
            case 3:
                InfoLabel.text = "골드를 " + _MailData.Count.ToString("N0") + "개 획득하였습니다";
                ItemSprite.spriteName = "n_icon_gold";
                // Resizes the widget to the sprite's native size, because the icons differ in
                // dimensions.
                ItemSprite.MakePixelPerfect();
                break;
            case 5:
                InfoLabel.text = "루비를 " + _MailData.Count.ToString("N0") + "개 획득하였습니다";
                ItemSprite.spriteName = "n_icon_ruby";
                ItemSprite.MakePixelPerfect();
                break;
            case 6:
                InfoLabel.text = "하트를 " + _MailData.Count.ToString("N0") + "개 획득하였습니다";
                ItemSprite.spriteName = "n_redjewel";
                ItemSprite.MakePixelPerfect();
                break;
			case 7:
			case 9:
			case 17:
			case 20:
                {
                    // A missing itemLink row makes itemdata null, and the next line would then
                    // throw.
                    ItemLowData.DataInfo itemdata = LowDataMgr.GetItemLowdata(data.itemLink);
                    InfoLabel.text = LowDataMgr.GetLocale(itemdata.stringId).title + " " + _MailData.Count.ToString("N0") + "개 획득하였습니다"; ;
                    ItemSprite.spriteName = itemdata.icon;
                    ItemSprite.MakePixelPerfect();
                }
                break;
            case 10:
                InfoLabel.text = "에너지 " + _MailData.Count.ToString("N0") + "개 획득하였습니다"; ;
                ItemSprite.spriteName = "n_energy";
                ItemSprite.MakePixelPerfect();
                break;
            case 11:
                InfoLabel.text = "PVP재화를 " + _MailData.Count.ToString("N0") + "개 획득하였습니다";
                ItemSprite.spriteName = "n_icon_pvp_01";
                ItemSprite.MakePixelPerfect();
                break;
            case 12:
                InfoLabel.text = "사파이어를 " + _MailData.Count.ToString("N0") + "개 획득하였습니다";
                ItemSprite.spriteName = "n_icon_sapphire";
                ItemSprite.MakePixelPerfect();
                break;
            case 16:
                InfoLabel.text = "레이드 티켓을 " + _MailData.Count.ToString("N0") + "개 획득하였습니다";
                ItemSprite.spriteName = "n_icon_bossraid_01";
                ItemSprite.MakePixelPerfect();
                break;
        }
    }

    /// <summary>
    /// Only the text changes here; the sprite set by Init stays as it is. Type 20 gets its own
    /// fixed wording here instead of the item-name lookup that Init uses for it.
    /// </summary>
    public void SetItemValue(MailLowData.DataInfo data, uint value)
    {
        switch (data.rewardType)
        {
            case 3:
                InfoLabel.text = "골드를 " + value.ToString("N0") + "개 획득하였습니다";
                break;
            case 5:
                InfoLabel.text = "루비를 " + value.ToString("N0") + "개 획득하였습니다";
                break;
            case 6:
                InfoLabel.text = "하트를 " + value.ToString("N0") + "개 획득하였습니다";
                break;
			case 7:
			case 9:
			case 17:
                {
                    ItemLowData.DataInfo itemdata = LowDataMgr.GetItemLowdata(data.itemLink);
                    InfoLabel.text = LowDataMgr.GetLocale(itemdata.stringId).title + " " + value.ToString("N0") + "개 획득하였습니다"; ;
                }
                break;
            case 10:
                InfoLabel.text = "에너지 " + value.ToString("N0") + "개 획득하였습니다"; ;
                break;
            case 11:
                InfoLabel.text = "PVP재화를 " + value.ToString("N0") + "개 획득하였습니다";
                break;
            case 12:
                InfoLabel.text = "사파이어를 " + value.ToString("N0") + "개 획득하였습니다";
                break;
            case 16:
                InfoLabel.text = "레이드 티켓을 " + value.ToString("N0") + "개 획득하였습니다";
                break;
            case 20:
                InfoLabel.text = "진주 " + value.ToString("N0") + "개 획득하였습니다";
                break;
        }
    }
}
