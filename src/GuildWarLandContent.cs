/*
 * Fills one territory slot. A territory with a battle entry shows a slider of its occupation
 * progress; otherwise the slider is hidden and the label names the defending guild or, if there is
 * none, the territory's localized title.
 */
using UnityEngine;

public class GuildWarLandContent : SlotBase 
{
	public UILabel GuildNameLbl;
	public UILabel LandNameLbl;
	public UISlider Slider;
	public GuildLowData.LandDataInfo landInfo;
	public NetData.GuildBattleTerritoryData battledata;
	public NetData.GuildDefenseTerritoryData defdata;

	public override void Init( params object[] _baseData )
	{
		landInfo = _baseData[0] as GuildLowData.LandDataInfo;
		base.Init( _baseData );
	}

	protected override void InitControls()
	{
		base.InitControls ();
	}

	public override void FillSlot()
	{
		base.FillSlot ();
		// Both labels are cleared first, so the battle branch leaves them empty.
		GuildNameLbl.text = string.Empty;
		LandNameLbl.text = string.Empty;

		battledata = Immortal<NetData>.instance.GuildWarBattleList.Find((NetData.GuildBattleTerritoryData u)=>{
			return u.territory_id == landInfo.index;
		} );

		if(battledata != null)
		{
			// The float cast keeps the division fractional: occupation_rate 3 over 4 camps gives
			// 0.75.
			float value = (float)battledata.occupation_rate / landInfo.camp;

			Slider.gameObject.SetActive (true);
			Slider.value = value;	
		}
		else
		{
			defdata = Immortal<NetData>.instance.GuildWarDefenseList.Find((NetData.GuildDefenseTerritoryData u)=>{
				return u.territory_id == landInfo.index;
			} );
	
			if(defdata != null)
			{
				LandNameLbl.text = defdata.guild_name + " \n" + "방어중";
			}
			else
			{
				LandNameLbl.text = LowDataMgr.GetLocale(landInfo.name).title;
			}
			Slider.gameObject.SetActive (false);
		}
	}

}
