public enum eRaidType
{
    Base = 0,
    Main,
    Raid,
    Secret,
    Missing,
    Common,
    Shield,
    MagicShooterRaid,
}
