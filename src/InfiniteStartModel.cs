using UnityEngine;
using System.Collections.Generic;

public class InfiniteStartModel : ProtocolModel 
{
	NetData.UserInfo                    user_main_info;
	List<NetData.MaterialItemData>      user_materials;

	/// <summary>
	/// The start spends energy, and the paid buff items sent in item_id_arr.
	/// </summary>
	public override void ReceiveProcess(string request)
	{
		Immortal<NetData>.instance.userInfo.Set( user_main_info , false );

		if( user_materials != null )
		{
			for( int i = 0; i < user_materials.Count; i++ )
			{
				Immortal<NetData>.instance.AddMaterialItemData( user_materials[i] );
			}
		}
	}
}
