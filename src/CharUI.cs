/*
 * Animates a unit's experience bar from its earlier experience to its current experience, filling
 * the bar once per level gained and then up to the final fraction. Init reads both experience
 * values and has ComputeLvCount build the list of per-pass fill targets and the starting level.
 * The owner then calls Update every frame. Update advances the bar along that list, raises the
 * shown level and plays a level-up tween each time a pass ends, and returns false once every pass
 * is done or animation is off.
 */
using UnityEngine;
using static NetData;
using System.Collections.Generic;
using DG.Tweening;

public class CharUI
{
    public UILabel	lvLabel;
    public UILabel	ExpLabel;
	public UISprite	propertyIcon;
	public UISprite	gradeIcon;
    public UISprite levelupEffect;

    public UIProgressBar expBar;

    Pc	target;

    uint startExp;
    uint curExp;

    /// <summary>
    /// Fill target for each animation pass: 1 for every whole level gained, then the fraction of
    /// the current level as the last entry.
    /// </summary>
    List<float> upList = new List<float>();
    int effectLvIndex = 0;
    /// <summary>
    /// Level shown on the label; it starts at the starting level and goes up by one per finished
    /// pass that is not the last.
    /// </summary>
    int effectLv = 0;

    float timeVal = 0f;
    bool BarUpdate = false;

    public void Init(PlayerController _owner, Pc _target, bool _BarUpdate)
    {
        target = _target;

        startExp = target.syncData.Exp;

        if (TutorialMgr.TutorialActive)
            curExp = 9999999;
        else
            curExp = Immortal<NetData>.instance.GetUnitData(target.syncData.Gsn).pc_exp;

        effectLvIndex = 0;
        timeVal = 0f;
        upList.Clear();

        BarUpdate = _BarUpdate;

        ComputeLvCount();

        // With animation off, the bar and label jump straight to the final fraction and the
        // current level.
        if (BarUpdate == false)
        {
            expBar.value = upList[upList.Count - 1];
            lvLabel.text = DataManager.GetUnitLevel(target.syncData.Grade, curExp, target.syncData.Transcend).ToString();
        }

        //Assett info를 Close해준다.
        GameObject Info = UIMgr.GetUI("AssetInfoPanel");
        if (Info != null)
            Info.SetActive(false);

        if (levelupEffect != null)
            levelupEffect.gameObject.SetActive(false);
    }

    void ComputeLvCount()
    {
        byte grade = target.syncData.Grade;
        byte transcend = target.syncData.Transcend;

        int startLv = DataManager.GetUnitLevel(grade, startExp, transcend);
        int curLv = DataManager.GetUnitLevel(grade, curExp, transcend);

        int upCount = curLv - startLv;

        // The first pass starts from the old experience's fraction; later passes restart from 0 in
        // Update.
        if (startExp != curExp)
		    timeVal = DataManager.UnitExpToPercent(grade, startExp);
        else
            timeVal = DataManager.UnitExpToPercent(grade, curExp);

        for (int i = 0; i < upCount; ++i)
            upList.Add(1f);

        float value = DataManager.UnitExpToPercent(grade, curExp);
		upList.Add(value);

		// Equals startLv, since Count - 1 is upCount; for example levels 3 to 5 give upList [1, 1,
		// fraction] and effectLv 3, which Update raises to 4 and then 5.
		effectLv = curLv - (upList.Count - 1);

        propertyIcon.spriteName = MathHelper.PropertiToString((byte)target.CharInfo.Property);

		UIHelper.ChangeGradeSprite(gradeIcon, grade, 1f, target.syncData.AwakenType, target.syncData.Transcend);

        if (ExpLabel != null)
        {
            if (target.CharInfo.GetAddDoubleExp() > 0)
                ExpLabel.text = string.Format("Exp {0}", (target.CharInfo.GetAddExp() + "[13FF00]+(" + target.CharInfo.GetAddDoubleExp() + ")[-]"));
            else
                ExpLabel.text = string.Format("Exp {0}", target.CharInfo.GetAddExp());
        }

    }

    public bool Update()
    {
        if (BarUpdate == false) return false;

        if (null == target)
            return false;

        bool bUpdate = false;

		if(effectLvIndex < upList.Count)
		{
			float maxValu = upList[effectLvIndex];

            // Speed grows with the number of passes; with three entries it is 0.8 per second, so a
            // full bar takes 1.25 seconds.
            timeVal += (0.5f + upList.Count * 0.1f) * Time.deltaTime;
			expBar.value = Mathf.Clamp01(timeVal);

			if(timeVal >= maxValu)
			{
				timeVal = 0f;
				effectLvIndex++;

				// Finishing the last pass shows no level-up, because that pass only reaches the
				// partial fraction.
				if(effectLvIndex != upList.Count)
				{
					effectLv++;
					playLevelup();
				}
			}

			bUpdate = true;
		}

		// Set on every call, even after the animation ends.
		lvLabel.text = effectLv.ToString();

        return bUpdate;
    }

    void playLevelup()
    {
        if (levelupEffect == null)
            return;

        levelupEffect.gameObject.SetActive(true);

        // Shrinks the effect slightly over 0.3 seconds while the position tween lifts it 40 units
        // over 1 second; the finish callback then hides it again.
        var scale = levelupEffect.GetComponent<TweenScale>();
        scale.from = Vector3.one;
        scale.to = Vector3.one * 0.9f;
        scale.duration = 0.3f;
        scale.ResetToBeginning();
        scale.PlayForward();


        var pos = levelupEffect.GetComponent<TweenPosition>();
        pos.from = new Vector3(72, -25, 0);
        pos.to = new Vector3(72, 15, 0);
        pos.duration = 1f;
        pos.ResetToBeginning();
        pos.PlayForward();
        pos.SetOnFinished(delegate () { levelupEffect.gameObject.SetActive(false); });
    }
}
