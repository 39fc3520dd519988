/// <summary>
/// Guild member positions as the server's guild_position numbers.
/// </summary>
public class GuildManager_KR
{
	public enum eGuildPosition
	{
		GUILD_MASTER = 1,
		SUB_MASTER = 2,
		MEMBER = 3,
	}
}
