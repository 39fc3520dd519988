/// <summary>
/// The contents_type of an attack deck (server /user/attack/deck; the quarry deck is sent as 1).
/// </summary>
public enum eAttackDeckType
{
    Single = 0,
    Quarray = 1,
    Raid = 2,
    Guild = 3,
    Secret = 4,
    Pvp = 5,
    Arena = 6,
    Infinitetop = 7,
    Honor = 8,
    WorldBoss = 9,
}
