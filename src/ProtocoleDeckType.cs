/// <summary>
/// The contents_type sent with P_SAVE_ATTACKDECK; the same codes as eAttackDeckType.
/// </summary>
public enum ProtocoleDeckType
{
    DECK_RAID = 2,
    DECK_SECRET = 4,
    DECK_INFINITETOP = 7,
    DECK_WORLDBOSS = 9,
}
