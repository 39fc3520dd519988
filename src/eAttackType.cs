/// <summary>
/// The kind of hit a unit takes.
/// </summary>
public enum eAttackType
{
    Range = 0,
}
