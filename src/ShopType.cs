/// <summary>
/// Shop category; the value is the shop panel's main tab index.
/// </summary>
public enum ShopType
{
    Build = 0,
    Honor = 1,
    Cash = 2,
    Special = 3,
    InGame = 4,
    Package = 5,
    Sapphire = 6,
}
