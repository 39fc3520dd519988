using UnityEngine;
using System.Collections;
using FSM;

public class StructureBase_IDLE : FSM.BaseState<StructureBase> {
	
	public override void OnEnter (System.Action callback)
	{
		base.OnEnter (callback);
		Init();
	}
	
	public override void OnExit (System.Action callback)
	{
		base.OnExit (callback);
	}
	
	void Init()
	{
		// A building whose upgrade time has not run out moves on: level 0 is still being built.
		if(null == parent.netData || parent.enddt <= NetData.GameTimeSec)
			return;
		
		if(parent.netData.building_level == 0 && parent.CheckEvent(StructureBase.STRUCTURE_EVENT.CONSTRUCT))
			parent.ChangeState(StructureBase.STRUCTURE_EVENT.CONSTRUCT);
		else
			parent.ChangeState(StructureBase.STRUCTURE_EVENT.UPGRADE);
	}
}
