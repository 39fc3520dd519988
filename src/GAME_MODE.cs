/// <summary>
/// Kinds of play session; SINGLE is 0 and each later mode counts up by one.
/// </summary>
public enum GAME_MODE
{
    SINGLE = 0,
    RAID,
    PVP,
    INFINITE,
    WORLDBOSS,
    AUTO,
    AUTO_RAID,
    SKILLTOOL,
}
