/// <summary>
/// Shop price currency: None is 0, then Ruby 1, Gold 2, Energy 3.
/// </summary>
public enum ShopCashType
{
    None = 0,
    Ruby,
    Gold,
    Energy,
}
