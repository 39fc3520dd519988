/// <summary>
/// The PvP lobby, opened in PVP or Arena mode (the first parameter).
/// </summary>
public class PvpPanel : UIBasePanel
{
	public enum PvpMode
	{
		PVP,
		Arena,
	}
}
