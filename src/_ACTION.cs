/// <summary>
/// Scene actions sent to SceneManager.
/// </summary>
public enum _ACTION
{
    GO_LOGIN = 0,
    GO_TOWN,
    GO_FRIEND_TOWN,
    GO_MAP,
    GO_NEXT,
    GO_RETRY,
    GO_MINE,
    GO_MINE_PVP,
    GO_GUILDWAR,
    GO_GUILDCAMP,
    PLAY_RAID,
    PLAY_PVP,
    PLAY_INFINITE,
    PLAY_WORLDBOSS,
}
