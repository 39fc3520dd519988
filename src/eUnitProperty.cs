/// <summary>
/// A unit's property (the tables' property 1 to 7), in the order of BuffType's NatureAttack to
/// DarkAttack.
/// </summary>
public enum eUnitProperty
{
    Nature = 1,
    Poison = 2,
    Ice = 3,
    Metal = 4,
    Fire = 5,
    Holy = 6,
    Dark = 7,
}
