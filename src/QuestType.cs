/// <summary>
/// Quest kind, the quest table's questType (2 daily, 5 guild are compared as numbers).
/// </summary>
public enum QuestType
{
    Accomplish = 1,
}
