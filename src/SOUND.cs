/// <summary>
/// Sound table ids (GuildMatchGameInfo plays the same countdown as 256).
/// </summary>
public enum SOUND
{
    UI_COUNTDOWN = 256,
}
