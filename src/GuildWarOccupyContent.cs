/*
 * Labels one camp number and adds a second line when CampIdList contains it; List.Find returns 0
 * for an int list with no match, so a nonzero id means the camp is listed.
 */
using UnityEngine;

public class GuildWarOccupyContent : SlotBase
{
	public byte campid;
	public UILabel Lbl;
	
	public override void Init( params object[] _baseData )
	{
		campid = (byte)_baseData[0];
		base.Init( _baseData );
	}
	
	protected override void InitControls()
	{
		base.InitControls ();
	}

	public override void FillSlot()
	{
		base.FillSlot ();

		byte id = 0;
		id = (byte)Immortal<NetData>.instance.CampIdList.Find ((int u)=>{
			return u == campid;	
		} );

		if(id != 0)
		{
			Lbl.text = campid + "\n" + "점령중";
			return;
		}
		else
		{
			Lbl.text = campid.ToString();
		}

	}
}
