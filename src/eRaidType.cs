/// <summary>
/// The raid kind in NetData.curRaidType. The normal raid stands under several names in the
/// screens (Base, Main, Raid, Missing, Common, Shield, MagicShooterRaid); they are one value, 0,
/// the value AutoSellPanel compares. Secret is the time-limited secret dungeon.
/// </summary>
public enum eRaidType
{
    Base = 0,
    Main = Base,
    Raid = Base,
    Missing = Base,
    Common = Base,
    Shield = Base,
    MagicShooterRaid = Base,
    Secret = 1,
}
