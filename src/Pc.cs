/*
 * Turns a player unit's battle sync data into stats, level, element property and default
 * animations, then lets Unit's own Init finish the setup with the same arguments.
 */
using UnityEngine;

/// <summary>
/// A player's unit, built from its battle sync data.
/// </summary>
public class Pc : Unit
{
	public UnitSyncData syncData;
	public LowDataMgr.UnitCompositionData comData;
	public GameObject ringShadow;
	public InputController inputCtlr = new InputController();

	protected override void Awake()
	{
		base.Awake();
		UnitType = UnitType.Unit;
		ringShadow = new GameObject("RingShadow");
		ringShadow.transform.parent = transform;
	}

	/// <summary>
	/// args: group number, team id, UnitSyncData.
	/// </summary>
	public override void Init(object[] args)
	{
		// args must hold a UnitSyncData at index 2; a shorter array throws
		// IndexOutOfRangeException and another type throws InvalidCastException.
		syncData = (UnitSyncData)args[2];
		Pc_Gsn = syncData.Gsn;
		comData = LowDataMgr.GetCompositionDataOfUnit(syncData.LowID, syncData.Grade, syncData.AwakenType, syncData.Transcend);
		int level = DataManager.GetUnitLevel(syncData.Grade, syncData.Exp, syncData.Transcend);
		CharInfo = new GameCharacterInfo(syncData.Stats, comData.abilityInfo, comData.gradeInfo, null, level);
		CharInfo.Exp = syncData.Exp;
		CharInfo.Property = (eUnitProperty)comData.dataInfo.property;

		ResourceLowData.AniInfo[] aniDatas;
		UnitDataFactory.SetupDefaultAnimForUnit(syncData.LowID, syncData.Grade, syncData.AwakenType, out aniDatas);
		Animator.Init(Model.Main, null, aniDatas);
		SkillCtlr.UnitId = syncData.LowID;

		// Called last, so syncData, CharInfo, Animator and SkillCtlr are already set when the base
		// setup runs.
		base.Init(args);
	}
}
