/// <summary>
/// The type of a chat message (GuildWar_Protocol writes 1 for Guild).
/// </summary>
public enum ChatType
{
    Normal = 0,
    Guild = 1,
    Notice,
    System,
    GetItem,
    EnchantItem,
    GetUnit,
    EvolutionUnit,
    ComposeUnit,
    AwakenUnit,
    PuzzleEventUnit,
}
