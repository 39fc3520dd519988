/*
 * Applies the result of an infinite tower run. It updates user info, tower progress and units,
 * then unpacks the single received gacha reward group into the inventory and the auto-stage reward
 * lists, and finally adds the received materials.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteEndModel : ProtocolModel 
{
	NetData.UserInfo                    user_main_info;
	NetData.InfiniteInfo                user_infinitytower;
	List<NetData.UnitData>              user_pcs;
	
	public NetData.GachaDataGroup		gacha;
	
	List<NetData.MaterialItemData>		user_materials;
	
	public InfiniteEndModel()
	{
		
	}
	
	public override void ReceiveProcess(string request)
	{
		Immortal<NetData>.instance.userInfo.Set( user_main_info , false );

		if( user_infinitytower != null )
		{
			Immortal<NetData>.instance.AddInfiniteData( user_infinitytower , true );
		}

		if(user_pcs != null)
			for( int i = 0; i < user_pcs.Count; i++ )
			{
				Immortal<NetData>.instance.AddUnitData( user_pcs[i], true, false, false );
			}

		NetData data = Immortal<NetData>.instance;

		// The previous reward list is replaced by a new one holding just this one group, which may
		// itself be null.
		data.stageReward_CardGacha = new List<NetData.GachaDataGroup>();
		data.stageReward_CardGacha.Add(gacha);

		if(data.stageReward_CardGacha != null)
			for( int i = 0; i < data.stageReward_CardGacha.Count; i++)
			{
				// A null group or a null entry list sets stageReward_CardGacha to null, and none
				// of the rewards are applied.
				if(data.stageReward_CardGacha[i] == null || data.stageReward_CardGacha[i].listGacha == null)
				{
					data.stageReward_CardGacha = null;
					break;
				}
				
				// Each entry counts as one reward kind: the first non-null of userPc, userItem and
				// userMaterial, and otherwise gold.
				for( int j = 0 ; j < data.stageReward_CardGacha[i].listGacha.Count; j++)
				{
					if(data.stageReward_CardGacha[i].listGacha[j].userPc != null)
					{
						// A received unit is added to the roster, recorded as a stage reward unit
						// and passed to the unit quest check.
						data.AddUnitData(data.stageReward_CardGacha[i].listGacha[j].userPc, true, true, false);
						data._AutoStageData.GetStageReward_Units.Add(data.stageReward_CardGacha[i].listGacha[j]);
						
						MissionManager.UnitQuestCheck(data.stageReward_CardGacha[i].listGacha[j].userPc);
					}
					else if(data.stageReward_CardGacha[i].listGacha[j].userItem != null)
					{
						data.AddItemData(data.stageReward_CardGacha[i].listGacha[j].userItem, true, true);
						data._AutoStageData.GetStageReward_Items.Add(data.stageReward_CardGacha[i].listGacha[j]);
						MissionManager.GetItemQuestCheck(data.stageReward_CardGacha[i].listGacha[j].userItem);
					}
					else if(data.stageReward_CardGacha[i].listGacha[j].userMaterial != null)
					{
						// Material entries are only recorded as rewards here. Inventory materials
						// are updated from user_materials below.
						data._AutoStageData.GetStageReward_Materials.Add(data.stageReward_CardGacha[i].listGacha[j]);
					}
					else
					{
						// Gold adds onto the running GetStageGold, which is not reset here. An
						// entry with gold 50 raises it by 50, while zero or less adds nothing.
						if(data.stageReward_CardGacha[i].listGacha[j].gold > 0)
							data._AutoStageData.GetStageGold += data.stageReward_CardGacha[i].listGacha[j].gold;
					}
				}
			}
		

		// Materials are added after the reward entries, and each entry goes through
		// AddMaterialItemData.
		if(user_materials != null)
			for( int i = 0; i < user_materials.Count; i++ )
			{
				Immortal<NetData>.instance.AddMaterialItemData( user_materials[i] );
			}
	}
}
