/// <summary>
/// Unit stats. The codes are the abilityType/typeIdx values of the equipment, gem and building
/// tables (gems 101 to 108 map onto Attack to CriticalDamageRate) and line up with BuffType, whose
/// codes BuffUI casts to this enum. Atk, Def and Hp are aliases read by name (GetUnitStatus).
/// </summary>
public enum AbilityType
{
    Attack = 101,
    Defence = 102,
    MaxHp = 103,
    AttackRate = 104,
    DefenceRate = 105,
    MaxHpRate = 106,
    CriticalChance = 107,
    CriticalDamageRate = 108,
    AtkSpeed = 109,
    AtkSpeedRate,
    MoveSpeed,
    AtkRange,
    AtkAngle,
    HpRegen,
    AllResist,
    KnockBackResist,
    FreezeResist,
    MetResist,
    ConfusionResist,
    StunResist,
    DownResist,
    FlyResist,
    AttriButeAtk,
    AttriButeDcreAtk,

    Atk = Attack,
    Def = Defence,
    Hp = MaxHp,
}
