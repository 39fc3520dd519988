/// <summary>
/// Player controller key by team: 0 the player, 1 the opponent.
/// </summary>
public enum TEAM_TYPE
{
    PC = 0,
    NPC = 1,
}
