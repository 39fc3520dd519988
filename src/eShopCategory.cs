/// <summary>
/// A store item's category.
/// </summary>
public enum eShopCategory : uint
{
    GUILD_SHOP = 1,
}
