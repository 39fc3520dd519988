// Stand-in for NGUI's UIWidget: a drawable's color and size, kept as state; anchors and colliders need no updating here.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft = 0, Left = 3, Center = 4 }

    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    public virtual void MakePixelPerfect() { }

    public void ResizeCollider() { }

    public void SetAnchor(Transform t) { }

    public void UpdateAnchors() { }
}
