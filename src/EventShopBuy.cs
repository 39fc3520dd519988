/// <summary>
/// Cash shop package purchase paid in cash: the reply and its handling are those of CashBuyEnd.
/// </summary>
public class EventShopBuy : CashBuyEnd
{
}
