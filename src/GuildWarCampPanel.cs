/*
 * Takes the territory id from the first open parameter, when one is given, before filling the camp
 * and share menus that read it.
 */
using UnityEngine;

public class GuildWarCampPanel : UIBasePanel 
{
	public GuildWarCampMenu guildWarCampMenu;
	public GuildWarshareMenu guildWarShareMenu;
	public uint terrid;

 	public override void Init()
	{
		base.Init ();
	}

	public override void LateInit()
	{
		base.LateInit ();

		if (parameters.Length > 0)
			terrid = (uint)parameters [0];

		guildWarCampMenu.ShowList (0);
		guildWarShareMenu.ShowList (0);
	}
}
