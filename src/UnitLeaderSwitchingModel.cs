using UnityEngine;
using TinyJSON;
using static NetData;

/// <summary>
/// Changes the leader unit.
/// </summary>
public class UnitLeaderSwitchingModel : ProtocolModel
{
	/// <summary>
	/// The new leader takes LEADER; the former leader keeps the lock that leadership included.
	/// </summary>
	public override void ReceiveProcess(string request)
	{
		Variant json = JSON.Load(request);

		UnitData org = Immortal<NetData>.instance.GetUnitData(json["org_rep_pc_gsn"].Make<uint>());
		if (org != null)
			org.pc_lock_state = PC_LOCK_TYPE.SIMPLE;

		UnitData unit = Immortal<NetData>.instance.GetUnitData(json["new_rep_pc_gsn"].Make<uint>());
		if (unit != null)
			unit.pc_lock_state = PC_LOCK_TYPE.LEADER;
	}
}
