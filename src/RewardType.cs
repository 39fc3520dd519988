/// <summary>
/// The mail table's rewardType (the same codes the mail panels switch on).
/// </summary>
public enum RewardType
{
    Character = 1,
    Equipment = 2,
    Gold = 3,
    Ruby = 5,
    RedJewel = 6,
    Items = 7,
    SummonStoneItem = 9,
    Cash = 10,
    PVP = 11,
    SelectItem = 17,
    AutoCombinationItem = 20,
}
