using UnityEngine;

/// <summary>
/// The camps of one territory in pages of ten. parameters: [0] the land, [1] the guild that holds it
/// (null when none does).
/// </summary>
public class GuildWarCampsPanel : UIBasePanel
{
	public CampsContent[] CampPages;
	public UILabel LandNameLbl;
	public UILabel GuildNameLbl;
	public GameObject CloseBtn;

	GuildLowData.LandDataInfo LandInfo;
	NetData.GuildDefenseTerritoryData guilddata;

	public override void Init()
	{
		base.Init();

		UIEventListener.Get(CloseBtn).onClick = (go) =>
		{
			Close();

			GameObject warPanel = UIMgr.GetUI("Guild/GuildWarPanel");
			if (warPanel != null)
				warPanel.GetComponent<GuildWarPanel>().Show();
			else
				UIMgr.Open("Guild/GuildWarPanel");
		};
	}

	public override void LateInit()
	{
		base.LateInit();

		if (parameters.Length > 0)
		{
			LandInfo = parameters[0] as GuildLowData.LandDataInfo;
			guilddata = parameters.Length > 1 ? parameters[1] as NetData.GuildDefenseTerritoryData : null;
		}

		// Kept so the scene can come back to this territory after a battle.
		NetData.GW_LandInfo = LandInfo;
		NetData.GW_DefLandData = guilddata;

		LandNameLbl.text = LowDataMgr.GetLocale(LandInfo.name).title;
		GuildNameLbl.text = guilddata != null ? guilddata.guild_name : ".....";

		for (int i = 0; i < CampPages.Length; i++)
		{
			bool show = i * 10 < LandInfo.camp;
			CampPages[i].gameObject.SetActive(show);
			if (show)
				CampPages[i].CampsSetting(i, guilddata, this, LandInfo);
		}
	}
}
