/*
 * Shared enums for slot kinds, event popups, item data categories, AI behaviour, inventory tabs,
 * lands and materials, plus a fixed material-to-time table.
 */
using UnityEngine;

public enum UnitSlotType
{
    None = 0,
    Inventory,
    BuildDefense,
}

public enum eEventPopupType
{
    UnLimite = 0,
    Unit,
    Raid,
    Stage,
}

public enum eItemLowdataType
{
    Equipment = 1,
    Data,
    Build,
    Ability,
    Gacha,
    Avatar,
    Unit,
    Rune,
}

public enum MaxSlotType
{
    DefenseMaxSlot = 4,
}

public enum AIType
{
    Skill = 0,
    Attack,
    Intelligence,
}

// 인벤 종류
public enum INVENTYPE
{
    NPC = 1,
    ITEM,
    RUNE,
    RUNEPAGE,
}

public enum LandType
{
    NONE = 0,
    PREAH = 1,
    LATINA = 2,
    AZEN = 3,
    AKRA = 4,
    /// <summary>
    /// MAX is an alias with the same value as AKRA (4), not a fifth member.
    /// </summary>
    MAX = AKRA,
}

public enum MaterialType
{
    NONE = 0,
    /// <summary>
    /// The LANDMATERIAL values run 1 to 4, in the same order and with the same numbers as PREAH to
    /// AKRA in LandType.
    /// </summary>
    LANDMATERIALPREAH = 1,
    LANDMATERIALLATINA,
    LANDMATERIALAZEN,
    LANDMATERIALAKRA,
    SOULSTONE,
    RIFTSTONE,
    GOLD,
    EXP,
}

public enum MaterialToTimeType
{
    LANDMATERIALTOTIME = 6000,
    SOULSTONETOTIME = 1200,
    RIFTSTONETOTIME = 1200,
    GOLDTOTIME = 4,
    EXPTOTIME = 15,
}
