/// <summary>
/// Last week's pvp top check. NetData keeps nothing for it; the caller reads the reply.
/// </summary>
public class PVPLatestModel : ProtocolModel
{
}
