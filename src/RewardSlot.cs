/*
 * Shows one gacha result. All three sprites are hidden first, then the one that fits reward_type
 * is shown with a table icon or a fixed sprite name, and stackable rewards get a comma-formatted
 * count. Units, equipment and unknown types show no count, and every slot is then passed to
 * MagicShopInfoPanel.SetViewData.
 */
using UnityEngine;

/// <summary>
/// One reward of a result screen: the reward's icon by its type (unit, equipment, gold, cash,
/// heart, material, energy, pvp sword) and its amount.
/// </summary>
public class RewardSlot : MonoBehaviour
{
	public void Init(NetData.GachaData data)
	{
		UISprite itemSprite = UIBasePanel.Find<UISprite>(transform, "ItemSprite");
		UISprite unitSprite = UIBasePanel.Find<UISprite>(transform, "UnitSprite");
		UISprite equipSprite = UIBasePanel.Find<UISprite>(transform, "EquipItemSprite");
		UILabel itemCount = UIBasePanel.Find<UILabel>(transform, "ItemCountLabel");

		// Hiding everything first keeps a reused slot from showing a sprite left over from its
		// previous reward.
		itemSprite.gameObject.SetActive(false);
		unitSprite.gameObject.SetActive(false);
		equipSprite.gameObject.SetActive(false);
		itemCount.gameObject.SetActive(true);

		switch (data.reward_type)
		{
			case 1:
				// The unit icon takes two lookups: the grade info for pc_id with a second argument
				// of 0, then the resource row that its resource field names.
				UnitLowData.GradeInfo unitData = LowDataMgr.GetUnitGradeInfo(data.userPc.pc_id, 0);
				Show(unitSprite, LowDataMgr.GetUnitResourceData((uint)unitData.resource).icon);
				itemCount.gameObject.SetActive(false);
				break;
			case 2:
				Show(equipSprite, LowDataMgr.GetEquipmentData(data.userItem.item_id).icon);
				itemCount.gameObject.SetActive(false);
				break;
			case 3:
				Show(itemSprite, "n_icon_gold");
				itemCount.text = UnitSummonPanel.SetValueComma(data.gold);
				break;
			case 5:
				Show(itemSprite, "n_icon_ruby");
				itemCount.text = UnitSummonPanel.SetValueComma(data.cash);
				break;
			case 6:
				Show(itemSprite, "n_redjewel");
				itemCount.text = UnitSummonPanel.SetValueComma(data.heart);
				break;
			case 7:
				Show(itemSprite, LowDataMgr.GetItemLowdata((uint)data.userMaterial.material_id).icon);
				itemCount.text = UnitSummonPanel.SetValueComma(data.userMaterial.cnt);
				break;
			case 10:
				Show(itemSprite, "n_energy");
				itemCount.text = UnitSummonPanel.SetValueComma(data.energy);
				break;
			case 11:
				Show(itemSprite, "n_icon_pvp_01");
				itemCount.text = UnitSummonPanel.SetValueComma(data.pvp_sword);
				break;
			// Unknown types show no sprite and no count.
			default:
				itemCount.gameObject.SetActive(false);
				break;
		}

		MagicShopInfoPanel.SetViewData(gameObject, data);
	}

	void Show(UISprite sprite, string spriteName)
	{
		sprite.spriteName = spriteName;
		sprite.gameObject.SetActive(true);
	}
}
