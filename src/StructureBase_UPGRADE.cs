using UnityEngine;
using System.Collections;
using FSM;

public class StructureBase_UPGRADE : FSM.BaseState<StructureBase> {
	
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
		StartCoroutine(EventTime((float)(parent.enddt - NetData.GameTimeSec)));
	}
	
	IEnumerator EventTime(float time)
	{
		yield return new WaitForSeconds(time);
		
		EndUpgrade();
	}
	
	void EndUpgrade()
	{
		if( GameDefine.TestMode )
			Debug.Log(string.Concat(parent, ".EndUpgrade()"));

		if(null != parent.netData)
		{
			parent.netData.upgrade_expire_dt = NetData.GameTimeSec;
		}

		parent.ChangeState(StructureBase.STRUCTURE_EVENT.COMPLETE);
	}
}
