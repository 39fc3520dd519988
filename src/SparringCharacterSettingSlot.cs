/*
 * Shows one unit card in the sparring setup. When a unit id is set it fills the name, attack,
 * defense and HP labels and initializes the embedded DeffenseSlot; otherwise it shows the empty
 * card. SetTargetUnit shows an attribute comparison against an opposing unit only when both ids
 * are non-zero.
 */
using UnityEngine;

public class SparringCharacterSettingSlot : SlotBase
{
	UILabel UnitName;
	UILabel AtkLabel;
	UILabel DefLabel;
	UILabel HpLabel;
	Transform Info;
	DeffenseSlot defslot;
	Transform AttriButePanel;

	/// <summary>
	/// Guards InitControls so the child lookups run only once, even if it is called again.
	/// </summary>
	bool FirstInitControls = true;

    public uint unitGsn;

    public override void Init(params object[] _baseData)
    {
        // unitGsn is assigned before base.Init, so anything reached from base.Init already sees
        // the new id. The first argument must be a boxed uint, or the cast throws.
        unitGsn = (uint)_baseData[0];
        base.Init(_baseData);
    }

    protected override void InitControls()
    {
        base.InitControls();

		if(!FirstInitControls)
			return;

		FirstInitControls = false;

		Info = transform.FindChild("info");
		UnitName = transform.FindChild("info/UnitName").GetComponent<UILabel>();
		AtkLabel = transform.FindChild("info/AtkLabel").GetComponent<UILabel>();
		DefLabel = transform.FindChild("info/DefLabel").GetComponent<UILabel>();
		HpLabel = transform.FindChild("info/HpLabel").GetComponent<UILabel>();
		AttriButePanel = transform.FindChild("Root/AttriButePanel");
		AttriButePanel.gameObject.SetActive(false);

		defslot = transform.FindChild("Root").GetComponent<DeffenseSlot>();
    }

	public void SetTargetUnit (uint targetunitGsn)
	{
		// Visibility is set before the early returns, so a zero id on either side leaves the panel
		// hidden.
		AttriButePanel.gameObject.SetActive(targetunitGsn != 0 && unitGsn != 0);

		if(unitGsn == 0 ||
			targetunitGsn == 0)
			return;

		UnitLowData.DataInfo ownData = LowDataMgr.GetUnitData(Immortal<NetData>.instance.GetUnitData(unitGsn).pc_id);
		if(ownData == null)
			return;

		UnitLowData.DataInfo enemyData = LowDataMgr.GetUnitData(Immortal<NetData>.instance.GetUnitData(targetunitGsn).pc_id);
		if(enemyData == null)
			return;

		// The enemy's property is passed first and the own unit's property second.
		DeffenseSlot.SetAttriButeData(AttriButePanel, enemyData.property, ownData.property, true);
	}

    public override void FillSlot()
    {
        base.FillSlot();

        if (unitGsn != 0)
        {
			Info.gameObject.SetActive(true);
			defslot.gameObject.SetActive(true);

			transform.FindChild("emptyCard").gameObject.SetActive(false);

			NetData.UnitData unitData = Immortal<NetData>.instance.GetUnitData(unitGsn);

			UnitLowData.GradeInfo unitGradeData = LowDataMgr.GetUnitGradeData(unitData.pc_id, unitData.star_grade, unitData.pc_awaken_type);
	        UnitName.text = LowDataMgr.GetLocale(unitGradeData.stringId).title;
            // The "0.##" format prints at most two decimals and drops trailing zeros, so 3.456
            // becomes "3.46" and 10 becomes "10".
            AtkLabel.text = NetData.UnitSlotData.CreateSlotData(unitData, true).GetUnitStatus("Atk").ToString("0.##");
            DefLabel.text = NetData.UnitSlotData.CreateSlotData(unitData, true).GetUnitStatus("Def").ToString("0.##");
            HpLabel.text = NetData.UnitSlotData.CreateSlotData(unitData, true).GetUnitStatus("Hp").ToString("0.##");

			// Clears the slot's selection before initializing it again with this unit.
			defslot.SelectUnitGsn = 0;
			defslot.Init(unitGsn);
		}
		else
		{
			UIReset();
		}
    }

	public void UIReset()
	{
		Info.gameObject.SetActive(false);
		defslot.gameObject.SetActive(false);
		
		transform.FindChild("emptyCard").gameObject.SetActive(true);
	}
}
