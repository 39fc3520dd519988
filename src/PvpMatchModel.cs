/*
 * Copies a PvP match response into NetData: user info, own defense deck, the opponent's units,
 * builds and items, the opponent's defense deck and display details. It then raises
 * OnUpdateAssets.
 */
using UnityEngine;
using System.Collections.Generic;
using static NetData;

public class PvpMatchModel : ProtocolModel
{
	private PVPDeckInfo user_pvp;
	private	List<UnitData> target_pcs;
	private string target_nickname;
	private int target_rank;
	private int target_rep_pc;
	private uint target_account_exp;
	private PVPDeckInfo target_pvp;
	private UserInfo user_main_info;
    public List<BuildInfo> target_builds;
    public List<ItemData> target_items;
	
	public override void ReceiveProcess(string request)
	{
		Immortal<NetData>.instance.userInfo.Set(user_main_info, false);
		
		// A null user_pvp keeps the current own defense deck.
		if (user_pvp != null) {
			Immortal<NetData>.instance.pvpDeffenseDeckInfo.Set(user_pvp);	
		}
		
        Immortal<NetData>.instance.SetTargetUnitData(target_pcs, target_builds, target_items);

		if (target_pvp != null) {
			// A fresh PVPDeckInfo keeps the new opponent deck apart from the previous object. A
			// null target_pvp leaves the old one.
			Immortal<NetData>.instance.pvpTargetDeffenseDeckInfo = new PVPDeckInfo();
			Immortal<NetData>.instance.pvpTargetDeffenseDeckInfo.Set(target_pvp);
		}
		
		Immortal<NetData>.instance.pvpTargetInfo.target_nickname = target_nickname;
		Immortal<NetData>.instance.pvpTargetInfo.target_rank = target_rank;
		Immortal<NetData>.instance.pvpTargetInfo.target_rep_pc = target_rep_pc;
		Immortal<NetData>.instance.pvpTargetInfo.target_account_exp = target_account_exp;
		
		// Raised only after every target field is written.
		Singleton<EventListner>.instance.TriggerEvent("OnUpdateAssets");
	}
}
