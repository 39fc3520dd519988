/// <summary>
/// A mine history entry's attack_type: 0 is the player's own attack, Attack_useAI an attack on
/// the player's defence.
/// </summary>
public enum MineBattleType
{
    Attack_useAI = 1,
}
