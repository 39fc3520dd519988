/// <summary>
/// A building's sub id; RUNE and SKILL buildings produce.
/// </summary>
public enum BUILDSUBID
{
    RUNE = 1,
    SKILL = 2,
}
