/*
 * Fills one relation row in a free-form scroll view: a name, up to as many unit icons as there are
 * icon slots, and up to three ability lines. Each ability whose id is non-zero is shown as its
 * localized name followed by its value, scaled down with a "%" suffix when its measure is 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionRelationCell : FreeScrollViewCell
{
	public UILabel NameLabel;
	public UILabel OptionLabel_1, OptionLabel_2, OptionLabel_3;

	public List<GameObject> UnitIcons;
	public List<UISprite> UnitIconSprites;

	public override void UpdateData(FreeCellData CellData)
	{
		CollectionRelationData data = CellData as CollectionRelationData;

		// Cells whose data is not a CollectionRelationData are left unchanged.
		if (data == null) return;

		UnitLowData.RelationInfo relationData = data.data;

		NameLabel.text = LowDataMgr.GetLocale(relationData.stringId).desc;

		// Icon slots beyond the relation's hero list are hidden; the hero id is read through its
		// string form.
		for (int i = 0; i < UnitIcons.Count; i++)
		{
			if (i < relationData.heroId.list.Count)
			{
				UnitIcons[i].gameObject.SetActive(true);
				UnitIconSprites[i].spriteName = LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeInfo(uint.Parse(relationData.heroId.list[i].ToString()), 0).resource).icon;
			}
			else
			{
				UnitIcons[i].gameObject.SetActive(false);
			}
		}

		// An ability id of 0 clears its label.
		if (relationData.ability1 != 0)
		{
			EquipmentLowData.AbilityInfo temp = LowDataMgr.GetEquipmentAbilityInfo((ushort)relationData.ability1);
			// Measure 2 divides the value by 10000 and appends "%", e.g. 50000 shows as "5%";
			// other measures show the raw value.
			OptionLabel_1.text = string.Format("{0} {1}{2}", LowDataMgr.GetLocale(temp.stringId).title, relationData.val1Mesure == 2 ? relationData.value1/10000 : relationData.value1, relationData.val1Mesure == 2 ? "%" : string.Empty);
		}
		else
		{
			OptionLabel_1.text = string.Empty;
		}

		if (relationData.ability2 != 0)
		{
			EquipmentLowData.AbilityInfo temp = LowDataMgr.GetEquipmentAbilityInfo((ushort)relationData.ability2);
			OptionLabel_2.text = string.Format("{0} {1}{2}", LowDataMgr.GetLocale(temp.stringId).title, relationData.val2Mesure == 2 ? relationData.value2/10000 : relationData.value2, relationData.val2Mesure == 2 ? "%" : string.Empty);
		}
		else
		{
			OptionLabel_2.text = string.Empty;
		}

		if (relationData.ability3 != 0)
		{
			EquipmentLowData.AbilityInfo temp = LowDataMgr.GetEquipmentAbilityInfo((ushort)relationData.ability3);
			OptionLabel_3.text = string.Format("{0} {1}{2}", LowDataMgr.GetLocale(temp.stringId).title, relationData.val3Mesure == 2 ? relationData.value3/10000 : relationData.value3, relationData.val3Mesure == 2 ? "%" : string.Empty);
		}
		else
		{
			OptionLabel_3.text = string.Empty;
		}

	}
}
