/*
 * One row of another guild's member list. Init keeps the member record and InitControls sets the
 * fixed contribution caption. FillSlot writes the rank, level, nickname, contribution and
 * representative character icon.
 */
using UnityEngine;

public class GuildMemberInfoContent : SlotBase
{
    public UILabel GuildPositionLbl;
    public UILabel LvLbl;
    public UILabel NickNameLbl;
    public UILabel ContributionLbl;
    public UILabel ContributionPointLbl;
    public UISprite Icon;
    private NetData.GuildMemberData memberData;
    public override void Init(params object[] _baseData)
    {
        memberData = _baseData[0] as NetData.GuildMemberData;
        base.Init(_baseData);
    }
    protected override void InitControls()
    {
        base.InitControls();
        ContributionLbl.text = "기여도";
    }
    public override void FillSlot()
    {
        base.FillSlot();
        string guildposition = string.Empty;
        // Position 3 shows the member label and 2 shows the vice master label. Any other value, 1
        // or 0 included, shows the guild leader label.
        if (memberData.guild_position == 3)
        {
            guildposition = "길드원";
        }
        else if (memberData.guild_position == 2)
        {
            guildposition = "부길드마스터";
        }
        else
        {
            guildposition = "길드장";
        }
        GuildPositionLbl.text = guildposition;
        LvLbl.text = "Lv." + DataManager.GetAccountLevel(memberData.exp).ToString();
        NickNameLbl.text = memberData.nickname;
        // N0 adds group separators and no decimals, so 12345 shows as 12,345.
        ContributionPointLbl.text = memberData.contribution_point.ToString("N0");
        Immortal<AtlasMgr>.instance.SetUnitTex(Icon, LowDataMgr.GetUnitResourceData(LowDataMgr.GetUnitGradeInfo(memberData.rep_pc_id, 0).resource).icon);
        
    }
}
