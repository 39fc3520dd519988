/// <summary>
/// Unit kinds: Unit 0, Npc 1, Boss 2, Prop 3, Barricade 4.
/// </summary>
public enum UnitType
{
    Unit = 0,
    Npc,
    Boss,
    Prop,
    Barricade,
}
