/// <summary>
/// Bits of a unit's pc_position: where the unit is placed. 8 PVP defence, 32 guild, 64 arena and
/// 128 honor are the bits DeffensePanel sets; a unit above 1 (placed anywhere besides the
/// inventory) can't be sold.
/// </summary>
public enum InvenType
{
    Inven = 1,
    Keep = 2,
    Mine = 4,
    Defense = 8,
    Training = 16,
    Guild = 32,
    ArenaDefense = 64,
    HonorDeffense = 128,
}
