using UnityEngine;

/// <summary>
/// Render queue of an effect's materials. StructureBase raises it so the effect draws over the
/// UI.
/// </summary>
public class SetRenderQueue : MonoBehaviour
{
	public int renderQueue = 3000;
}
