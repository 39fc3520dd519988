/// <summary>
/// The guildsubtype of a guild chat message. ClientConstValue.Guild_SubType and GuildMessage use
/// the same codes.
/// </summary>
public enum EGuildChatSubType
{
    NORMAL = 0,
    WAR_APPLY = 1,
    OCCUPATION = 2,
}
