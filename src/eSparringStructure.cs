/// <summary>
/// Building ids of the structures a sparring opens on; 3001 is the mine.
/// </summary>
public enum eSparringStructure : uint
{
    MINE = 3001,
}
