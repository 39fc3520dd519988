using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The equipment a choice ticket can be exchanged for: every item of the panel's item state
/// (weapon, defence, accessory). Clicking a row passes its id to the panel's callBack and closes
/// the panel.
/// </summary>
public class SelectTickList : MonoBehaviour
{
	public UIGrid Grid;
	public GameObject ItemSlot;
	public UILabel SmeltPriceLbl;

	private SelectTicketPanel parentPanel;
	private List<GameObject> rows = new List<GameObject>();

	public void Init()
	{
		parentPanel = GetComponentInParent<SelectTicketPanel>();
	}

	public void LateInit()
	{
		SmeltPriceLbl.gameObject.SetActive(parentPanel.ePanelType == SelectTicketPanel.PanelType.Smelt);
	}

	public void ShowList(int type, params object[] args)
	{
		for (int i = 0; i < rows.Count; i++)
			Destroy(rows[i]);
		rows.Clear();

		foreach (EquipmentLowData.DataInfo data in LowDataMgr.EquipmentDataDic.Values)
		{
			if (data.equipmentType != (byte)parentPanel.eItemState)
				continue;

			GameObject row = Instantiate(ItemSlot) as GameObject;
			row.transform.parent = Grid.transform;
			row.transform.localScale = Vector3.one;
			row.SetActive(true);
			UIBasePanel.Find<UISprite>(row.transform, "Icon").spriteName = data.icon;
			UIBasePanel.Find<UILabel>(row.transform, "NameLbl").text = LowDataMgr.GetLocale(data.stringId).title;

			uint id = data.id;
			UIEventListener.Get(row).onClick = delegate(GameObject go)
			{
				if (parentPanel.callBack != null)
					parentPanel.callBack((int)id);
				Immortal<UIMgr>.instance.Prev(1);
				parentPanel.Close();
			};
			rows.Add(row);
		}
		Grid.Reposition();
	}

	public void SetSmeltPrice(uint price)
	{
		SmeltPriceLbl.text = UnitSummonPanel.SetValueComma(price);
	}
}
