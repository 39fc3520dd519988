/*
 * Shows a unit's icon, name and attack, defence and HP from the gsn passed to Init, and opens the
 * full unit info panel from its info button. The info panel receives this slot's SetDataCall. One
 * frame after opening, its single button is set to shut down the UI and open the unit manager for
 * this unit.
 */
using UnityEngine;
using System.Collections;

using System;

public class UnitMiniInfoPanel : SlotBase 
{
	public GameObject InfoBtn;
		
	public GameObject Center;
	public UISprite Icon;
	public UILabel nameLbl;
	public UILabel atkLbl;
	public UILabel defLbl;
	public UILabel hpLbl;
	
	NetData.UnitData unitData;
	
	uint unitGsn = 0;
	
	public Action SetDataCall;
	public override void Init (params object[] _baseData)
	{
		base.Init(_baseData);
		
		unitGsn = 0;
		unitData = null;
		
		if(_baseData.Length > 0)
		{
			// The first argument is unboxed directly, so it must be a boxed uint; any other type
			// throws.
			unitGsn = (uint)(_baseData[0]);
			unitData = Immortal<NetData>.instance.GetUnitData(unitGsn);
		}

		
		UIEventListener.Get(InfoBtn).onClick = (go) => {
			
			if(unitData != null)
			{
				TutorialMgr.SendEvent(313);
				GameObject obj = UIMgr.Open("UnitInfoPanel", unitData, Vector3.zero);
				obj.GetComponent<UnitInfoPanel>().SetDataCall = SetDataCall;
				obj.GetComponent<UnitInfoPanel>().bGetItemLink = true;

				StartCoroutine(SetBtnDelay(obj));
			}
		};
		SetData();
	}
	
	
	void SetData()
	{
		if(unitData != null)
		{
			Center.SetActive(true);
			
			var charInfo = LowDataMgr.GetUnitData(unitData.pc_id);
			// Name and icon come from the unit's default grade rather than its current data.
			var grade = LowDataMgr.GetUnitGradeData(charInfo.id, (int)charInfo.defaultGrade, 0);
			var resource = LowDataMgr.GetUnitResourceData(grade.resource);
			
			Immortal<AtlasMgr>.instance.SetUnitTex(Icon,resource.icon);
			
			nameLbl.text = LowDataMgr.GetLocale(grade.stringId).title;
			// Each stat builds its own slot data from unitData and reads one value from it.
			atkLbl.text = NetData.UnitSlotData.CreateSlotData(unitData,true).GetUnitStatus("Atk").ToString();
			defLbl.text = NetData.UnitSlotData.CreateSlotData(unitData,true).GetUnitStatus("Def").ToString();
			hpLbl.text = NetData.UnitSlotData.CreateSlotData(unitData,true).GetUnitStatus("Hp").ToString();
		}
		else
		{
			Center.SetActive(false);
		}
	}
	
	/// <summary>
	/// Sets up the info panel's button one frame after opening; the button closes all UI and opens
	/// the unit manager at this unit's pc_gsn.
	/// </summary>
	IEnumerator SetBtnDelay(GameObject obj)
	{
		yield return null;
		obj.GetComponent<UnitInfoPanel>().SetOneButtonType(LowDataMgr.GetLocale(7060).title, () => {
			
			UIMgr.UIShutDown();
			UIMgr.Open("UnitManagerPanel", UnitManagerPanel.PanelType.None , unitData.pc_gsn);
		}, true, () => { });
	}
}
