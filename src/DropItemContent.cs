using UnityEngine;

/// <summary>
/// One item cell of a drop or reward list. Init takes the slot type and the item id.
/// </summary>
public class DropItemContent : SlotBase
{
	public enum SlotType
	{
		Equipment,
		Piece,
	}

	public UISprite Icon;
	public UILabel NameLbl;
	public GameObject SelectMark;

	SlotType type;
	public uint Id { get; private set; }

	public override void Init(params object[] _baseData)
	{
		type = (SlotType)_baseData[0];
		Id = (uint)_baseData[1];
		base.Init(_baseData);
	}

	public override void FillSlot()
	{
		base.FillSlot();

		// Equipment comes from the equipment table, pieces from the item table.
		if (type == SlotType.Equipment)
		{
			EquipmentLowData.DataInfo data = LowDataMgr.GetEquipmentData(Id);
			Icon.spriteName = data.icon;
			NameLbl.text = LowDataMgr.GetLocale(data.stringId).title;
		}
		else
		{
			ItemLowData.DataInfo data = LowDataMgr.GetItemLowdata(Id);
			Icon.spriteName = data.icon;
			NameLbl.text = LowDataMgr.GetLocale(data.stringId).title;
		}
		SetSelect(false);
	}

	public void SetSelect(bool select)
	{
		SelectMark.SetActive(select);
	}
}
