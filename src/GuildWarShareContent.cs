/*
 * Shows one guild's name and a slider set to its score divided by the Guild_JoinLimit config
 * value; a score of 5 with a limit of 20 gives 0.25.
 */
using UnityEngine;

public class GuildWarShareContent : SlotBase {

	public NetData.GuildWarRankData data;
	public UILabel Lbl;
	public UISlider slider;

	public override void Init( params object[] _baseData )
	{
		data = _baseData[0] as NetData.GuildWarRankData;
		base.Init( _baseData );
	}
	
	protected override void InitControls()
	{
		base.InitControls ();
	}

	public override void FillSlot()
	{
		base.FillSlot ();

		Lbl.text = string.Empty;
		
		if (data != null)
		{
			Lbl.text = data.guild_name;
		}

		float value = (float)data.score / LowDataMgr.GetConfigValue ("Guild_JoinLimit");
		slider.value = value;
	}

}
