/// <summary>
/// The states of a unit's FSM.
/// </summary>
public enum UnitState
{
    Idle = 0,
    Move,
    Attack,
    ManualAttack,
    Skill,
    Evasion,
    Stun,
    Evnet,
    Dying,
    Dead,
}
