/*
 * Lets a player view and edit their guild's join settings: a join type (sent as 0 or 1) and a
 * minimum join level. Init wires the buttons and fills the static labels. LateInit expects
 * parameters[0] to be a GuildInfoGroup, then loads the current values from NetData into the check
 * marks and the level field. Click handlers change only the local fields joinlv, LvCheck and
 * JoinCheck. EditClick sends those fields to the server, reloads guild info, refreshes the owning
 * group and closes.
 */
using System;
using UnityEngine;

public class GuildJoinTypePopup : UIBasePanel
{
	enum btnT
	{
		close,
	    edit,
		lvup,
		lvdown,
		lvcheck,
		joincheck0,
		joincheck1
	}
	public GameObject[] Btns;
	
	enum labelT
	{
		title,
		nowT,
		nowV,
		level,
		egnore,
		jointype,
		check0,
		check1,
		edit
	}
	public UILabel[] Labels;
	
	enum checkT
	{
		lv,
		join1,
		join2
	}
	public UISprite[] Checks;
	public UIInput LvInput;
	
	GuildInfoGroup gigComp;
	
	bool LvCheck = false;
	bool JoinCheck = true;
	int joinlv = 1;
	int guildMakeLv = 1;
	
    public override void Init()
    {
        base.Init();

		UIEventListener.Get(Btns[(int)btnT.close]).onClick = this.CloseClick;
		UIEventListener.Get(Btns[(int)btnT.edit]).onClick = this.EditClick;
		UIEventListener.Get(Btns[(int)btnT.lvup]).onClick = this.lvupClick;
		UIEventListener.Get(Btns[(int)btnT.lvdown]).onClick = this.lvdownClick;
		UIEventListener.Get(Btns[(int)btnT.lvcheck]).onClick = this.lvcheckClick;
		UIEventListener.Get(Btns[(int)btnT.joincheck0]).onClick = this.joincheck0Click;
		UIEventListener.Get(Btns[(int)btnT.joincheck1]).onClick = this.joincheck1Click;

		Labels[(int)labelT.title].text = LowDataMgr.GetLocale(5937).title;
		Labels[(int)labelT.nowT].text = LowDataMgr.GetLocale(5938).title;
		Labels[(int)labelT.level].text = LowDataMgr.GetLocale(5540).title;
		Labels[(int)labelT.egnore].text = LowDataMgr.GetLocale(5913).title;
		Labels[(int)labelT.jointype].text = LowDataMgr.GetLocale(5541).title;
		Labels[(int)labelT.check0].text = LowDataMgr.GetLocale(5543).title;
		Labels[(int)labelT.check1].text = LowDataMgr.GetLocale(5545).title;
		Labels[(int)labelT.edit].text = LowDataMgr.GetLocale(5575).title;
	}

	public override void LateInit()
	{
		base.LateInit();

		gigComp = parameters[0] as GuildInfoGroup;

		// guildMakeLv is the lowest level joinlv can take; the joinlv set here is overwritten by
		// the server value a few lines below.
		joinlv = guildMakeLv = (int)LowDataMgr.GetConfigValue("Guild_Make_Level");

		NetData.MyGuildInfo myGInfo = Immortal<NetData>.instance.MyGuildInfoData;
		NetData.MyGuildData mGData = myGInfo.myGuildData;
		NetData.GuildData gData = myGInfo.guildData;

		Labels[(int)labelT.nowV].text = string.Format("{0} {1}, {2} {3}", LowDataMgr.GetLocale(5573).title, string.Format(LowDataMgr.GetLocale(5542).title, gData.JoinAcceptLevel), LowDataMgr.GetLocale(5574).title, gData.JoinTypeString);

		joinlv = gData.JoinAcceptLevel;
		JoinCheck = gData.join_type == 0;
		LvInput.value = joinlv.ToString();
		Checks[(int)checkT.join1].enabled = JoinCheck;
		Checks[(int)checkT.join2].enabled = !JoinCheck;
		
		// The level limit shows as on only when the accepted level is above the floor; with floor
		// 10 and JoinAcceptLevel 10 it shows as off. While it is off, the level buttons and input
		// ignore clicks.
		LvCheck = gData.JoinAcceptLevel > guildMakeLv;
		Checks[(int)checkT.lv].enabled = LvCheck;
		this.Btns[(int)btnT.lvdown].collider.enabled = LvCheck;
		this.Btns[(int)btnT.lvup].collider.enabled = LvCheck;
		this.LvInput.collider.enabled = LvCheck;
	}
	///
	///	ButtonClick
	///----
	private void CloseClick(GameObject go)
	{
		Close();
	}
	private void EditClick(GameObject go)
	{
		// Join type is 0 when JoinCheck is set, matching how LateInit reads join_type. With the
		// level check off, guildMakeLv is sent instead of joinlv. On success, guild info is
		// fetched again before gigComp refreshes and the popup closes. Any other ecode leaves the
		// popup open with no message.
		Singleton<WebSender>.instance.P_GUILD_JOINTYPE_CHANGE(JoinCheck ? (byte)0 : (byte)1, (ushort)(LvCheck ? joinlv : guildMakeLv), delegate (TinyJSON.Variant res) {
			if ((string)res["ecode"] == "0") {
				Singleton<WebSender>.instance.P_GUILD_INFO(delegate (TinyJSON.Variant res2) {
					if ((string)res2["ecode"] == "0") {
						this.gigComp.UpdateGuildInfo();
						Close();
					}
				});
			}
		});
	}
	private void lvupClick(GameObject go)
	{
		// MaxUserLevel is the ceiling; the field text is rewritten even when the value does not
		// change.
		if(joinlv < LowDataMgr.MaxUserLevel)
			joinlv ++;
		LvInput.value = joinlv.ToString();
	}
	private void lvdownClick(GameObject go)
	{
		if(joinlv > guildMakeLv)
			joinlv --;
		LvInput.value = joinlv.ToString();		
	}
	/// <summary>
	/// Toggling keeps joinlv as it is, so the last chosen level comes back when the check is turned
	/// on again.
	/// </summary>
	private void lvcheckClick(GameObject go)
	{
		LvCheck = !LvCheck;
		Checks[(int)checkT.lv].enabled = LvCheck;
		this.Btns[(int)btnT.lvdown].collider.enabled = LvCheck;
		this.Btns[(int)btnT.lvup].collider.enabled = LvCheck;
		this.LvInput.collider.enabled = LvCheck;
	}
	private void joincheck0Click(GameObject go)
	{
		// The two join sprites act as a radio pair, so one is always shown and the other hidden.
		JoinCheck = true;
		Checks[(int)checkT.join1].enabled = true;
		Checks[(int)checkT.join2].enabled = false;
	}
	private void joincheck1Click(GameObject go)
	{
		JoinCheck = false;
		Checks[(int)checkT.join1].enabled = false;
		Checks[(int)checkT.join2].enabled = true;
	}
	
	/// <summary>
	/// Typed text is clamped into the range guildMakeLv to MaxUserLevel; with a floor of 10, "3"
	/// becomes 10. Text that does not parse leaves joinlv as it was, and the field is reset to it.
	/// </summary>
	public void OnSubmitLvLabel(string text)
	{
		int tryNum;
		if( Int32.TryParse(text, out tryNum) )
		{
			if(tryNum < guildMakeLv)
				joinlv = guildMakeLv;
			else if (tryNum > LowDataMgr.MaxUserLevel)
				joinlv = LowDataMgr.MaxUserLevel;
			else
				joinlv = tryNum;
		}
		LvInput.value = joinlv.ToString();
	}
}
