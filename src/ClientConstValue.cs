public class ClientConstValue
{
    /// <summary>
    /// Guild chat subtypes (see EGuildChatSubType).
    /// </summary>
    public enum Guild_SubType
    {
        WAR_APPLY = 1,
    }
}
