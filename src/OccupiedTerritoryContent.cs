/*
 * One row of the occupied-territory list, showing a territory's name, its occupation progress, and
 * jump, harvest and give-up actions. The list passes in the territory data and an abandon-mode
 * flag. FillSlot then picks which buttons are shown and clickable, based on the occupation ratio
 * and the player's guild position. A successful give-up updates the cached guild war lists and
 * re-shows the parent panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class OccupiedTerritoryContent : SlotBase
{
	public UIButton ShortcutBtn;
	public UIButton HavestBtn;
	public UIButton AbandonmentBtn;

	public UILabel NameLbl;

	NetData.GuildBattleTerritoryData data;
	bool bAbandonment;
	public UISlider slider;
	
	public OccupiedTerritoryList parent;
	
	
	public override void Init(params object[] _baseData)
	{
		// Index 0 may be null, which FillSlot shows as an empty row; index 1 must be a bool or the
		// cast throws.
		data = _baseData[0] as NetData.GuildBattleTerritoryData;
		bAbandonment = (bool)_baseData[1];
		// The fields are set before base.Init so they are ready for whatever base initialization
		// runs.
		base.Init(_baseData);
	}
	
	protected override void InitControls ()
	{
		base.InitControls ();
		
		UIBasePanel.Find<UILabel>(ShortcutBtn.transform, "Lbl").text = "바로가기";
		UIBasePanel.Find<UILabel>(HavestBtn.transform, "Lbl").text = "수확하기";
		UIBasePanel.Find<UILabel>(AbandonmentBtn.transform, "Lbl").text = "포기하기";
		
		UIEventListener.Get(AbandonmentBtn.gameObject).onClick = ( sender ) =>
		{
			Singleton<WebSender>.instance.P_GUILD_WAR_GIVEUP(data.territory_id, 
			                                                 	(response) => 
			                                                 	{
				// Any ecode other than "0" leaves both the cached lists and the UI unchanged.
				if((string)response["ecode"] != "0") return;
				
				// Find returns only the first match, so at most one defense entry and one battle
				// entry are removed per territory.
				var delDefense = Immortal<NetData>.instance.GuildWarDefenseList.Find( u => u.territory_id == data.territory_id);
				if(delDefense != null)
					Immortal<NetData>.instance.GuildWarDefenseList.Remove(delDefense);
				
				var delBattle = Immortal<NetData>.instance.GuildWarBattleList.Find( u => u.territory_id == data.territory_id);
				if(delBattle != null)
					Immortal<NetData>.instance.GuildWarBattleList.Remove(delBattle);
				
				NGUITools.FindInParents<UIBasePanel>(gameObject).Show();
				
				// Unchecks the list's abandon toggle.
				parent.Reset();
			}
			                                                 );
		};
		
		UIEventListener.Get(HavestBtn.gameObject).onClick =  ( sender ) => 
		{
			Singleton<WebSender>.instance.P_GUILD_WAR_REWARD(data.territory_id, 
			                                                 (response) => 
			                                                 {
				if((string)response["ecode"] != "0") return;
				
				StartCoroutine(UIHelper.ErrPopup(LowDataMgr.GetLocale(5641).title,null,null,null,null,LowDataMgr.GetLocale(5642).title));
				
			}
			                                                 );
		};
		
		
		UIEventListener.Get(ShortcutBtn.gameObject).onClick = (sender) =>
		{
			var panelObj = UIMgr.GetUI("Guild/GuildWarPanel");
			if(panelObj != null)
			{
				var panel = panelObj.transform.GetComponent<GuildWarPanel>();
				
				if(panel != null)
				{
					var info = LowDataMgr.GetGuildLandData(data.territory_id);
					var grade = panel.GradeList.Find( u => u.grade == info.grade);
					if(grade != null)
					{
						// The callback is set before OnClickGrade so it is in place whenever the
						// war panel invokes it; it then selects the land whose index matches this
						// territory.
						panel.callback = () =>
						{
							var land = panel.LandList.Find( u=> u.landInfo.index == data.territory_id);
							if(land != null)
							{
								panel.OnClickLand(land.LandObj); 
							}
						};
						panel.OnClickGrade(grade.GradeObj);
					}
				}
			}
			// This runs even if the war panel or grade is not found, so the click always closes
			// this panel.
			NGUITools.FindInParents<UIBasePanel>(gameObject).Close();
		};
	}
	
	public override void FillSlot ()
	{
		base.FillSlot ();

		if(data != null)
		{
			var Info = LowDataMgr.GetGuildLandData(data.territory_id);
			NameLbl.text = LowDataMgr.GetLocale(Info.name).title;

			ShortcutBtn.SetState(UIButtonColor.State.Normal, true);
			ShortcutBtn.GetComponent<BoxCollider>().enabled = true;

			slider.gameObject.SetActive(true);
			// This is float division, so occupation_rate 30 with camp 60 gives 0.5, which is below
			// 1, so give-up is hidden and harvest is disabled.
			slider.value = (float)data.occupation_rate / Info.camp;
			if(slider.value < 1f)
			{
				AbandonmentBtn.gameObject.SetActive(false);
			}
			else
			{
				AbandonmentBtn.gameObject.SetActive(bAbandonment);
			}

			// Harvest is enabled only for the player's own member entry with guild_position 1, and
			// only once the ratio has reached 1.
			var myinfo = Immortal<NetData>.instance.MyGuildInfoData.guildMemberList.Find( u=> u.is_me && u.guild_position == 1);
			if(myinfo != null)
			{
				if(slider.value < 1f)
				{
					HavestBtn.SetState(UIButtonColor.State.Disabled, true);
					HavestBtn.GetComponent<BoxCollider>().enabled = false;
				}
				else
				{
					HavestBtn.SetState(UIButtonColor.State.Normal, true);
					HavestBtn.GetComponent<BoxCollider>().enabled = true;
				}
			}
			else
			{
				HavestBtn.SetState(UIButtonColor.State.Disabled, true);
				HavestBtn.GetComponent<BoxCollider>().enabled = false;
			}

			// Abandon mode hides harvest entirely, whatever its enabled state.
			HavestBtn.gameObject.SetActive(!bAbandonment);

		}
		else
		{
			// The harvest button is not touched in this branch.
			NameLbl.text = "점령지가 없습니다.";

			ShortcutBtn.SetState(UIButtonColor.State.Disabled, true);
			ShortcutBtn.GetComponent<BoxCollider>().enabled = false;

			AbandonmentBtn.gameObject.SetActive(false);
			slider.gameObject.SetActive(false);
		}

	}
}
