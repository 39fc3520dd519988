using UnityEngine;
using static NetData;

/// <summary>
/// Starts the training ground.
/// </summary>
public class NpcTrainingModel : ProtocolModel
{
	private UserInfo user_main_info;
	private BuildTrainsData user_build_train;

	/// <summary>
	/// The training record is kept until NpcTrainingCompleteModel removes it by the unit's gsn.
	/// </summary>
	public override void ReceiveProcess(string request)
	{
		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		if (user_build_train != null)
			Immortal<NetData>.instance.AddBuildTrains(user_build_train);

		MissionManager.UnitTrainingQuestCheck();
	}
}
