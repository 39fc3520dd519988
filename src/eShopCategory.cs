/// <summary>
/// A store item's category: the shop tab that lists it (the guild shop's goods are the Sapphire
/// tab's).
/// </summary>
public enum eShopCategory : uint
{
	GUILD_SHOP = 1,
	CASH_SHOP = 2,
	SPECIAL_SHOP = 3,
	INGAME_SHOP = 4,
	PACKAGE_SHOP = 5,
	HONOR_SHOP = 6,
}
