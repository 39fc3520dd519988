/*
 * Server-response handlers for NPC transcendence and training, unit boards, item transcendence,
 * gem selling, mail, item extraction, mines and summoning. Each class is a ProtocolModel whose
 * fields carry response data, and its ReceiveProcess override copies that data into the shared
 * NetData object reached through Immortal<NetData>.instance. Some handlers also parse the raw
 * request string with TinyJSON to get values that their fields do not hold. Several handlers end
 * by triggering the "OnUpdateAssets" event after user info or materials change, so that listeners
 * can refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using TinyJSON;
using static NetData;//서버 데이터 포멧

public class NpcTranscendModel : ProtocolModel
{
	List<MaterialItemData> user_materials;
	UnitData user_pc;
	UserInfo user_main_info;

	public NpcTranscendModel()
	{

	}

	/// <summary>
	/// Applies the updated user info and unit first. It then removes every unit whose gsn appears
	/// in the response's mpc_gsn_arr, both from the unit data and, when present, from the village
	/// dictionary after destroying its GameObject immediately. Materials are merged last, just
	/// before the assets event.
	/// </summary>
	public override void ReceiveProcess (string request)
	{
		Immortal<NetData>.instance.userInfo.Set(user_main_info);
		Immortal<NetData>.instance.AddUnitData (user_pc);
		
		Variant data = JSON.Load(request);

		List<uint> mpc_gsn_arr = data ["mpc_gsn_arr"].Make<List<uint>>();// gsn 배열
		
		foreach(uint gsn in mpc_gsn_arr)
		{
			Immortal<NetData>.instance.RemoveUnitData(gsn);
			// The ContainsKey check matters because a removed unit may have no village entry, and
			// indexing a missing key would throw.
			if (Immortal<NetData>.instance.VillageUnitDic.ContainsKey(gsn))
			{
				GameObject.DestroyImmediate(Immortal<NetData>.instance.VillageUnitDic[gsn].obj);
				Immortal<NetData>.instance.VillageUnitDic.Remove(gsn);
			}
		}

		if (user_materials != null) {
			for (int i = 0; i < user_materials.Count; i++) {
				Immortal<NetData>.instance.AddMaterialItemData(user_materials[i]);
			}
		}

		EventListner.instance.TriggerEvent("OnUpdateAssets");
	}
}

public class NpcTrainingCompleteModel : ProtocolModel
{
	public UnitData user_pc;
	
	public NpcTrainingCompleteModel()
	{
		
	}
	
	/// <summary>
	/// user_pc must be non-null, since its pc_gsn is read to clear the training entry before the
	/// unit is re-added with the flags shown.
	/// </summary>
	public override void ReceiveProcess (string request)
	{
		Immortal<NetData>.instance.DeleteBuildTrains (user_pc.pc_gsn);
		Immortal<NetData>.instance.AddUnitData (user_pc , true , false , false); 
	}
}

public class NpcBoardModel : ProtocolModel
{
	List<UnitBoardInfo> board_arr;

	public NpcBoardModel()
	{
		
	}
	
	/// <summary>
	/// Replaces the whole board list with board_arr. board_arr must be non-null, because it is
	/// enumerated without a check after the list has been cleared.
	/// </summary>
	public override void ReceiveProcess (string request)
	{
		Immortal<NetData>.instance.UnitBoardList.Clear ();
		foreach (UnitBoardInfo item in board_arr) {
			Immortal<NetData>.instance.UnitBoardList.Add(item);
		}
	}
}

public class SetNpcBoardModel : ProtocolModel
{
	UnitBoardInfo board;

	public SetNpcBoardModel()
	{
		
	}
	
	/// <summary>
	/// When no list exists, creates one holding only this board. Otherwise it updates in place,
	/// through Set, every entry whose board_pc_gsn matches and skips null entries. In that branch a
	/// board with no matching entry is not added.
	/// </summary>
	public override void ReceiveProcess (string request)
	{
		if (Immortal<NetData>.instance.UnitBoardList == null) {
			Immortal<NetData>.instance.UnitBoardList = new List<UnitBoardInfo> ();
			Immortal<NetData>.instance.UnitBoardList.Add (board);
		} else {
			foreach (UnitBoardInfo item in Immortal<NetData>.instance.UnitBoardList) {
				if(item == null || board == null){
					continue;
				}

				if (item.board_pc_gsn == board.board_pc_gsn) {
					item.Set(board);
				}
			}
		}
	}
}

public class ItemTranscendReceiver : ProtocolModel
{
	public List<MaterialItemData> user_materials;
	public UserInfo user_main_info;
	public ItemData user_item;
	public bool is_force_success;

	public ItemTranscendReceiver()
	{
		
	}
	
	/// <summary>
	/// On success, the returned item is added. On failure, the request's item_gsn is used: if
	/// bTranscendDestroy is set, the returned item is added; otherwise the item with that gsn is
	/// removed. User info and materials are applied next, OnUpdateAssets fires, and the panel's
	/// static TranscendSuccess flag records the outcome.
	/// </summary>
	public override void ReceiveProcess (string request)
	{
		NetData obj = Immortal<NetData>.instance;
		if (is_force_success == false) {//실패시에는 서버에서 된 아이템을 예전 GSN으로 넘어옴 그걸 지점에 매칭시져줄 필요가있엇음 !!
			Variant data = JSON.Load(request);
			uint item_gsn = data ["item_gsn"].Make<uint>();
			if(Immortal<NetData>.instance.bTranscendDestroy == true)
			{
				obj.AddItemData(user_item , false , false);
			}
			else{
				Immortal<NetData>.instance.RemoveItemData(item_gsn);
			}
		} else {
			obj.AddItemData (user_item , false , false);
		}
		obj.userInfo.Set (user_main_info);

		if (is_force_success) {
			// For example, a success at star_grade 5 sends the chat message and one at grade 4
			// does not. user_item must be non-null on success because it is read here.
			if(user_item.star_grade >= 5)
			{
				ChatData.EquipmentEnchantMsg(user_item , is_force_success);
			}
		}
		
		if (user_materials != null) {	
			for (int i = 0; i < user_materials.Count; i++) {
				obj.AddMaterialItemData (user_materials [i]);
			}
		}
		EventListner.instance.TriggerEvent("OnUpdateAssets");
		EquipmentTranscendencePanel.TranscendSuccess = is_force_success;
	}
}

public class GemSellModel : ProtocolModel
{
	public UserInfo user_main_info;
	public List<MaterialItemData> userMaterials;

	public GemSellModel()
	{

	}

	/// <summary>
	/// Merges materials and user info and refreshes assets before reporting the sold count to the
	/// mission check. cnt is read through ToString and uint.Parse, so a non-numeric value throws
	/// after the state has already been updated.
	/// </summary>
	public override void ReceiveProcess (string request)
	{
		if (userMaterials != null) {
			for (int i = 0; i < userMaterials.Count; i++) {
				Immortal<NetData>.instance.AddMaterialItemData (userMaterials [i]);
			}
		}

		Immortal<NetData>.instance.userInfo.Set(user_main_info);
		EventListner.instance.TriggerEvent("OnUpdateAssets");

		Variant data = JSON.Load(request);
		MissionManager.SellItemQuestCheck(uint.Parse(data["cnt"].ToString()));
	}
}


public class MailList : ProtocolModel
{
	public List<MailData> user_mails;

	public MailList()
	{

	}

	/// <summary>
	/// Only type-0 mails are collected into the list saved to the nickname-based Mails.json file.
	/// NewMail is raised when any of them has a mail_gsn not already in the stored list. That
	/// comparison must run before the stored list is cleared and refilled with the mails of every
	/// type.
	/// </summary>
	public override void ReceiveProcess (string request)
	{
		if (user_mails != null) {

			List<MailData> mails = new List<MailData>();

			for (int i = 0; i < user_mails.Count; i++) {
				if (user_mails [i].mail_type == 0) {

					mails.Add(user_mails[i]);

					// The !NewMail guard skips the Find once the flag is set. A flag that is
					// already true is not reset here.
					if (!Immortal<NetData>.instance.NewMail &&
					    Immortal<NetData>.instance.mails.Find (data => data.mail_gsn == user_mails [i].mail_gsn) == null) {
						Immortal<NetData>.instance.NewMail = true;
					}
				}
			}

			Immortal<NetData>.instance.mails.Clear ();
			
			for (int i = 0; i < user_mails.Count; i++) {
				Immortal<NetData>.instance.mails.Add (user_mails [i]); 
			}

			JsonLoader.instance.SaveJsonFile("/" + Immortal<NetData>.instance.Nickname + "_" + "Mails.json", JSON.Dump(mails)); 
		}
	}
}
public class MailGetResult : ProtocolModel {
	public UserInfo user_main_info;
	public List<ItemData> user_items;
	public ItemData user_item;
	public List<UnitData> user_pcs;
	public MaterialItemData user_material;
	List<MaterialItemData> user_materials;
	public List<BuffData> user_buffs;
	List<DailyTicket> daily_ticket;
	
	public MailGetResult()
	{

	}

	/// <summary>
	/// Applies mail-claim rewards in this order: clear NewGachaData, set user info, merge
	/// materials, add items with quest checks, add units with quest checks, add buffs, update daily
	/// tickets. NewGachaData ends as a single-entry group for user_item, or for the first unit when
	/// its pc_id is 610, or stays null.
	/// </summary>
	public override void ReceiveProcess (string request)
	{
		Immortal<NetData>.instance.NewGachaData = null;
		Immortal<NetData>.instance.userInfo.Set(user_main_info);
		
		if (user_material != null) {
			Immortal<NetData>.instance.AddMaterialItemData(user_material);
		}
		
		if (user_materials != null) {		
			for (int i = 0; i < user_materials.Count; i++) {
				Immortal<NetData>.instance.AddMaterialItemData(user_materials[i]);
			}
		}
		if (user_items != null) {
			for (int i = 0; i < user_items.Count; i++) {
				Immortal<NetData>.instance.AddItemData(user_items[i] , true , false);

				MissionManager.GetItemQuestCheck( user_items[i] );
			}
		}
		
		if (user_item != null) {
			Immortal<NetData>.instance.AddItemData (user_item , true , false);

			MissionManager.GetItemQuestCheck( user_item );

			NetData.GachaDataGroup tmpGachaData = new NetData.GachaDataGroup();
			GachaData data = new GachaData();
			data.userItem = user_item;
			tmpGachaData.listGacha.Add(data);
			Immortal<NetData>.instance.NewGachaData = tmpGachaData;
		}
		
		if (user_pcs != null) {
			for (int i = 0; i < user_pcs.Count; i++) {
				Immortal<NetData>.instance.AddUnitData (user_pcs[i] , true , true , false);

				MissionManager.UnitQuestCheck(user_pcs[i]);
			}

			// This runs after the item block, so a first unit with pc_id 610 replaces any gacha
			// group built from user_item.
			if(user_pcs.Count>0 && user_pcs[0].pc_id == 610)
			{
				NetData.GachaDataGroup tmpGachaData = new NetData.GachaDataGroup();
				GachaData data = new GachaData();
				data.userPc = user_pcs[0];
				tmpGachaData.listGacha.Add(data);
				Immortal<NetData>.instance.NewGachaData = tmpGachaData;
			}
		}

		if (user_buffs != null) {
			for (int i = 0; i < user_buffs.Count; i++) {
				Immortal<NetData>.instance.AddBuffData(user_buffs[i], true);
			}
		}

		if (daily_ticket != null) {
			for (int i = 0; i < daily_ticket.Count; i++) {
				
				// Upserts each ticket keyed by its id cast to DailyTicketType. The else branch
				// overwrites an existing entry, so when ids repeat in the list, the last ticket
				// wins.
				if (Immortal<NetData>.instance.dailyTicketDic.ContainsKey ((DailyTicketType)((int)daily_ticket [i].daily_ticket_id)) == false) {
					Immortal<NetData>.instance.dailyTicketDic.Add ((DailyTicketType)((int)daily_ticket [i].daily_ticket_id), daily_ticket [i]);
				} else {
					Immortal<NetData>.instance.dailyTicketDic[(DailyTicketType)((int)daily_ticket [i].daily_ticket_id)] = daily_ticket [i];
				}
			}
		}
	}
}

public class MailAllGetResult : ProtocolModel
{
	public UserInfo user_main_info;
	public List<MaterialItemData> user_materials;
	public List<BuffData> user_buffs;
	List<DailyTicket> daily_ticket;
	
	public MailAllGetResult()
	{

	}

	/// <summary>
	/// Performs the same user-info, material, buff and daily-ticket merge as a single mail claim,
	/// with no items, units or gacha data.
	/// </summary>
	public override void ReceiveProcess (string request)
	{
		Immortal<NetData>.instance.userInfo.Set(user_main_info);
		
		if (user_materials != null) {
			foreach (MaterialItemData mtr in user_materials) {
				Immortal<NetData>.instance.AddMaterialItemData(mtr);
			}
		}
		
		if (user_buffs != null) {
			foreach (BuffData mtr in user_buffs) {
				Immortal<NetData>.instance.AddBuffData (mtr, true);
			}
		}

		if (daily_ticket != null) {
			for (int i = 0; i < daily_ticket.Count; i++) {
				
				if (Immortal<NetData>.instance.dailyTicketDic.ContainsKey ((DailyTicketType)((int)daily_ticket [i].daily_ticket_id)) == false) {
					Immortal<NetData>.instance.dailyTicketDic.Add ((DailyTicketType)((int)daily_ticket [i].daily_ticket_id), daily_ticket [i]);
				} else {
					Immortal<NetData>.instance.dailyTicketDic[(DailyTicketType)((int)daily_ticket [i].daily_ticket_id)] = daily_ticket [i];
				}
			}
		}
	}
}


public class ItemExtractModel : ProtocolModel
{
	public List<MaterialItemData> user_materials;
	
	public ItemExtractModel()
	{
		
	}
	
	public override void ReceiveProcess (string request)
	{
		if (user_materials != null) {
			foreach (MaterialItemData mtr in user_materials) {
				Immortal<NetData>.instance.AddMaterialItemData(mtr);
			}
		}
		
		EventListner.instance.TriggerEvent("OnUpdateAssets");
	}
}

public class BuildMineGetItem : ProtocolModel
{
	public UserInfo user_main_info;
	public List<MaterialItemData> user_materials;
	MineInfo user_mine;

	public BuildMineGetItem()
	{
		
	}
	
	/// <summary>
	/// user_main_info is applied only when present, but user_mine is used without a null check.
	/// </summary>
	public override void ReceiveProcess (string request)
	{
		if( user_main_info != null )
		{
			Immortal<NetData>.instance.userInfo.Set(user_main_info);
		}
		
		if (user_materials != null) {
			foreach (MaterialItemData mtr in user_materials) {
				Immortal<NetData>.instance.AddMaterialItemData(mtr);
			}
		}

		// user_mine.floor_number must already be a key in MineInfoDic; the indexer throws on a
		// missing key rather than adding one.
		Immortal<NetData>.instance.MineInfoDic [user_mine.floor_number].SetData (user_mine);
	}
}

public class BuildMineMatch : ProtocolModel
{
	List<UnitData> target_pcs;
	List<MineInfo> target_mines;
	UserInfo user_main_info;
	string target_nickname;
	public List<BuildInfo> target_builds;
	public List<ItemData> target_items;
	
	public BuildMineMatch()
	{
		
	}
	
	/// <summary>
	/// Rebuilds the matched opponent's unit and mine dictionaries from scratch and stores the
	/// opponent's nickname. Add throws on a duplicate pc_gsn or floor_number. Unlike target_pcs,
	/// target_mines is iterated without a null check.
	/// </summary>
	public override void ReceiveProcess (string request)
	{
		Immortal<NetData>.instance.userInfo.Set (user_main_info);
		Immortal<NetData>.instance.MatchMineUnitInfoDic.Clear ();
		if (target_pcs != null) {
			for (int i = 0; i < target_pcs.Count; i++) {
				Immortal<NetData>.instance.MatchMineUnitInfoDic.Add (target_pcs [i].pc_gsn, target_pcs [i]);
			}
		}

		// The same target_pcs list, which may be null, is passed on together with the opponent's
		// builds and items.
		Immortal<NetData>.instance.SetTargetUnitData (target_pcs, target_builds, target_items);

		Immortal<NetData>.instance.MatchMineInfoDic.Clear ();
		for (int i = 0; i < target_mines.Count; i++) {
			Immortal<NetData>.instance.MatchMineInfoDic.Add (target_mines [i].floor_number, target_mines [i]);
		}

		Immortal<NetData>.instance.MatchTargetName = target_nickname;
	}
}

public class BuildMineMatchResult : ProtocolModel
{
	List<MaterialItemData> user_materials;
	
	UserInfo user_main_info;

	MineMatchLootAssetData loot_asset;

	
	public BuildMineMatchResult()
	{
		
	}
	
	/// <summary>
	/// Applies user info and materials, then stores loot_asset exactly as received, including null.
	/// </summary>
	public override void ReceiveProcess (string request)
	{
		Immortal<NetData>.instance.userInfo.Set(user_main_info);
		
		if (user_materials != null) {
			foreach (MaterialItemData mtr in user_materials) {
				Immortal<NetData>.instance.AddMaterialItemData(mtr);
			}
		}
		Immortal<NetData>.instance.MatchMingLootAssetInfo = loot_asset;
	}
}

public class BuildSummon : ProtocolModel
{
	public UserInfo user_main_info;
	public List<MaterialItemData> user_materials;
	public GachaDataGroup gacha;
	
	public BuildSummon()
	{
		
	}
	
	/// <summary>
	/// Stores the gacha group as NewGachaData. For each entry that holds a unit, it adds the unit,
	/// runs the summon and unit quest checks, and records the unit's pc_id in the collection.
	/// Entries without a unit stay in NewGachaData but are not added to unit data here.
	/// </summary>
	public override void ReceiveProcess (string request)
	{
		
		if( user_main_info != null )
		{
			Immortal<NetData>.instance.userInfo.Set(user_main_info);
		}

		if( gacha != null )
		{
			Immortal<NetData>.instance.NewGachaData = gacha;

			for( int i = 0 ; i < gacha.listGacha.Count; i++)
			{
				if( gacha.listGacha[i].userPc != null )
				{
					Immortal<NetData>.instance.AddUnitData( gacha.listGacha[i].userPc );
					
					MissionManager.UnitSummonQuestCheck( gacha.listGacha[i].userPc );
					MissionManager.UnitQuestCheck( gacha.listGacha[i].userPc );
					
					// Only pc_id is set on the new collection entry before it is passed to
					// AddUnitCollectionData.
					NetData.UnitCollections uc = new NetData.UnitCollections();
					uc.pc_id = gacha.listGacha[i].userPc.pc_id;
					Immortal<NetData>.instance.AddUnitCollectionData(uc);
				}
			}
		}

		//소환만해서 튜토리얼 갱신해주면 할수있을수있으니 false 처리
		Immortal<NetData>.instance.UnitSummonRuby = false;
		
		if (user_materials != null) {
			foreach (MaterialItemData mtr in user_materials) {
				Immortal<NetData>.instance.AddMaterialItemData(mtr);
			}
		}
	}
}
