using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One camp of a territory: its defender and the guild attacking it. A tap opens the attack deck
/// setting, against the defender or, for a camp nobody defends, against the land's bots.
/// </summary>
public class GuildCampContent : MonoBehaviour
{
	public UILabel CampNumLbl;
	public UILabel DefenderLbl;
	public UILabel AttackerLbl;

	uint campId;
	GuildWarCampsPanel parentPanel;
	GuildLowData.LandDataInfo LandInfo;
	NetData.GuildDefenseTerritoryData guilddata;
	NetData.GuildWarDefenderCampData defCamp;

	void Start()
	{
		UIEventListener.Get(gameObject).onClick = CampClick;
	}

	public void CampSetting(int campNum, GuildWarCampsPanel _parent, GuildLowData.LandDataInfo _landInfo, NetData.GuildDefenseTerritoryData _guilddata)
	{
		// The last page may hold more slots than the land has camps.
		gameObject.SetActive(campNum <= _landInfo.camp);
		campId = (uint)campNum;
		parentPanel = _parent;
		LandInfo = _landInfo;
		guilddata = _guilddata;

		defCamp = Immortal<NetData>.instance.GuildWarDefCampList.Find(c => c.territory_id == LandInfo.index && c.camp_id == campId);
		NetData.GuildWarAttackerCampData atkCamp = Immortal<NetData>.instance.GuildWarAtkCampList.Find(c => c.territory_id == LandInfo.index && c.camp_id == campId);

		CampNumLbl.text = campNum.ToString();
		DefenderLbl.text = defCamp != null ? defCamp.user_nickname : "NPC";
		AttackerLbl.text = atkCamp != null ? atkCamp.user_nickname : string.Empty;
	}

	void CampClick(GameObject go)
	{
		// The guild's own territory is not attacked.
		if (guilddata != null && guilddata.guild_gsn == Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_gsn)
			return;

		parentPanel.Hide();

		if (defCamp != null)
		{
			UIMgr.Open("Guild/GuildAtkDeckSetPanel", false, null, defCamp, LandInfo, guilddata);
		}
		else
		{
			List<uint> bots = new List<uint>();
			for (int i = 0; i < LandInfo.noSetMatchUnit.list.Count; i++)
				bots.Add(uint.Parse(LandInfo.noSetMatchUnit.list[i]));

			UIMgr.Open("Guild/GuildAtkDeckSetPanel", true, bots.ToArray(), LandInfo, campId);
		}
	}
}
