/// <summary>
/// An asset; its name is also the sprite name of its cost icon.
/// </summary>
public enum eAssetType
{
    GOLD = 0,
    PEARL,
}
