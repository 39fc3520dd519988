using UnityEngine;

/// <summary>
/// 캐쉬상점 일반구매 준비: the reply only opens the market purchase, so nothing is stored.
/// </summary>
public class CashBuyStart : ProtocolModel
{
}
