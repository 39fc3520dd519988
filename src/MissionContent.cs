/// <summary>
/// One row of the mission list.
/// </summary>
public class MissionContent : SlotBase
{
}
