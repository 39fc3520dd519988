/*
 * Runs a ticket-choice popup used for either gacha or smelting. LateInit reads up to four optional
 * parameters (grade, panel type, item slot and a callback), then readies the list and info parts
 * and shows the list's first page. The close button steps UIMgr back one screen and closes this
 * panel. SetSmeltPrice forwards the price to the list.
 */
using UnityEngine;

public class SelectTicketPanel : UIBasePanel
{
	public SelectTicketPanel.PanelType ePanelType;

	public enum PanelType
	{
		Gacha,
		Smelt
	}

	public enum SelectItemState
	{
		Weapon = 1,
		Def = 2,
		Accessory = 3
	}

	public GameObject closeBtn;

	public GameObject center;

	public SelectTickList selectTicketlist;

	public SelectTicketInfo selectTicketInfo;

	/// <summary>
	/// Set from parameters[3] with an as cast, so it becomes null when that value is not an
	/// Action&lt;int&gt;.
	/// </summary>
	public System.Action<int> callBack;

	public uint grade;

	public SelectTicketPanel.SelectItemState eItemState = SelectTicketPanel.SelectItemState.Weapon;

	public override void Init()
	{
		base.Init();
		UIEventListener.Get(this.closeBtn).onClick = delegate(GameObject go)
		{
			Immortal<UIMgr>.instance.Prev(1);
			base.Close();
		};
		this.selectTicketlist.Init();
	}

	public override void LateInit()
	{
		base.LateInit();
		// A parameter that is missing leaves the field with its earlier value, for example Weapon
		// for eItemState.
		if (this.parameters.Length > 0)
		{
			this.grade = (uint)this.parameters[0];
		}
		if (this.parameters.Length > 1)
		{
			this.ePanelType = (SelectTicketPanel.PanelType)this.parameters[1];
		}
		if (this.parameters.Length > 2)
		{
			this.eItemState = (SelectTicketPanel.SelectItemState)this.parameters[2];
		}
		if (this.parameters.Length > 3)
		{
			this.callBack = (this.parameters[3] as System.Action<int>);
		}
		this.selectTicketlist.LateInit();
		this.selectTicketInfo.LateInit();
		this.selectTicketlist.ShowList(0, new object[0]);
	}

	public void SetSmeltPrice(uint _price)
	{
		this.selectTicketlist.SetSmeltPrice(_price);
	}
}
