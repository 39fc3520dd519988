/// <summary>
/// Where a collection or shortcut entry leads.
/// </summary>
public enum ItemLinkType
{
    SingleGame = 0,
    RaidGame,
    SecretGame,
    SummonGacha,
}
