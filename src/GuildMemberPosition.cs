/// <summary>
/// The server's guild_position; 0 is a join request not yet accepted.
/// </summary>
public enum GuildMemberPosition
{
    Request = 0,
    Master = 1,
    SubMaster = 2,
    NormalMember = 3,
}
