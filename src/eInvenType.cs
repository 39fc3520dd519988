/// <summary>
/// What a unit slot list is shown for.
/// </summary>
public enum eInvenType
{
    DeffenseDeck = 0,
    WakeUp,
}
