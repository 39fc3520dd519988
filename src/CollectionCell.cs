using UnityEngine;

/// <summary>
/// One hero in the collection grid: icon, stars, dimmed when not owned, and a highlight while
/// selected. Selecting shows the hero's model on the collection panel.
/// </summary>
public class CollectionCell : FreeScrollViewCell
{
	public UISprite icon;
	public UISprite starimg;
	public UISprite selectimg;

	CollectionCellItem item;

	public override void UpdateData(FreeCellData CellData)
	{
		UIEventListener.Get(this.gameObject).onClick = (go) => SelectItem();
		item = CellData as CollectionCellItem;
		CollectionScrollView.Slotdata slotdata = item.slotdata;

		Immortal<AtlasMgr>.instance.SetUnitTex(icon, slotdata.iconname);
		// Heroes the player has never owned are shown greyed out.
		icon.color = slotdata.ishave ? Color.white : new Color(0.5f, 0.5f, 0.5f);
		starimg.spriteName = MathHelper.StarGradeToString(slotdata.starcount, slotdata.isAwaken);
		starimg.MakePixelPerfect();
		selectimg.gameObject.SetActive(slotdata.bcheck);
	}

	/// <summary>
	/// Marks this hero as the only selected one, redraws the grid and shows its model.
	/// </summary>
	public void SelectItem()
	{
		foreach (CollectionScrollView.Slotdata data in item.parent.itemlist)
		{
			data.bcheck = false;
		}
		item.slotdata.bcheck = true;
		item.parent.UpdateList();

		item.slotdata.parent.SetCharModel(item.slotdata.npcid, item.slotdata.isAwaken);
	}
}
