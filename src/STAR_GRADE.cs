/// <summary>
/// Star grades that chat announces in their own colour.
/// </summary>
public static class STAR_GRADE
{
    public const int GREAT = 4;
    public const int UNIQUE = 5;
    public const int LEGENDARY = 6;
}
