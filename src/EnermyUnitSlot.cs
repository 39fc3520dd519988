using UnityEngine;

/// <summary>
/// Shows one enemy of the stage on the unit list: icon, grade, class and element. Id 0 leaves the
/// slot as it is (the caller hides it).
/// </summary>
public class EnermyUnitSlot : SlotBase
{
	public UISprite Icon;
	public UISprite GradeSpr;
	public UISprite classIcon;
	public UISprite elementIcon;
	public UILabel NameLabel;

	public void Init(uint enemyId)
	{
		if (enemyId == 0)
			return;

		UnitLowData.EnemyInfo data = LowDataMgr.GetUnitOfEnemyData(enemyId);
		if (data == null)
			return;

		Immortal<AtlasMgr>.instance.SetUnitTex(Icon, LowDataMgr.GetUnitResourceData(data.resource).icon);
		UIHelper.ChangeGradeSprite(GradeSpr, data.grade, 0.6f);
		classIcon.spriteName = MathHelper.ClassimgToSring(data.profession);
		elementIcon.spriteName = MathHelper.PropertiToString((byte)data.property);
		NameLabel.text = LowDataMgr.GetLocale(data.stringId).title;
	}
}
