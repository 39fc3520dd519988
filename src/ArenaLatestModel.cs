/// <summary>
/// Last week's arena top check. NetData keeps nothing for it; the caller reads the reply.
/// </summary>
public class ArenaLatestModel : ProtocolModel
{
}
