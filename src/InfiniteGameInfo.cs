/// <summary>
/// Game mode for the infinite tower; the revive panel brings the player's units back through
/// RevivePlayer.
/// </summary>
public class InfiniteGameInfo : GameInfoBase
{
	public override GAME_MODE GameMode
	{
		get { return GAME_MODE.INFINITE; }
	}
}
