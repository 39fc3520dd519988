/// <summary>
/// A spawn point of a SpawnGroup.
/// </summary>
public interface ISpawner
{
	SpawnGroup Owner { get; set; }

	void Preload();

	void Spawn();

	// evtType is a SpawnGroup.eEvent.
	void SendEvent(int evtType);
}
