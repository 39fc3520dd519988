/// <summary>
/// The battle kinds PVPGameInfo plays. Pvp, QuarryPvp and ExpeditionPvp are the other names the
/// result and quarry screens give to the challenge and the two mine battles.
/// </summary>
public enum ePVPTYPE
{
    TRAINING = 0,
    FRIEND_PVP,
    SPARRING,
    MINE,
    MINE_MATCH,
    TeamPvp,
    HallofFame,
    Pvp = TRAINING,
    QuarryPvp = MINE_MATCH,
    ExpeditionPvp = MINE,
}
