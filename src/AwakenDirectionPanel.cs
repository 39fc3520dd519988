/// <summary>
/// The awaken direction screen, opened with the unit's id, gsn, awaken type and the direction
/// that led to it.
/// </summary>
public class AwakenDirectionPanel : UIBasePanel
{
	public enum DirectionState
	{
		Awaken,
		Mix,
	}
}
