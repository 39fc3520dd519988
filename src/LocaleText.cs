/// <summary>
/// Locale ids of fixed messages.
/// </summary>
public enum LocaleText : uint
{
	Raid_Nodungeon = 3320,
	Raid_Nortry = 3321,
	Raid_Nounlock = 3322,
}
