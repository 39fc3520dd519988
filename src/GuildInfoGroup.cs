using UnityEngine;

/// <summary>
/// The guild panel's info group: the player's guild name, level, notice and introduction.
/// </summary>
public class GuildInfoGroup : MonoBehaviour
{
	public UILabel NameLbl;
	public UILabel LevelLbl;
	public UILabel NoticeLbl;
	public UILabel IntroLbl;

	public void UpdateGuildInfo()
	{
		NetData.GuildData guild = Immortal<NetData>.instance.MyGuildInfoData.guildData;
		NameLbl.text = guild.guild_name;
		LevelLbl.text = "Lv." + DataManager.GetGuildLevel(guild.guild_exp);
		NoticeLbl.text = guild.guild_notice;
		IntroLbl.text = guild.guild_introduce;
	}
}
