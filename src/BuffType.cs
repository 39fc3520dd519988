/// <summary>
/// Gives each buff or effect kind a fixed integer code, grouped in ranges such as 101–112 for stats
/// and immunities, 121–127 for elemental attacks and 131–138 for heals, damage over time and
/// shields, with unused gaps like 104–106.
/// </summary>
public enum BuffType
{
    Attack = 101,
    Def = 102,
    MaxHp = 103,
    CriticalRate = 107,
    CriticalDam = 108,
    AttackSpeed = 109,
    AllImmune = 110,
    AttackImmune = 111,
    SkillImmune = 112,
    NatureAttack = 121,
    PoisonAttack = 122,
    WaterAttack = 123,
    MetalAttack = 124,
    FireAttack = 125,
    HollyAttack = 126,
    DarkAttack = 127,
    Heal = 131,
    HealDot = 132,
    IgnoreDefPer = 133,
    BleedingDot = 134,
    BurnDot = 135,
    PoisoningDot = 136,
    IceDot = 137,
    Shield = 138,
    SkillObject = 140,
    Freeze = 144,
    StoneCurse = 145,
    Stun = 147,
    Down = 148,
    Clone = 149,
    Summon = 150,
    Splash = 160,
    IgnoreDef = 170,
    IgnoreImmune = 171,
    NormalDamReflect = 180
}
