/*
 * Rebuilds the list with one slot for each camp number from 1 up to the Guild_JoinLimit config
 * value, then resets the list position.
 */
using UnityEngine;

public class GuildWarOccupyList : ListBase<GuildWarOccupyPanel>
{
	public GameObject preFab;

	protected override void Init()
	{
		base.Init ();
	}
	
	public override void ShowList(int type, params object[] args)
	{
		ClearContents ();
		
		byte campCnt = (byte)LowDataMgr.GetConfigValue ("Guild_JoinLimit");
		for (int i = 0; i < campCnt; i++)
		{
			GameObject obj = AddContents ( preFab );
			GuildWarOccupyContent content = obj.GetComponent<GuildWarOccupyContent>();
			content.Init( (byte)(i+1) );
		}

		ResetPosition ();
	}
}
