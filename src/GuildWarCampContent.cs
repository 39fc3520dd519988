/*
 * Guild war camp slot that labels one camp by who holds it. Init takes a territory id and a camp
 * id. FillSlot checks the defender camp list and then the attacker camp list, so a later match
 * overwrites an earlier label.
 */
using UnityEngine;
using System;

public class GuildWarCampContent : SlotBase
{
    public GuildLowData.LandDataInfo LandInfo;
    public NetData.GuildWarAttackerCampData AtkCampData;
	public NetData.GuildWarDefenderCampData defCampData;
	public UILabel Lbl;
	public uint terrid = 0;
	public uint campid = 0;

	public override void Init (params object[] _baseData)
	{
        // Both ids must be boxed uint; any other boxed type throws on unboxing.
        terrid = (uint)_baseData[0];
        campid = (uint)_baseData[1];
		base.Init (_baseData);
	}
	protected override void InitControls ()
	{
		base.InitControls ();

	}

	public override void FillSlot ()
	{
		base.FillSlot ();
        Lbl.text = "빈캠프";
        NetData.GuildDefenseTerritoryData DefData = Immortal<NetData>.instance.GuildWarDefenseList.Find (u => u.guild_gsn == Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_gsn && u.territory_id == terrid);
        if (DefData != null)
        {
            Lbl.text = "빈캠프";
        }
        defCampData = Immortal<NetData>.instance.GuildWarDefCampList.Find(u => u.camp_id == campid);
        if (defCampData != null)
        {
            Lbl.text = defCampData.user_nickname + "\n방어중";
        }
        AtkCampData = Immortal<NetData>.instance.GuildWarAtkCampList.Find (u => u.camp_id == campid);
        if (AtkCampData != null)
        {
            // The start time is in milliseconds, so dividing by 1000 gives seconds. A start later
            // than the game time shows the attacker as attacking.
            if (AtkCampData.occupation_start_dt / 1000 > NetData.GameTimeSec)
            {
                Lbl.text = AtkCampData.user_nickname + "\n공격중";
            }
            else
            {
                DateTime time = UIMgr.UnixTimeToDateTime(AtkCampData.occupation_start_dt / 1000);
            
                // TimeSpan.Days truncates, so less than 24 hours since the start shows the camp as
                // occupied. At 25 hours Days is 1, and the earlier label stays.
                if (UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec).Subtract(time).Days == 0)
                {
                    Lbl.text = AtkCampData.user_nickname + "\n점령";
                }
            }
        }
	}
}
