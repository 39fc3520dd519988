public enum ePVPTYPE
{
    TRAINING = 0,
    FRIEND_PVP,
    SPARRING,
    MINE,
    MINE_MATCH,
    Pvp,
    TeamPvp,
    QuarryPvp,
    ExpeditionPvp,
    HallofFame,
}
