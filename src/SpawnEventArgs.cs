/// <summary>
/// What a spawn group is told by its spawners (SpawnGroup.OnEvent).
/// </summary>
public class SpawnEventArgs
{
	public SpawnGroup sender;
	public SpawnGroup.eEvent eventType;
}
