using UnityEngine;

/// <summary>
/// The ticket's description beside the choice list: the grade of the item it gives.
/// </summary>
public class SelectTicketInfo : MonoBehaviour
{
	public UISprite GradeSprite;

	public void LateInit()
	{
		SelectTicketPanel panel = GetComponentInParent<SelectTicketPanel>();
		UIHelper.ChangeGradeSprite(GradeSprite, panel.grade, 1f);
	}
}
