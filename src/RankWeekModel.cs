/// <summary>
/// Weekly account exp ranking. NetData keeps nothing for it; the caller reads the reply.
/// </summary>
public class RankWeekModel : ProtocolModel
{
}
