/// <summary>
/// A shop buff's buffType.
/// </summary>
public enum eShopBuffDataKey
{
    ATK_BUFF = 1,
    DEF_BUFF = 2,
    HEALTH_BUFF = 3,
}
