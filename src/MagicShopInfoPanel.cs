using UnityEngine;

/// <summary>
/// The magic shop's contents screen. SetViewData gives a reward slot its grade frame: the star
/// grade of a unit or equipment reward; other rewards have none.
/// </summary>
public class MagicShopInfoPanel : UIBasePanel
{
	public static void SetViewData(GameObject slotObj, NetData.GachaData data)
	{
		UISprite gradeSprite = UIBasePanel.Find<UISprite>(slotObj.transform, "GradeSprite");
		if (data.reward_type == 1)
		{
			gradeSprite.gameObject.SetActive(true);
			UIHelper.ChangeGradeSprite(gradeSprite, data.userPc.star_grade, 1f, data.userPc.pc_awaken_type, data.userPc.pc_transcend_grade);
		}
		else if (data.reward_type == 2)
		{
			gradeSprite.gameObject.SetActive(true);
			UIHelper.ChangeGradeSprite(gradeSprite, data.userItem.star_grade, 1f);
		}
		else
		{
			gradeSprite.gameObject.SetActive(false);
		}
	}
}
