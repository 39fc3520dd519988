// Stand-in for NGUI's UIPanel: a widget group's alpha, depth, clipping and render queue, kept as state.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public enum RenderQueue { Automatic }

    public float alpha = 1f;
    public int depth;
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;
    public Vector4 baseClipRegion;
    public Vector2 clipOffset;
}
