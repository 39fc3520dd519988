/// <summary>
/// Guild chat subtype of the guild war end message: the occupation notice (EGuildChatSubType).
/// </summary>
public enum GuildMessage
{
    End = 2,
}
