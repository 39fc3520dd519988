/*
 * Applies world boss responses to the NetData singleton. The best-records model clears the
 * all-time total-damage and best-damage lists and refills each from its field, so a null field
 * leaves that list empty. The start model stores user info, upserts the daily ticket by type and
 * adds the consumed materials. The end model stores user and boss info and copies the four rank
 * and damage values into worldBossResultData.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldBossBestModel : ProtocolModel
{
	List<NetData.WorldBossRankData> total_list;		// 역대 총 데미지 TOP
	List<NetData.WorldBossRankData> best_list;		// 역대 최고 데미지 TOP

	public override void ReceiveProcess(string request)
	{
		Immortal<NetData>.instance.WorldBossPastTotalList.Clear();
		if (total_list != null)
		{
			for (int i=0; i<total_list.Count; ++i)
				Immortal<NetData>.instance.WorldBossPastTotalList.Add(total_list[i]);
		}

		// This list is handled independently of the one above, so one null field does not stop the
		// other list from being filled.
		Immortal<NetData>.instance.WorldBossPastBestList.Clear();
		if (best_list != null)
		{
			for (int i=0; i<best_list.Count; ++i)
				Immortal<NetData>.instance.WorldBossPastBestList.Add(best_list[i]);
		}
	}
}


public class WorldBossStartModel : ProtocolModel
{
	NetData.DailyTicket user_daily_ticket;
	NetData.UserInfo user_main_info;
	List<NetData.MaterialItemData> user_materials;			// 소모된 재료(ITEM)]
	
	public override void ReceiveProcess(string request)
	{
		// 플레이어 정보
		Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		// 소모된 재료 및 아이템
		if (user_daily_ticket != null)
		{
			// The ticket type id keys the dictionary: an existing ticket of the same type is
			// overwritten, otherwise one is added.
			if (Immortal<NetData>.instance.dailyTicketDic.ContainsKey((DailyTicketType)user_daily_ticket.daily_ticket_id))
			{
				Immortal<NetData>.instance.dailyTicketDic[(DailyTicketType)user_daily_ticket.daily_ticket_id] = user_daily_ticket;
			}
			else
			{
				Immortal<NetData>.instance.dailyTicketDic.Add((DailyTicketType)user_daily_ticket.daily_ticket_id, user_daily_ticket);
			}
		}

		if (user_materials != null)
		{
			// Each consumed material is passed to AddMaterialItemData one at a time, in received
			// order.
			for (int i=0; i<user_materials.Count; ++i)
				Immortal<NetData>.instance.AddMaterialItemData(user_materials[i]);
		}
	}
}


public class WorldBossEndModel : ProtocolModel
{
	NetData.UserInfo user_main_info;
	NetData.WorldBossUserInfo user_world_boss;
	uint before_rank;			// 이전 순위
	uint before_best_damage;	// 보스몹 최대 데미지
	uint total;					// 전체 인원
	uint rank;					// 현재 순위
	
	public override void ReceiveProcess(string request)
	{
		Immortal<NetData>.instance.userInfo.Set(user_main_info, false);
		Immortal<NetData>.instance.worldBossUserInfo.Set(user_world_boss);

		// The four uint values are copied exactly as received, with no checks between the previous
		// and current rank.
		Immortal<NetData>.instance.worldBossResultData.Rank = rank;
		Immortal<NetData>.instance.worldBossResultData.Total = total;
		Immortal<NetData>.instance.worldBossResultData.BeforeRank = before_rank;
		Immortal<NetData>.instance.worldBossResultData.BeforeBestDamage = before_best_damage;
	}
}
