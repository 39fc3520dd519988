/*
 * Applies hall-of-fame responses to the NetData singleton: the defense deck, the shop list, and
 * purchases. The shop model updates user and building info when present, then rebuilds the store
 * list. The purchase model sets the user info and adds any item, materials or unit received. After
 * each item or unit is added, the matching mission check runs.
 */
using UnityEngine;
using System.Collections.Generic;


//-------------------------------------------
// 파워밸런스 벨트 방어덱 세팅
//-------------------------------------------
public class HonorDeckSettingModel : ProtocolModel
{
	NetData.HonorDeckInfo user_honor_battle;	// 영웅전 방어덱

	public override void ReceiveProcess(string request) 
	{
		if (user_honor_battle != null)
		{
			// A fresh HonorDeckInfo is made before Set, so the previous deck object is replaced
			// rather than changed in place.
			Immortal<NetData>.instance.honorDeffenseDeckInfo = new NetData.HonorDeckInfo();
			Immortal<NetData>.instance.honorDeffenseDeckInfo.Set(user_honor_battle);
		}
	}
}


//-------------------------------------------
// 명예의 전당
//-------------------------------------------
public class HonorShopModel : ProtocolModel
{
	NetData.UserInfo user_main_info;
	List<NetData.HonorStoreInfo> user_honor_stores;
	NetData.BuildInfo user_build;
	
	public override void ReceiveProcess(string request)
	{
		if (user_main_info != null)
			Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		if (user_build != null)
			Immortal<NetData>.instance.AddBuildData(user_build, true);

		// The store list is cleared even when no stores were received, which leaves it empty in
		// that case.
		Immortal<NetData>.instance.HonorStoreList.Clear();
		if (user_honor_stores != null)
		{
			for (int i=0; i<user_honor_stores.Count; ++i)
				Immortal<NetData>.instance.HonorStoreList.Add(user_honor_stores[i]);
		}
	}
}


public class HonorShopBuyModel : ProtocolModel
{
	NetData.ItemData user_item;										//명예의 전당 구입 아이템
	List<NetData.MaterialItemData> user_materials;					// 명예의 전당 구입 품목(재료 / 소모품) 				
	NetData.UnitData user_pc;										// 캐릭터 획득시 반환
	NetData.UserInfo user_main_info;

	public override void ReceiveProcess(string request)
	{
		Immortal<NetData>.instance.userInfo.Set(user_main_info, false);

		if (user_item != null)
		{
			Immortal<NetData>.instance.AddItemData(user_item, true, true);
			// The mission check runs after the item has been added to NetData.
			MissionManager.GetItemQuestCheck(user_item);
		}

		if (user_materials != null)
			for (int i=0; i<user_materials.Count; ++i)
				Immortal<NetData>.instance.AddMaterialItemData(user_materials[i]);

		if (user_pc != null)
		{
			// The mission check follows the add here as well, so it sees the new unit in NetData.
			Immortal<NetData>.instance.AddUnitData(user_pc, true, true, false);
			MissionManager.UnitQuestCheck(user_pc);

			// 캐릭터 교감도 관련 설정 ( 명예의 전당에서 캐릭터 바로 획득시 명예의 전당 편성에서 획득정보 반영 )
			NetData.UnitCollections unitCollections = new NetData.UnitCollections();
			// Only pc_id is filled in on the new collection entry before it is registered.
			unitCollections.pc_id = user_pc.pc_id;
			Immortal<NetData>.instance.AddUnitCollectionData(unitCollections);
		}
	}
}
