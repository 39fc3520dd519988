/// <summary>
/// Game settings, in the order of the option menu's rows.
/// </summary>
public enum eGameOption
{
    BackGroundSound = 0,
    FxSound,
    ChattingMsgView,
    GamePerformance,
}
