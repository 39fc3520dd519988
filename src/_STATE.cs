/// <summary>
/// Scene states of SceneManager.
/// </summary>
public enum _STATE
{
    SINGLE_GAME = 0,
    RAID_GAME,
    PVP_GAME,
    INFINITE_GAME,
}
