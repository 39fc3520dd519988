/// <summary>
/// Quest condition, the quest table's flagType. The code names 11, 61, 65, 81, 101 and 301; the
/// other codes only need to be distinct.
/// </summary>
public enum eQuestType
{
    AccountLevelUp = 11,
    Energy,
    Sword,
    Training,
    Enchant,
    Summon,
    SummonRuby,
    SummonNormal,
    SummonLegend,
    GuildAttend,
    GuildWarWin,
    GuildWarTry,
    TargetMinePvp,
    GetMineMaterial,
    TakeFriend,
    SendHeart,
    GetGold,
    SellItem,
    UnitExtract,
    GetEquipment,
    GetItemAll,
    GetUnit,
    GetAllUnit,
    UnitEvolution,
    UnitAwakenProperty,
    UnitAwaken,
    UnitMaxLevel,
    UnitMix,
    CreateBuilding,
    UpgradeBuilding,
    MonsterKill,
    AllMonsterKill,
    AllBossMonsterKill,
    RaidBossKillProperty,
    RaidBossKill,
    KILL_BOSS1,
    KILL_BOSS2,
    KILL_BOSS3,
    KILL_BOSS4,
    KILL_BOSS5,

    DailyMission = 61,
    GuildDailyMission = 65,

    StageClearMaxRank = 81,
    StageClearRankProperty,
    StageClearRank,
    StageClearRandom,

    StageClear = 101,

    UnitDie = 301,
}
