/*
 * Fills one reward row from a mail table row: a comma-grouped amount, an icon picked by reward
 * type, and, for item-linked types, the item's icon and localized name.
 */
using UnityEngine;

/// <summary>
/// One reward of an event package: icon and amount of a mail table row.
/// </summary>
public class ProductRewardObject : MonoBehaviour
{
	public UISprite Icon;
	public UILabel CountLbl;
	public UILabel NameLbl;

	public void Setting(MailLowData.DataInfo data)
	{
		if (data == null)
			return;

		// N0 groups thousands without decimals, e.g. 12500 shows as 12,500 under an English
		// culture.
		CountLbl.text = data.value.ToString("N0");
		NameLbl.text = string.Empty;

		// Unlisted types keep the sprite name already set, and that sprite is still resized.
		switch (data.rewardType)
		{
			case 3:
				Icon.spriteName = "n_icon_gold";
				break;
			case 5:
				Icon.spriteName = "n_icon_ruby";
				break;
			case 6:
				Icon.spriteName = "n_redjewel";
				break;
			case 7:
			case 9:
			case 17:
			case 20:
				{
					ItemLowData.DataInfo itemdata = LowDataMgr.GetItemLowdata(data.itemLink);
					Icon.spriteName = itemdata.icon;
					NameLbl.text = LowDataMgr.GetLocale(itemdata.stringId).title;
				}
				break;
			case 10:
				Icon.spriteName = "n_energy";
				break;
			case 11:
				Icon.spriteName = "n_icon_pvp_01";
				break;
			case 12:
				Icon.spriteName = "n_icon_sapphire";
				break;
			case 16:
				Icon.spriteName = "n_icon_bossraid_01";
				break;
		}
		Icon.MakePixelPerfect();
	}
}
