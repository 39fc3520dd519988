/// <summary>
/// Sound table ids of effect sounds played by id.
/// </summary>
public static class SfxSoundType
{
	public const uint BOMB_ITEM_B = 257;
}
