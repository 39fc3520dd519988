using UnityEngine;

/// <summary>
/// One item of the ticket result: the won equipment's icon and grade, or an empty slot for null.
/// </summary>
public class SelectTicketEquipResultContent : MonoBehaviour
{
	public UISprite Icon;
	public UISprite GradeSprite;

	public void Init(NetData.ItemData itemData)
	{
		Icon.gameObject.SetActive(itemData != null);
		GradeSprite.gameObject.SetActive(itemData != null);
		if (itemData == null)
			return;

		Icon.spriteName = LowDataMgr.GetEquipmentData(itemData.item_id).icon;
		UIHelper.ChangeGradeSprite(GradeSprite, itemData.star_grade, 1f);
	}
}
