using UnityEngine;
using TinyJSON;
using static NetData;

/// <summary>
/// Unit lock: each call flips the unit between OFF and SIMPLE.
/// </summary>
public class UnitLockModel : ProtocolModel
{
	public override void ReceiveProcess(string request)
	{
		Variant json = JSON.Load(request);
		UnitData unit = Immortal<NetData>.instance.GetUnitData(json["pc_gsn"].Make<uint>());
		if (unit != null)
			unit.pc_lock_state = unit.pc_lock_state == PC_LOCK_TYPE.OFF ? PC_LOCK_TYPE.SIMPLE : PC_LOCK_TYPE.OFF;
	}
}
