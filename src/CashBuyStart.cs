using UnityEngine;

/// <summary>
/// Cash shop purchase start: the reply only opens the market purchase, so nothing is stored.
/// </summary>
public class CashBuyStart : ProtocolModel
{
}
