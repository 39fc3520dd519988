/// <summary>
/// Store ids of the choice tickets (4002 and 4003, beside them, are written as numbers).
/// </summary>
public enum eShopDataKey : uint
{
    BH_NORMAL_TICKET01 = 4000,
    BH_NORMAL_TICKET02 = 4001,
    IN_NORMAL_TICKET01 = 4004,
    IN_NORMAL_TICKET02 = 4005,
}
