using UnityEngine;
using static NetData;

/// <summary>
/// Takes a mail with a unit of choice.
/// </summary>
public class MailGetPcChoice : ProtocolModel
{
	private UserInfo user_main_info;
	private UnitData user_pc;

	public override void ReceiveProcess(string request)
	{
		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		if (user_pc != null)
		{
			Immortal<NetData>.instance.AddUnitData(user_pc, true, true, false);
			MissionManager.UnitQuestCheck(user_pc);

			// The chosen unit is shown as a one-card result, like a chosen item.
			GachaDataGroup group = new GachaDataGroup();
			GachaData data = new GachaData();
			data.userPc = user_pc;
			group.listGacha.Add(data);
			Immortal<NetData>.instance.NewGachaData = group;
		}
	}
}
