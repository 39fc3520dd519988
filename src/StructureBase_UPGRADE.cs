/// <summary>
/// An upgrade waits for its end time and then completes, exactly as construction does.
/// </summary>
public class StructureBase_UPGRADE : StructureBase_CONSTRUCT {
}
