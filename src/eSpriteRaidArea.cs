/// <summary>
/// A raid's areaType (boss sprite n_RaidBoss_01 to 07).
/// </summary>
public enum eSpriteRaidArea
{
    WATER = 1,
    FIRE = 2,
    GRASS = 3,
    DARK = 4,
    WIND = 5,
    LIGHT = 6,
    DARK_2 = 7,
}
