/*
 * Construction state of a structure. On entry it starts a coroutine that waits from the current
 * game time until the parent's enddt. It then sets the build record's expire time to now and fires
 * COMPLETE, which returns the machine to READY.
 */
using UnityEngine;
using System.Collections;
using FSM;

public class StructureBase_CONSTRUCT : FSM.BaseState<StructureBase> {
	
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
		
			EndConstruct();
	}
	
	void EndConstruct()
	{
		if( GameDefine.TestMode )
			Debug.Log(string.Concat(parent, ".EndConstruct()"));

		if(null != parent.netData)
		{
			parent.netData.upgrade_expire_dt = NetData.GameTimeSec;
		}

		StopCoroutine("EventTime");
		parent.ChangeState(StructureBase.STRUCTURE_EVENT.COMPLETE);
	}
}
