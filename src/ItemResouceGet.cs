/*
 * Applies an asset grant in which materials, a unit, user info and an item may each be present.
 * Null parts are skipped, and listeners are notified at the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemResouceGet : ProtocolModel 
{
	public NetData.UnitData								user_pc;
	public List<NetData.MaterialItemData>				user_materials;
	public NetData.UserInfo								user_main_info;
	public NetData.ItemData								user_item;

	public ItemResouceGet()
	{

	}
	
	public override void ReceiveProcess(string request)
	{
		NetData data = Immortal<NetData>.instance;

		if( user_materials != null )
			foreach( NetData.MaterialItemData one in user_materials )
			{
				data.AddMaterialItemData( one );
			}
		// A new unit is added to the roster first, so the unit quest check runs with it already
		// present.
		if( user_pc != null )
		{
			data.AddUnitData(user_pc, true, true, false);
			MissionManager.UnitQuestCheck(user_pc);
		}
		if( user_main_info != null )
		{
			data.userInfo.Set( user_main_info, false );
		}
		if( user_item != null )
		{
			// The item is stored before the item quest check runs, the same order used for units.
			Immortal<NetData>.instance.AddItemData( user_item, true, true );
			MissionManager.GetItemQuestCheck(user_item);
		}

		// This fires even when every field was null and nothing changed.
		Singleton<EventListner>.instance.TriggerEvent( "OnUpdateAssets" );
	}
}
