// Stand-in for NGUI's UIScrollView: moves its panel (position and clip offset) to show another part of the content.
using System;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public bool smoothDragStart = true;
    public bool isOver;
    public bool mShouldMove;
    public Action onDragFinished;

    bool mInit;
    Vector3 mStartPos;
    Vector2 mStartClip;

    void Init()
    {
        if (mInit) return;
        mInit = true;
        mStartPos = transform.localPosition;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) mStartClip = panel.clipOffset;
    }

    protected void Awake()
    {
        Init();
    }

    public void ResetPosition()
    {
        SetPanelPos(Vector3.zero);
    }

    public void SetPanelPos(Vector3 pos)
    {
        Init();
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        transform.localPosition = new Vector3(mStartPos.x - pos.x, mStartPos.y - pos.y, mStartPos.z);
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset = new Vector2(mStartClip.x + pos.x, mStartClip.y + pos.y);
    }

    // Back to the start position.
    public void SetPanelPos()
    {
        SetPanelPos(Vector3.zero);
    }

    // Stops a running spring move, so the panel stays where it is put.
    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    public void MoveRelative(Vector3 relative)
    {
        Init();
        transform.localPosition = transform.localPosition + relative;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - relative.x, panel.clipOffset.y - relative.y);
    }
}
