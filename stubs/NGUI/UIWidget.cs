// Stand-in for NGUI's UIWidget: a drawable's color, size, depth and anchor, kept as state.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;
    Transform mAnchorTarget;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    public virtual void MakePixelPerfect() { }

    public void ResizeCollider() { }

    public void SetAnchor(Transform t) { mAnchorTarget = t; }

    public void UpdateAnchors() { }
}
