/*
 * Guild buff popup showing the attack, defense and HP bonuses for the current guild level and the
 * next one, along with the time left on each active buff. The level is computed from guild_exp.
 * Per-level bonuses come from GuildLowData rows, and remaining times come from guildBuffList
 * entries matched by buff ids 1, 2 and 3. The shop button switches MyGuildPanel to its Shop menu
 * before this panel closes.
 */
using UnityEngine;
using System;

public class GuildBuffPanel : UIBasePanel
{
	public UILabel BuffLbl;			//버프 라벨 
	public UILabel AtkLbl;			//기존 공격력
	public UILabel DefLbl;			//기존 방어력
	public UILabel HpLbl;			//기존 HP

	public UILabel TitleCurLvLbl;
	public UILabel TitleNextLvLbl;
	public UILabel TitleLbl;
	
	public UILabel AtkCoolLbl;
	public UILabel DefCoolLbl;
	public UILabel HpCoolLbl;
	public UILabel BuffCoolLbl;	
	
	public UIButton ConfirmBtn;
	public UIButton BuffShopBtn;
	public UIButton CloseBtn;
	
	public override void Init ()
	{
		base.Init ();
		
		BuffLbl.text = LowDataMgr.GetLocale(5539).title;
		AtkLbl.text = LowDataMgr.GetLocale(1217).title;
		DefLbl.text = LowDataMgr.GetLocale(1218).title;
		HpLbl.text = LowDataMgr.GetLocale(1219).title;
		UIBasePanel.Find<UILabel> (ConfirmBtn.transform, "Lbl").text = LowDataMgr.GetLocale (1007).title;
		UIBasePanel.Find<UILabel>(BuffShopBtn.transform, "Lbl").text = LowDataMgr.GetLocale(5634).title;
		BuffCoolLbl.text = LowDataMgr.GetLocale(5630).title;
		
		// These captions go on child labels named Lbl, while the parent labels receive the
		// remaining-time text in LateInit.
		UIBasePanel.Find<UILabel>(AtkCoolLbl.transform, "Lbl").text = LowDataMgr.GetLocale(5631).title;
		UIBasePanel.Find<UILabel>(DefCoolLbl.transform, "Lbl").text = LowDataMgr.GetLocale(5632).title;
		UIBasePanel.Find<UILabel>(HpCoolLbl.transform, "Lbl").text = LowDataMgr.GetLocale(5633).title;
		
		UIEventListener.Get (ConfirmBtn.gameObject).onClick = (GameObject sender) => {
			Close();
		};
		
		UIEventListener.Get (CloseBtn.gameObject).onClick = (GameObject sender) => {
			Close();
		};

		UIEventListener.Get (BuffShopBtn.gameObject).onClick = (GameObject sender) => {
			// When GetUI returns null, the menu switch is skipped, but this panel still closes.
			GameObject go = UIMgr.GetUI ("Guild/MyGuildPanel");
			if (go != null)
			{
				MyGuildPanel panel = go.GetComponent <MyGuildPanel> ();
				// curMenu is set before Show, so Show already sees the Shop menu.
				panel.curMenu = MyGuildPanel.eMenuType.Shop;
				panel.Show ();
			}
			Close();
		};
	}

	public override void LateInit ()
	{
		base.LateInit ();

		NetData.GuildData guildData = Immortal<NetData>.instance.MyGuildInfoData.guildData;
		ushort curLevel = DataManager.GetGuildLevel(guildData.guild_exp);
		TitleCurLvLbl.text = string.Format(LowDataMgr.GetLocale(5542).title, curLevel);
		// The next-level title is simply curLevel + 1, whether or not that level has a data row.
		TitleNextLvLbl.text = string.Format(LowDataMgr.GetLocale(5542).title, (curLevel + 1));
		TitleLbl.text = LowDataMgr.GetLocale(5539).title;
		

		// Buff ids compared against guild_buff_id: 1 for attack, 2 for defense, 3 for HP.
		byte AtkBuff = 1;
		byte DefBuff = 2;
		byte HpBuff = 3;
		NetData.GuildBuffData data = null;
		// When info2 is null, each next-value label below shows "-".
		GuildLowData.LevelDataInfo info = LowDataMgr.GetGuildLevelData(curLevel);
		GuildLowData.LevelDataInfo info2 = LowDataMgr.GetGuildLevelData((ushort)(curLevel + 1));

		// Each bonus is multiplied by 100 for display, so 0.05 shows as 5.
		UIBasePanel.Find<UILabel> (AtkLbl.transform, "curLbl").text = (info.gbuffAtk * 100).ToString();
		UIBasePanel.Find<UILabel> (AtkLbl.transform, "nextLbl").text = info2 != null ? (info2.gbuffAtk * 100).ToString() : "-";
		UIBasePanel.Find<UILabel> (DefLbl.transform, "curLbl").text = (info.gbuffDef * 100).ToString();
		UIBasePanel.Find<UILabel> (DefLbl.transform, "nextLbl").text = info2 != null ? (info2.gbuffDef * 100).ToString() : "-";
		UIBasePanel.Find<UILabel> (HpLbl.transform, "curLbl").text = (info.gbuffHp * 100).ToString();
		UIBasePanel.Find<UILabel> (HpLbl.transform, "nextLbl").text = info2 != null ? (info2.gbuffHp * 100).ToString() : "-";
		
		
		data = Immortal<NetData>.instance.MyGuildInfoData.guildBuffList.Find(u => u.guild_buff_id == AtkBuff);
		
		if(data != null)
		{
			// The expiry stamp is divided by 1000 and GameTimeSec is used as is before the two
			// DateTimes are subtracted. Only Hours and Minutes are shown, so 1 day 2 hours 30
			// minutes left shows as 2H30M, and a missing or expired buff shows "-".
			DateTime date = UIMgr.UnixTimeToDateTime(data.guild_buff_expire_dt/1000);
			DateTime now = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
			TimeSpan val = date.Subtract(now);
			if(val.TotalSeconds > 0)
			{
				AtkCoolLbl.text = val.Hours + "H" + val.Minutes + "M";
			}
			else
			{
				AtkCoolLbl.text = "-";
			}
		}
		else
		{
			AtkCoolLbl.text = "-";
		}
		
		// Same computation as above, for the defense buff.
		data = Immortal<NetData>.instance.MyGuildInfoData.guildBuffList.Find(u => u.guild_buff_id == DefBuff);
		if(data != null)
		{
			DateTime date = UIMgr.UnixTimeToDateTime(data.guild_buff_expire_dt/1000);
			DateTime now = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
			TimeSpan val = date.Subtract(now);
			if(val.TotalSeconds > 0)
			{
				DefCoolLbl.text = val.Hours + "H" + val.Minutes + "M";
			}
			else
			{
				DefCoolLbl.text = "-";
			}
		}
		else
		{
			DefCoolLbl.text = "-";
		}
		
		// Same computation as above, for the HP buff.
		data = Immortal<NetData>.instance.MyGuildInfoData.guildBuffList.Find(u => u.guild_buff_id == HpBuff);
		if(data != null)
		{
			DateTime date = UIMgr.UnixTimeToDateTime(data.guild_buff_expire_dt/1000);
			DateTime now = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
			TimeSpan val = date.Subtract(now);
			if(val.TotalSeconds > 0)
			{
				HpCoolLbl.text = val.Hours + "H" + val.Minutes + "M";
			}
			else
			{
				HpCoolLbl.text = "-";
			}
		}
		else
		{
			HpCoolLbl.text = "-";
		}
	}
	
	/// <summary>
	/// Returns the level row only while the buff still has time left; an expired buff or a missing
	/// row gives null.
	/// </summary>
	private GuildLowData.LevelDataInfo GetBuff(NetData.GuildBuffData buff, ushort level)
	{
		DateTime date = UIMgr.UnixTimeToDateTime(buff.guild_buff_expire_dt/1000);
		DateTime now = UIMgr.UnixTimeToDateTime((ulong)NetData.GameTimeSec);
		TimeSpan val = date.Subtract(now);
		if (val.TotalSeconds > 0) 
		{
			GuildLowData.LevelDataInfo info = LowDataMgr.GetGuildLevelData(level);
			if(info != null)
			{
				return info;
			}
			else {
				return null;
			}
		} 
		else 
		{
			return null;
		}

	}

}
