/// <summary>
/// A unit's class, the unit table's profession (1 to 3, icons n_icon_unittype_01, 03, 04).
/// </summary>
public enum Profession
{
    Knight = 1,
    Wizard = 2,
    Archer = 3,
}
