// Stand-in for NGUI's UIGrid: lays its children out in rows/columns of fixed cell size.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

    bool mReposition;

    public bool repositionNow
    {
        set { if (value) { mReposition = true; enabled = true; } }
    }

    protected void Start()
    {
        Reposition();
    }

    protected void Update()
    {
        if (mReposition) Reposition();
    }

    public void Reposition()
    {
        mReposition = false;
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) children.Add(t);
        }

        int x = 0, y = 0, maxX = 0, maxY = 0;
        foreach (Transform t in children)
        {
            float z = t.localPosition.z;
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
            maxX = System.Math.Max(maxX, x);
            maxY = System.Math.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }

        if (pivot == UIWidget.Pivot.TopLeft || children.Count == 0) return;
        int p = (int)pivot;
        float fx = (p % 3) * 0.5f;
        float fy = (p / 3) * 0.5f;
        Vector3 shift = new Vector3(-fx * maxX * cellWidth, fy * maxY * cellHeight, 0f);
        foreach (Transform t in children) t.localPosition = t.localPosition + shift;
    }
}
