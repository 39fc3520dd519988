/// <summary>
/// Team id: 0 is the player's side, 1 the enemy's.
/// </summary>
public enum eTeamType
{
    Team1 = 0,
    Team2 = 1,
    ALLY = Team1,
    ENERMEY = Team2,
    Min = Team1,
}
