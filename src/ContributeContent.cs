/*
 * Fills one guild-member row from the NetData.GuildMemberData passed as the first Init argument,
 * showing its rank text, account level, nickname, contribution points and a portrait icon.
 */
using UnityEngine;

public class ContributeContent  : SlotBase
{
	public UISprite Icon;
	public UILabel GuildPositionLbl;
	public UILabel LvLbl;
	public UILabel NickNameLbl;
	public UILabel ContPointLbl;
	
	private NetData.GuildMemberData memberData;
	
	public override void Init(params object[] _baseData)
	{
		// The member is stored before base.Init runs, so it is already set for anything that base
		// call triggers.
		memberData = _baseData[0] as NetData.GuildMemberData;
		base.Init(_baseData);	
	}
	protected override void InitControls()
	{
		base.InitControls();
	}
	public override void FillSlot()
	{
		base.FillSlot();
		string sString = string.Empty;
		// Positions 3 and 2 each get their own rank text; every other value, including 1, falls
		// through to the last label.
		if(memberData.guild_position == 3)
		{
			sString = "길드원";
		}
		else if(memberData.guild_position == 2)
		{
			sString = "부길드마스터";
		}
		else
		{
			sString = "길드장";
		}
		GuildPositionLbl.text = sString;
		LvLbl.text = "Lv." + DataManager.GetAccountLevel(memberData.exp).ToString();
		NickNameLbl.text = memberData.nickname;
		// N0 adds group separators and drops decimals, so 1234567 shows as 1,234,567 (the
		// separator depends on the current culture).
		ContPointLbl.text = memberData.contribution_point.ToString("N0");
		// The icon takes two lookups: the representative character id gives grade info, and its
		// resource key gives the resource row that holds the icon name.
		Immortal<AtlasMgr>.instance.SetUnitTex(Icon, LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeInfo(memberData.rep_pc_id).resource).icon);
	}
}
