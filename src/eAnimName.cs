/// <summary>
/// A unit's animations. The attacks are consecutive: combo n plays Anim_attack1 + n (the unit
/// resource table has AniAttack01 to 04).
/// </summary>
public enum eAnimName
{
    Anim_idle = 0,
    Anim_move,
    Anim_dash,
    Anim_attack1,
    Anim_attack2,
    Anim_attack3,
    Anim_attack4,
    Anim_attack1_f,
    Anim_die,
    Anim_victory,
}
