using UnityEngine;

/// <summary>
/// The small shop opened over other screens. Its items call the *CountUpdate methods after a
/// purchase, so the asset labels show the new amounts.
/// </summary>
public class MiniShopPanel : UIBasePanel
{
	public UILabel GuildGoldLbl;
	public UILabel SapphireLbl;
	public UILabel CashLbl;

	public override void LateInit()
	{
		base.LateInit();
		CashCountUpdate();
		SapphierCountUpdate();
		GuildGoldCountUpdate();
	}

	public void CashCountUpdate()
	{
		CashLbl.text = UnitSummonPanel.SetValueComma(Immortal<NetData>.instance.userInfo.cash);
	}

	public void SapphierCountUpdate()
	{
		SapphireLbl.text = UnitSummonPanel.SetValueComma(Immortal<NetData>.instance.userInfo.sapphire);
	}

	public void GuildGoldCountUpdate()
	{
		GuildGoldLbl.text = UnitSummonPanel.SetValueComma((long)Immortal<NetData>.instance.MyGuildInfoData.guildData.guild_gold);
	}
}
