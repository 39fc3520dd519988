/// <summary>
/// The server's daily_ticket_id.
/// </summary>
public enum DailyTicketType
{
    Mine = 1,
    Guild = 2,
    WorldBoss = 3,
}
