using UnityEngine;

/// <summary>
/// The equipment screen of one unit's slot, opened with the unit gsn and the gsn of the item in
/// the slot (0 for none). The left side shows that item; UpdateLeftData changes it.
/// </summary>
public class EquipmentManagePanel : UIBasePanel
{
	public uint unitGsn;
	public uint itemGsn;
	public UnitItemSlot LeftSlot;

	public override void LateInit()
	{
		base.LateInit();
		if (parameters.Length > 1)
		{
			unitGsn = (uint)parameters[0];
			itemGsn = (uint)parameters[1];
		}
		UpdateLeftData(unitGsn, itemGsn);
	}

	public void UpdateLeftData(uint _unitGsn, uint _itemGsn)
	{
		unitGsn = _unitGsn;
		itemGsn = _itemGsn;

		NetData.ItemData item = Immortal<NetData>.instance.GetItemData(itemGsn);
		LeftSlot.gameObject.SetActive(item != null);
		if (item != null)
			LeftSlot.Setup(item, UnitItemSlot.eItemType.Armor, true);
	}
}
