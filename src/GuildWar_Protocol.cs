/*
 * Applies guild war responses to the NetData singleton and, when a war starts, posts a guild chat
 * notice. The start model first updates the guild, the territories, the camp, the daily ticket and
 * the user info, each only when its field is non-null except the guild. It then reads camp_id and
 * territory_id from the raw request JSON. These are stored with the camp in the shared
 * GuildReceveInfo, which is sent as a guild chat message. The occupy model replaces CampIdList,
 * and the reward model does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using TinyJSON;

public class GuildWarStartEmptyModel : ProtocolModel {

	public NetData.GuildData guild = null;
	public NetData.GuildDefenseTerritoryData defence_terr = null;
	public NetData.GuildBattleTerritoryData battle_terr = null;
	public NetData.UserInfo user_main_info = null;
	public NetData.GuildWarAttackerCampData camp = null;
	public NetData.DailyTicket user_daily_ticket = null;

	public override void ReceiveProcess(string request){
		Immortal<NetData>.instance.MyGuildInfoData.guildData.Set (guild);
		if (defence_terr != null){
			Immortal<NetData>.instance.AddGuildDefenseTerrData(defence_terr, true);
		}

		if (battle_terr != null){
			Immortal<NetData>.instance.AddGuildBattleTerrData(battle_terr, true);
		}

		if (camp != null){
			Immortal<NetData>.instance.AddGuildCampData(camp, true);
		}
		if (user_daily_ticket != null){

			// The ticket type id keys the dictionary, so one ticket per type is kept: an existing
			// one is overwritten, otherwise a new one is added.
			if (Immortal<NetData>.instance.dailyTicketDic.ContainsKey((DailyTicketType)user_daily_ticket.daily_ticket_id))
			{
				Immortal<NetData>.instance.dailyTicketDic[(DailyTicketType)user_daily_ticket.daily_ticket_id] = user_daily_ticket;
			}
			else
			{
				Immortal<NetData>.instance.dailyTicketDic.Add((DailyTicketType)user_daily_ticket.daily_ticket_id, user_daily_ticket);
			}
		}
		if (user_main_info != null){
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);
		}

		Variant jsonObj = JSON.Load(request);
		// These two ids come from the request text, not from the model's fields.
		ushort camp_id		= (ushort) jsonObj["camp_id"];
		ushort territory_id = (ushort) jsonObj["territory_id"];

		ChatData.ChatDataInfo chatData = new ChatData.ChatDataInfo();
		chatData.type = 1;		// Guild
		chatData.guildsubtype = (int) ClientConstValue.Guild_SubType.WAR_APPLY;

		// camp is assigned here even when null, because this line sits outside the earlier null
		// check.
		Immortal<NetData>.instance.GuildReceveInfo.campData = camp;
		Immortal<NetData>.instance.GuildReceveInfo.terrId  = territory_id;
		Immortal<NetData>.instance.GuildReceveInfo.campId  = camp_id;
		chatData.receveData = Immortal<NetData>.instance.GuildReceveInfo;
		ChatData.SendMsg(ChatType.Guild, chatData);
	}
}


public class GuildWarOccupyModel : ProtocolModel {

	List<int> camp_id_arr = null;
	
	// 구체화된 레포트에서 묶음으로 점령되는 진영 정보
	public override void ReceiveProcess(string request) {

		if (camp_id_arr != null){
			// 회색으로 설정할때 표시하기 위한 변수값 설정
			Immortal<NetData>.instance.CampIdList = camp_id_arr;
		}
	}

}


public class GuildWarRewardTakeModel : ProtocolModel {
	
	public override void ReceiveProcess(string request) {
	}
	
}
