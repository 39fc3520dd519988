using UnityEngine;

/// <summary>
/// Shows an item: its icon, name (with its enchant) and star grade (view UI/Forge/ForgeResultPanel).
/// Opened with the item, then whether it was just forged; a chat row opens it for the item it links.
/// Success and Close go back.
/// </summary>
public class ForgeResultPanel : UIBasePanel
{
	public UISprite ItemSprite;
	public UILabel ItemNameLabel;
	public UILabel GradeLabel;
	public GameObject SuccessButton;
	public GameObject CloseButton;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(SuccessButton).onClick = (GameObject go) => Close();
		UIEventListener.Get(CloseButton).onClick = (GameObject go) => Close();
	}

	public override void LateInit()
	{
		base.LateInit();

		NetData.ItemData item = (NetData.ItemData)parameters[0];
		ItemSprite.spriteName = LowDataMgr.GetEquipmentData(item.item_id).icon;
		ItemNameLabel.text = LowDataMgr.GetLocale(LowDataMgr.GetEquipmentData(item.item_id).stringId).title;
		if (item.enchant_grade > 0)
			ItemNameLabel.text = "+" + item.enchant_grade + " " + ItemNameLabel.text;
		GradeLabel.text = UIHelper.GetItemGradeName(item);
	}
}
