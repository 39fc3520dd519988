/// <summary>
/// Locale ids of fixed messages.
/// </summary>
public enum LocaleText : uint
{
	Raid_Nodungeon = 1546,
	Raid_Nortry = 1547,
	Raid_Nounlock = 1548,
}
