/// <summary>
/// Gacha rewards gathered over one game, handed to the result panel. The raid and world boss
/// results pass a new, empty one.
/// </summary>
public class TotalGachaData
{
}
